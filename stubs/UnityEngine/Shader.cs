// Stand-in for UnityEngine (Unity 4.6): Shader, a name plus the global shader values.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		private static readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();

		/// <summary>
		/// Any name gives a shader here, cached on first request; Unity's Shader.Find returns null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!_shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				_shaders[name] = shader;
			}
			return shader;
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			_floats[propertyName] = value;
		}

		public static void SetGlobalVector(string propertyName, Vector4 vec)
		{
			_vectors[propertyName] = vec;
		}
	}
}
