// Stand-in for UnityEngine (Unity 4.6): Mathf.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static float Clamp01(float value)
		{
			return value < 0 ? 0 : (value > 1 ? 1 : value);
		}

		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		public static int ClosestPowerOfTwo(int value)
		{
			if (value <= 1)
			{
				return 1;
			}
			int lower = 1;
			while (lower * 2 <= value)
			{
				lower *= 2;
			}
			return value - lower < lower * 2 - value ? lower : lower * 2;
		}
	}
}
