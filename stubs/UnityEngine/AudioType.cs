// Stand-in for UnityEngine (Unity 4.6): AudioType.
namespace UnityEngine
{
	public enum AudioType
	{
		OGGVORBIS = 14
	}
}
