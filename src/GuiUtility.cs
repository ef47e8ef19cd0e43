using System;
using System.Globalization;

/// <summary>
/// Text shown in the GUI; every format uses the invariant culture.
/// </summary>
public static class GuiUtility
{
	private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

	public static string FormatFloat(float value)
	{
		return value.ToString(Culture);
	}

	public static string FormatFloat(float value, float scale)
	{
		return FormatFloat(value, scale, 2);
	}

	/// <summary>
	/// Gives digits decimals at scale 1, one more for each power of ten the scale is smaller and
	/// one fewer for each it is larger. For example 3.14159 at scale 0.01 gives "3.1416". The small
	/// offset keeps float scales such as 0.01f, stored slightly below 0.01, at their power of ten.
	/// </summary>
	public static string FormatFloat(float value, float scale, int digits)
	{
		var decimals = Math.Max(0, digits - (int)Math.Floor(Math.Log10(scale) + 1e-5));
		return value.ToString("F" + decimals, Culture);
	}

	/// <summary>
	/// With FormatFloatDecimalPart, splits a value rounded to one decimal: 12.34 gives "12" and ".3".
	/// </summary>
	public static string FormatFloatIntegerPart(float value)
	{
		var text = value.ToString("0.0", Culture);
		return text.Substring(0, text.IndexOf('.'));
	}

	public static string FormatFloatDecimalPart(float value)
	{
		var text = value.ToString("0.0", Culture);
		return text.Substring(text.IndexOf('.'));
	}

	/// <summary>
	/// Fixed width, so string order matches numeric order for values from 0 to 999999.
	/// </summary>
	public static string FormatFloatForSorting(float value)
	{
		return value.ToString("000000.0000", Culture);
	}

	public static string FormatFloatShort(float value)
	{
		return value.ToString("0.00", Culture);
	}

	public static string FormatFloatToInteger(float value)
	{
		return value.ToString("0", Culture);
	}

	public static string FormatInt(int value)
	{
		return value.ToString(Culture);
	}

	public static string FormatIntWithThreeDigits(int value)
	{
		return value.ToString("D3", Culture);
	}

	public static string FormatDateTime(DateTime value)
	{
		return value.ToString("yyyy-MM-dd HH:mm", Culture);
	}
}
