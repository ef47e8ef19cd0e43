// Stand-in for UnityEngine (Unity 4.6): RenderTextureFormat.
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}
}
