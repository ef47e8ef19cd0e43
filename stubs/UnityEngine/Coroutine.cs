// Stand-in for UnityEngine (Unity 4.6): Coroutine, an iterator resumed by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _current;
		private float _resumeTime;
		private int _frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_stack.Push(routine);
		}

		internal bool IsReady()
		{
			if (_frame == Time.frameCount)
			{
				return false;
			}
			if (_current is WaitForSeconds)
			{
				return Time.time >= _resumeTime;
			}
			if (_current is WWW)
			{
				return ((WWW)_current).isDone;
			}
			if (_current is Coroutine)
			{
				return ((Coroutine)_current).done;
			}
			return true;
		}

		internal void Step()
		{
			_frame = Time.frameCount;
			try
			{
				while (_stack.Count > 0)
				{
					var routine = _stack.Peek();
					if (!routine.MoveNext())
					{
						_stack.Pop();
						continue;
					}
					_current = routine.Current;
					if (_current is IEnumerator)
					{
						_stack.Push((IEnumerator)_current);
						continue;
					}
					if (_current is WaitForSeconds)
					{
						_resumeTime = Time.time + ((WaitForSeconds)_current).seconds;
					}
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			done = true;
		}
	}
}
