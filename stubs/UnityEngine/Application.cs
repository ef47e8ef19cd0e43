// Stand-in for UnityEngine (Unity 4.6): Application.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// Sets EngineHost.QuitRequested and calls OnApplicationQuit on the active behaviours.
		public static void Quit()
		{
			EngineHost.ApplicationQuit();
		}

		/// There is no browser: the address goes to the log.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		/// Writes a black PNG of the screen size (nothing is drawn to a screen here).
		public static void CaptureScreenshot(string filename)
		{
			var pixels = new Color32[Screen.width * Screen.height];
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i].a = 255;
			}
			File.WriteAllBytes(filename, Texture2D.EncodePng(pixels, Screen.width, Screen.height));
		}
	}
}
