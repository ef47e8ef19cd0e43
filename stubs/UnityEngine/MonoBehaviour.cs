// Stand-in for UnityEngine (Unity 4.6): MonoBehaviour, the base of script components.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// Runs the routine up to its first yield at once, then resumes it from EngineHost.Frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			EngineHost.StartCoroutine(coroutine);
			return coroutine;
		}
	}
}
