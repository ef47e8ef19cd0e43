// Stand-in for the Unity player loop: the host (tests, example) drives frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<Object> _destroyed = new List<Object>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static bool QuitRequested { get; internal set; }

		/// A GameObject outside the scene (a prefab): no engine calls until Object.Instantiate copies it.
		public static GameObject CreateAsset(string name)
		{
			return new GameObject(name, true, true);
		}

		public static void Reset()
		{
			behaviours.Clear();
			_coroutines.Clear();
			_destroyed.Clear();
			Input.Reset();
			Time.Reset();
			QuitRequested = false;
		}

		/// With Time.captureFramerate set, the frame lasts 1 / captureFramerate instead, like Unity.
		public static void Frame(float deltaTime)
		{
			if (Time.captureFramerate > 0)
			{
				deltaTime = 1f / Time.captureFramerate;
			}
			Time.Advance(deltaTime);
			var current = behaviours.ToArray();
			// The sound plays between frames: Update already reads the clip position of this frame.
			foreach (var behaviour in current)
			{
				if (behaviour is AudioSource && IsRunning(behaviour))
				{
					((AudioSource)behaviour).Advance(deltaTime);
				}
			}
			foreach (var behaviour in current)
			{
				var script = behaviour as MonoBehaviour;
				if (script != null && !script.started && IsRunning(script))
				{
					script.started = true;
					Call(script, "Start");
				}
			}
			// Unity calls FixedUpdate before Update and LateUpdate after it, but this loop calls
			// neither.
			foreach (var behaviour in current)
			{
				if (IsRunning(behaviour))
				{
					Call(behaviour, "Update");
				}
			}
			foreach (var coroutine in _coroutines.ToArray())
			{
				if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
				{
					coroutine.done = true;
				}
				else if (coroutine.IsReady())
				{
					coroutine.Step();
				}
				if (coroutine.done)
				{
					_coroutines.Remove(coroutine);
				}
			}
			// OnGUI runs once per frame here, whereas Unity calls it several times per frame, for
			// layout, for repaint and for each input event.
			foreach (var behaviour in current)
			{
				if (IsRunning(behaviour))
				{
					Call(behaviour, "OnGUI");
				}
			}
			while (_destroyed.Count > 0)
			{
				var batch = _destroyed.ToArray();
				_destroyed.Clear();
				foreach (var obj in batch)
				{
					RemoveNow(obj);
				}
			}
			Input.EndFrame();
		}

		private static bool IsRunning(Behaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		internal static void StartCoroutine(Coroutine coroutine)
		{
			coroutine.Step();
			if (!coroutine.done)
			{
				_coroutines.Add(coroutine);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !_destroyed.Contains(obj))
			{
				_destroyed.Add(obj);
			}
		}

		private static void RemoveNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			var gameObject = obj as GameObject;
			var component = obj as Component;
			if (gameObject != null)
			{
				foreach (var child in gameObject.transform.children.ToArray())
				{
					RemoveNow(child.gameObject);
				}
				foreach (var part in gameObject.components.ToArray())
				{
					RemoveComponent(part);
				}
				gameObject.transform.SetParentRaw(null);
			}
			else if (component != null)
			{
				// A Transform passed to Destroy is silently skipped here, whereas Unity refuses it
				// with an error message.
				if (component is Transform)
				{
					return;
				}
				RemoveComponent(component);
				component.owner.components.Remove(component);
			}
			obj.destroyed = true;
		}

		private static void RemoveComponent(Component component)
		{
			var behaviour = component as Behaviour;
			if (component.awoken)
			{
				Call(component, "OnDestroy");
			}
			component.destroyed = true;
			if (behaviour != null)
			{
				behaviours.Remove(behaviour);
			}
		}

		/// Awake (first time) for the components of an object that became active.
		internal static void Activate(GameObject gameObject)
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (var component in gameObject.components.ToArray())
			{
				if (!component.awoken)
				{
					Awake(component);
				}
			}
			foreach (var child in gameObject.transform.children.ToArray())
			{
				Activate(child.gameObject);
			}
		}

		/// <summary>
		/// No OnEnable follows Awake here and nothing ever calls OnDisable, whereas Unity calls
		/// both as enabled behaviours become active or inactive.
		/// </summary>
		internal static void Awake(Component component)
		{
			component.awoken = true;
			Call(component, "Awake");
		}

		internal static void ApplicationQuit()
		{
			QuitRequested = true;
			foreach (var behaviour in behaviours.ToArray())
			{
				if (IsRunning(behaviour))
				{
					Call(behaviour, "OnApplicationQuit");
				}
			}
		}

		/// Calls an engine method found by name (any access), like Unity; exceptions are logged.
		internal static void Call(Component component, string methodName)
		{
			var method = FindMethod(component.GetType(), methodName);
			if (method == null)
			{
				return;
			}
			try
			{
				var result = method.Invoke(component, null);
				// Any engine method that returns an IEnumerator runs as a coroutine here, whereas
				// Unity rejects Awake and Update declared as coroutines.
				if (result is IEnumerator && component is MonoBehaviour)
				{
					((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static MethodInfo FindMethod(Type type, string methodName)
		{
			Dictionary<string, MethodInfo> methods;
			if (!_methods.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				_methods[type] = methods;
			}
			MethodInfo method;
			if (!methods.TryGetValue(methodName, out method))
			{
				for (var t = type; method == null && t != null && t.Assembly != typeof(EngineHost).Assembly; t = t.BaseType)
				{
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[methodName] = method;
			}
			return method;
		}
	}
}
