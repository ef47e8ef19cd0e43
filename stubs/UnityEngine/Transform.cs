// Stand-in for UnityEngine (Unity 4.6): Transform, position/rotation/scale and the hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform _parent;

		internal Transform()
		{
			localRotation = Quaternion.identity;
			localScale = Vector3.one;
		}

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; }

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws a UnityException.
			return children[index];
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		private Vector3 TransformPoint(Vector3 point)
		{
			var local = localRotation * Vector3.Scale(localScale, point) + localPosition;
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		private Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = _parent == null ? point : _parent.InverseTransformPoint(point);
			var p = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		private static float Divide(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		/// Like Unity 4.6, setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				var worldPosition = position;
				var worldRotation = rotation;
				var worldScale = lossyScale;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = worldPosition;
				rotation = worldRotation;
				var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				if (_parent != null)
				{
					SetAsset(_parent.gameObject.isAsset);
				}
				if (!was && gameObject.activeInHierarchy)
				{
					EngineHost.Activate(gameObject);
				}
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (_parent != null)
			{
				_parent.children.Remove(this);
			}
			_parent = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}

		private void SetAsset(bool asset)
		{
			gameObject.isAsset = asset;
			foreach (var child in children)
			{
				child.SetAsset(asset);
			}
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			var source = (Transform)original;
			localPosition = source.localPosition;
			localRotation = source.localRotation;
			localScale = source.localScale;
		}
	}
}
