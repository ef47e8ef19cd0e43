// Stand-in for UnityEngine (Unity 4.6): CursorMode.
namespace UnityEngine
{
	public enum CursorMode
	{
		ForceSoftware = 1
	}
}
