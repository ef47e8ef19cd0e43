// Stand-in for UnityEngine (Unity 4.6): Cursor (there is no cursor to change here).
namespace UnityEngine
{
	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}
}
