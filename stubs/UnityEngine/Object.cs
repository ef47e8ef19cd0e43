// Stand-in for UnityEngine (Unity 4.6): Object, the base of everything the engine owns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name;
		internal bool destroyed;

		public string name
		{
			get { return GetObjectName(); }
			set { SetObjectName(value); }
		}

		internal virtual string GetObjectName()
		{
			return _name;
		}

		internal virtual void SetObjectName(string value)
		{
			_name = value;
		}

		/// Deferred to the end of the frame, like Unity.
		public static void Destroy(Object obj)
		{
			EngineHost.Destroy(obj);
		}

		public static Object Instantiate(Object original)
		{
			if (original is Material)
			{
				return new Material((Material)original);
			}
			var component = original as Component;
			// Any Object other than a Material, Component or GameObject fails this cast here,
			// whereas Unity's Instantiate clones any Object.
			var source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component)
				{
					((Component)pair.Value).CopyFrom((Component)pair.Key, map);
				}
			}
			if (copy.activeInHierarchy)
			{
				EngineHost.Activate(copy);
			}
			return component != null ? map[component] : copy;
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false, source.activeSelf);
			map[source] = copy;
			foreach (var component in source.components)
			{
				var clone = component is Transform ? copy.transform : (Component)Activator.CreateInstance(component.GetType(), true);
				map[component] = clone;
				if (clone != copy.transform)
				{
					copy.Attach(clone);
				}
			}
			foreach (var child in source.transform.children)
			{
				CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
			}
			return copy;
		}

		/// Copies the public and [SerializeField] fields of scripts, and all fields of the built-in components.
		internal static void CopyFields(Object target, Object source, Dictionary<Object, Object> map)
		{
			for (var type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				bool builtIn = type.Assembly == typeof(Object).Assembly;
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!builtIn && (field.IsInitOnly || field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType) ||
						!(field.IsPublic || field.IsDefined(typeof(SerializeField), true))))
					{
						continue;
					}
					field.SetValue(target, Remap(field.GetValue(source), map));
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped))
			{
				return mapped;
			}
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			// Other reference values, such as an instance of a [Serializable] class, are shared
			// with the original here, whereas Unity's serializer gives the clone its own copy.
			return value;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			bool xNull = ReferenceEquals(x, null) || x.destroyed;
			bool yNull = ReferenceEquals(y, null) || y.destroyed;
			return xNull && yNull;
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}
	}
}
