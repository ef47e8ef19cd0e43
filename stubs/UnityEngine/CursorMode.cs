// Stand-in for UnityEngine (Unity 4.6): CursorMode.
namespace UnityEngine
{
	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}
}
