// Stand-in for UnityEngine (Unity 4.6): Time, advanced by EngineHost.Frame.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static readonly Stopwatch _clock = Stopwatch.StartNew();

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static int captureFramerate { get; set; }

		public static float realtimeSinceStartup
		{
			get { return (float)_clock.Elapsed.TotalSeconds; }
		}

		/// <summary>
		/// Game time moves only through Advance here, not with the real clock as in Unity.
		/// </summary>
		internal static void Advance(float delta)
		{
			deltaTime = delta;
			time += delta;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = 0;
			time = 0;
			frameCount = 0;
			captureFramerate = 0;
		}
	}
}
