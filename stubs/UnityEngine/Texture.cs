// Stand-in for UnityEngine (Unity 4.6): Texture, pixels kept as Color32 rows from the bottom up.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal Color32[] pixels;

		internal Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public int width { get; private set; }
		public int height { get; private set; }
		public TextureWrapMode wrapMode { get; set; }
	}
}
