using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs queued callbacks on Unity's main thread once per frame; other threads can enqueue them.
/// </summary>
public class MainThreadQueue : SingletonBehaviour<MainThreadQueue> {

	private readonly List<Notification> _queue = new List<Notification>();
	
	public void Enqueue(Notification worker) {
		lock (_queue) {
			_queue.Add(worker);
		}
	}

	public void Update() {
		// Runs under the lock, so an Enqueue from another thread waits until the queue has been
		// run. The callbacks are taken out first, so one that enqueues another runs it next frame.
		lock (_queue) {
			var queue = _queue.ToArray();
			_queue.Clear();
			foreach (var work in queue) {
				work();
			}
		}
	}

	public void Enqueue(IEnumerator coroutine) {
		// Coroutines skip the queue and start at once, so this overload must be called from the
		// main thread.
		StartCoroutine(coroutine);
	}
}
