// Stand-in for UnityEngine (Unity 4.6): WaitForSeconds, a coroutine pause in game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
