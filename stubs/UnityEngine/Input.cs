// Stand-in for UnityEngine (Unity 4.6): Input, fed by the host through the Set* methods.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key)
		{
			return _held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return _up.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		/// Host setter: the edge (GetKeyDown/GetKeyUp) holds until the end of the next frame.
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown && _held.Add(key))
			{
				_down.Add(key);
			}
			else if (!isDown && _held.Remove(key))
			{
				_up.Add(key);
			}
		}

		public static void SetMouseButton(int button, bool isDown)
		{
			SetKey(KeyCode.Mouse0 + button, isDown);
		}

		public static void SetMousePosition(Vector3 position)
		{
			mousePosition = position;
		}

		internal static void EndFrame()
		{
			_down.Clear();
			_up.Clear();
		}

		internal static void Reset()
		{
			_held.Clear();
			EndFrame();
			mousePosition = new Vector3(0, 0);
		}
	}
}
