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
		// cleared.
		lock (_queue) {
			foreach (var work in _queue) {
				work();
			}
			_queue.Clear();
		}
	}

	public void Enqueue(IEnumerator coroutine) {
		// Coroutines skip the queue and start at once, so this overload must be called from the
		// main thread.
		StartCoroutine(coroutine);
	}
}
