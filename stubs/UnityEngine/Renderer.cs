// Stand-in for UnityEngine (Unity 4.6): Renderer, holding the material of an object.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material _material;
		private bool _instanced;

		internal Renderer()
		{
			enabled = true;
		}

		public bool enabled { get; set; }

		/// A copy of the shared material for this renderer, made on first access like Unity.
		public Material material
		{
			get
			{
				if (!_instanced && _material != null)
				{
					_material = new Material(_material);
					_material.name += " (Instance)";
					_instanced = true;
				}
				return _material;
			}
		}

		public Material sharedMaterial
		{
			get { return _material; }
			set
			{
				_material = value;
				_instanced = false;
			}
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			_instanced = false;
		}
	}
}
