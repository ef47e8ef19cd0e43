// Stand-in for UnityEngine (Unity 4.6): GameObject, a node of the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		private bool _activeSelf;
		private readonly Transform _transform;

		public GameObject(string name) : this(name, false, true)
		{
		}

		internal GameObject(string name, bool asset, bool active)
		{
			this.name = name;
			isAsset = asset;
			_activeSelf = active;
			_transform = new Transform();
			Attach(_transform);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return !isAsset && activeChain; }
		}

		// Active ignoring the asset flag (GetComponentsInChildren on a prefab sees its active parts).
		internal bool activeChain
		{
			get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeChain); }
		}

		/// <summary>
		/// Deactivating calls no method on the components here, whereas Unity calls OnDisable on
		/// each enabled behaviour that becomes inactive.
		/// </summary>
		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (!was && activeInHierarchy)
			{
				EngineHost.Activate(this);
			}
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			if (component is Behaviour)
			{
				EngineHost.behaviours.Add((Behaviour)component);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null)
				{
					AddComponent(required.type);
				}
			}
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (activeInHierarchy)
			{
				EngineHost.Awake(component);
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (var component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (var component in components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			foreach (var component in GetComponentsInChildren(typeof(T), includeInactive))
			{
				found.Add((T)(object)component);
			}
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}

		private void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeChain)
			{
				return;
			}
			foreach (var component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					found.Add(component);
				}
			}
			foreach (var child in _transform.children)
			{
				child.gameObject.Collect(type, includeInactive, found);
			}
		}
	}
}
