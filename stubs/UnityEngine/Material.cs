// Stand-in for UnityEngine (Unity 4.6): Material, a shader plus named property values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			_values = new Dictionary<string, object>(source._values);
		}

		public Shader shader { get; set; }
		/// <summary>
		/// Starts at 0 here, whereas in Unity an unset renderQueue reports the shader's queue.
		/// </summary>
		public int renderQueue { get; set; }

		public void SetColor(string propertyName, Color color)
		{
			_values[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			return Get(propertyName, new Color(0, 0, 0, 0));
		}

		public void SetFloat(string propertyName, float value)
		{
			_values[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			return Get(propertyName, 0f);
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			_values[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			return Get<Texture>(propertyName, null);
		}

		private T Get<T>(string propertyName, T fallback)
		{
			object value;
			return _values.TryGetValue(propertyName, out value) && value is T ? (T)value : fallback;
		}
	}
}
