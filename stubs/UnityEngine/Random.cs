// Stand-in for UnityEngine (Unity 4.6): Random, a seeded System.Random.
namespace UnityEngine
{
	public static class Random
	{
		private static int _seed;
		private static System.Random _random = new System.Random();

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		/// <summary>
		/// Never returns 1 here, and Range never returns max, whereas Unity includes both ends.
		/// </summary>
		public static float value
		{
			get { return (float)_random.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}
	}
}
