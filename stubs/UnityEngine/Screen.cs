// Stand-in for UnityEngine (Unity 4.6): Screen.
namespace UnityEngine
{
	public static class Screen
	{
		static Screen()
		{
			width = 1280;
			height = 720;
		}

		public static int width { get; private set; }
		public static int height { get; private set; }
	}
}
