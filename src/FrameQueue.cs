/*
 * Lock-guarded buffer between the thread that captures frames and the worker threads that save
 * them. EnqueueFrame stalls the caller in one-second sleeps while 20 or more frames are waiting.
 * It stamps each frame with a running index and forces a garbage collection on indices 0, 10, 20
 * and so on.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class FrameQueue
{
	public const int MaxQueuedFrameCount = 20;
	public const int GcCollectFrameInterval = 10;

	private readonly Queue<FrameData> _frameQueue = new Queue<FrameData>();

	public void ResetFrameIndex()
	{
		FrameCount = 0;
	}

	public int FrameCount { get; private set; }

	public void EnqueueFrame(Color32[] pixels)
	{
		while (GetQueuedFrameCount() >= MaxQueuedFrameCount)
		{
			Thread.Sleep(1000);
		}
		if (FrameCount % GcCollectFrameInterval == 0)
		{
			System.GC.Collect();
		}
		lock (_frameQueue)
		{
			var data = new FrameData { Pixels = pixels, FrameIndex = FrameCount++ };
			_frameQueue.Enqueue(data);
		}
	}

	public FrameData DequeueFrame()
	{
		lock (_frameQueue)
		{
			return IsNonempty() ? _frameQueue.Dequeue() : null;
		}
	}

	public bool IsNonempty()
	{
		lock (_frameQueue)
		{
			return _frameQueue.Count > 0;
		}
	}

	public int GetQueuedFrameCount()
	{
		lock (_frameQueue)
		{
			return _frameQueue.Count;
		}
	}
}
