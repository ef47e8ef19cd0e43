using System;

public static class MathUtility
{
	public static float BeatsToSeconds(float beats, float beatsPerMinute)
	{
		return beats * 60f / beatsPerMinute;
	}

	public static float SecondsToBeats(float seconds, float beatsPerMinute)
	{
		return seconds * beatsPerMinute / 60f;
	}

	public static float GetAspectRatio(int width, int height)
	{
		return (float)width / height;
	}

	/// <summary>
	/// Standard normal sample (mean 0, deviation 1) from Unity's generator, by the Box-Muller
	/// transform.
	/// </summary>
	public static float GetGaussianRandom()
	{
		var u1 = 1.0 - UnityEngine.Random.value;
		var u2 = UnityEngine.Random.value;
		return (float)(Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2));
	}

	/// <summary>
	/// The smallest multiple strictly greater than value: 5 and 4 give 8, and so do 4 and 4.
	/// </summary>
	public static float GetNextMultiple(float value, float multiple)
	{
		return ((float)Math.Floor(value / multiple) + 1) * multiple;
	}

	public static float InterpolateLinear(float relative, float begin, float end)
	{
		return begin + relative * (end - begin);
	}

	public static float InterpolateLinear(float relative, IFloatInterval interval)
	{
		return InterpolateLinear(relative, interval.GetBegin(), interval.GetEnd());
	}

	/// <summary>
	/// Inverse of InterpolateLinear: begin gives 0 and end gives 1.
	/// </summary>
	public static float Normalize(float value, float begin, float end)
	{
		return (value - begin) / (end - begin);
	}

	public static float Normalize(float value, IFloatInterval interval)
	{
		return Normalize(value, interval.GetBegin(), interval.GetEnd());
	}

	public static float RadiansToDegrees(float radians)
	{
		return radians * (float)(180.0 / Math.PI);
	}

	/// <summary>
	/// Wraps value into [0, length): 9 and 4 give 1, -1 and 4 give 3.
	/// </summary>
	public static float Wrap(float value, float length)
	{
		var result = value % length;
		return result < 0 ? result + length : result;
	}

	/// <summary>
	/// Position as a fraction of the area, 0 to 1 on each axis from its origin.
	/// </summary>
	public static Vector2D ScreenToRelativeCoordinates(float x, float y, float width, float height)
	{
		return new Vector2D(x / width, y / height);
	}

	/// <summary>
	/// The largest rectangle of the given aspect ratio (width / height) that fits into width by
	/// height.
	/// </summary>
	public static void FitRectangle(float width, float height, float aspectRatio, out float fittedWidth, out float fittedHeight)
	{
		if (width / height > aspectRatio)
		{
			fittedHeight = height;
			fittedWidth = height * aspectRatio;
		}
		else
		{
			fittedWidth = width;
			fittedHeight = width / aspectRatio;
		}
	}
}
