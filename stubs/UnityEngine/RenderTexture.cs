// Stand-in for UnityEngine (Unity 4.6): RenderTexture, a pixel buffer a Camera renders into.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height)
		{
			this.format = format;
		}

		public static RenderTexture active { get; set; }

		public RenderTextureFormat format { get; private set; }
		public int antiAliasing { get; set; }

		public bool Create()
		{
			return true;
		}
	}
}
