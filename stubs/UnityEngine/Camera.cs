// Stand-in for UnityEngine (Unity 4.6): Camera; Render only clears its target to the background colour.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		private float _aspect;

		internal Camera()
		{
			clearFlags = CameraClearFlags.Skybox;
		}

		public float aspect
		{
			get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; }
			set { _aspect = value; }
		}

		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }

		/// <summary>
		/// Only fills a SolidColor target with backgroundColor, whereas Unity also draws the scene
		/// and the skybox.
		/// </summary>
		public void Render()
		{
			if (clearFlags == CameraClearFlags.SolidColor && targetTexture != null)
			{
				Color32 color = backgroundColor;
				for (int i = 0; i < targetTexture.pixels.Length; i++)
				{
					targetTexture.pixels[i] = color;
				}
			}
		}
	}
}
