/// <summary>
/// Slider whose step size coarsens as its interval grows: lengths of 16 or more step by 0.5,
/// lengths of 8 or more by 0.25, and shorter ones by 0.0625.
/// </summary>
public class StepSliderControl : SliderControl
{
	protected override void UpdateInterval(IFloatInterval interval)
	{
		base.UpdateInterval(interval);

		if (interval.Length >= 16)
		{
			Slider.StepSize = 0.5f;
		}
		else if (interval.Length >= 8)
		{
			Slider.StepSize = 0.25f;
		}
		else
		{
			Slider.StepSize = 0.0625f;
		}
	}
}
