/*
 * A mutable float range with membership tests, clamping and overlap. Neither the constructor nor
 * the setters check that Begin is at most End.
 */
using System;

public class FloatInterval : IFloatInterval
{
	public FloatInterval(float begin, float end)
	{
		Begin = begin;
		End = end;
	}

	public float Begin { get; private set; }

	public float End { get; private set; }

	public float Length
	{
		get { return End - Begin; }
	}

	public float GetBegin()
	{
		return Begin;
	}

	public float GetEnd()
	{
		return End;
	}

	public void SetBegin(float begin)
	{
		Begin = begin;
	}

	public void SetEnd(float end)
	{
		End = end;
	}

	public void UpdateRange(float begin, float end)
	{
		Begin = begin;
		End = end;
	}

	/// <summary>
	/// Both ends are inside.
	/// </summary>
	public bool Contains(float value)
	{
		return Begin <= value && value <= End;
	}

	public bool ContainsBeforeEnd(float value)
	{
		return Begin <= value && value < End;
	}

	public float ClipToInterval(float value)
	{
		// With Begin 2 and End 5, 7 gives 5 and 1 gives 2. If Begin exceeds End, Begin is
		// returned.
		return Math.Max(Begin, Math.Min(End, value));
	}

	public FloatInterval Duplicate()
	{
		return new FloatInterval(Begin, End);
	}

	public IFloatInterval Intersect(IFloatInterval other)
	{
		// Intersecting 0 to 4 with 2 to 6 gives 2 to 4. Disjoint 0 to 1 and 3 to 5 give 3 to 1,
		// with length -2.
		return new FloatInterval(Math.Max(Begin, other.GetBegin()), Math.Min(End, other.GetEnd()));
	}
}
