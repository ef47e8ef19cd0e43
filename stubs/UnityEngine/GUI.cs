// Stand-in for UnityEngine (Unity 4.6): GUI (immediate-mode drawing has no screen here).
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}
	}
}
