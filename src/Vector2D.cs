/*
 * An immutable pair of floats used as a 2D point or offset, with polar measures and component-wise
 * arithmetic.
 */
using System;

public struct Vector2D {
	/// <summary>
	/// Marks "no position".
	/// </summary>
	public static readonly Vector2D Infinity = new Vector2D(float.PositiveInfinity, float.PositiveInfinity);

	public readonly float X;
	public readonly float Y;

	public Vector2D(float x, float y) {
		X = x;
		Y = y;
	}

	/// <summary>
	/// Angle from the x axis in radians, -pi to pi.
	/// </summary>
	public float GetAngle() {
		return (float)Math.Atan2(Y, X);
	}

	public float GetLength() {
		// Example: (3, 4) gives sqrt(9 + 16) = 5, and Infinity gives +infinity.
		return (float)Math.Sqrt(X * X + Y * Y);
	}

	public static Vector2D operator +(Vector2D a, Vector2D b) {
		return new Vector2D(a.X + b.X, a.Y + b.Y);
	}

	public static Vector2D operator -(Vector2D a, Vector2D b) {
		return new Vector2D(a.X - b.X, a.Y - b.Y);
	}

	public static Vector2D operator *(float s, Vector2D v) {
		return new Vector2D(s * v.X, s * v.Y);
	}

	public static bool operator ==(Vector2D a, Vector2D b) {
		// The comparison is exact on floats. Infinity equals itself because both components are
		// +infinity. A NaN component makes a vector unequal even to itself, so != then returns
		// true.
		return a.X == b.X && a.Y == b.Y;
	}

	public static bool operator !=(Vector2D a, Vector2D b) {
		return !(a == b);
	}
}
