// Stand-in for UnityEngine (Unity 4.6): Screen; the host may set the size (real Unity's is read-only).
namespace UnityEngine
{
	public static class Screen
	{
		static Screen()
		{
			width = 1280;
			height = 720;
		}

		public static int width { get; set; }
		public static int height { get; set; }
	}
}
