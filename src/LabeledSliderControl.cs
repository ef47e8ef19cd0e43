using UnityEngine;

/// <summary>
/// Represents a slider with text labels next to it showing the minimum and maximum values and the current value.
/// </summary>
public class LabeledSliderControl : StepSliderControl
{
	/// <summary>
	/// Label for the slider minimum (left edge).
	/// </summary>
	public dfLabel MinLabel;

	/// <summary>
	/// Label for the slider maximum (right edge).
	/// </summary>
	public dfLabel MaxLabel;

	/// <summary>
	/// Label for the current slider position.
	/// </summary>
	public dfLabel CurrentIntegersLabel;

	public dfLabel CurrentDecimalLabel;

	public dfLabel RelativeCurrentIntegerLabel;

	public dfLabel RelativeCurrentDecimalLabel;

	public dfLabel LengthLabel;

	/// <summary>
	/// Bounds and length are shown as integers.
	/// </summary>
	protected override void UpdateInterval(IFloatInterval interval)
	{
		base.UpdateInterval(interval);
		MinLabel.Text = GuiUtility.FormatFloatToInteger(interval.GetBegin());
		MaxLabel.Text = GuiUtility.FormatFloatToInteger(interval.GetEnd());
		LengthLabel.Text = GuiUtility.FormatFloatToInteger(interval.Length);
	}

	protected override void UpdateValue(float value)
	{
		// The base call moves the slider before the labels change.
		base.UpdateValue(value);

		// Precision might be lost if the step size does not provide enough decimals
		var roundedValue = RoundToOneDecimal(value);

		CurrentIntegersLabel.Text = GuiUtility.FormatFloatIntegerPart(roundedValue);
		CurrentDecimalLabel.Text = GuiUtility.FormatFloatDecimalPart(roundedValue);

		// Formatting needs to be the same as above
		var roundedRelativeValue = RoundToOneDecimal(value - _interval.GetBegin());

		// This is the offset from the interval begin. Example: value 12.34 with begin 8 shows 4.3.
		RelativeCurrentIntegerLabel.Text = GuiUtility.FormatFloatIntegerPart(roundedRelativeValue);
		RelativeCurrentDecimalLabel.Text = GuiUtility.FormatFloatDecimalPart(roundedRelativeValue);
	}

	/// <summary>
	/// Rounds the value to one digit after the decimal point.
	/// </summary>
	private float RoundToOneDecimal(float value)
	{
		// Example: 2.46 gives 24.6, which rounds to 25, so 2.5. Mathf.Round sends .5 to the even
		// neighbour, so 0.25 becomes 0.2.
		return Mathf.Round(10 * value) / 10;
	}
}
