using UnityEngine;

public class SliderControl : MonoBehaviour
{
	public dfSlider Slider;

	private IObservable<float> _valueObservable;

	protected ObservableFloatInterval _interval;

	/// <summary>
	/// Set to true when updating the slider due to the initialization of the range (min, max). Avoids notification.
	/// </summary>
	private bool _suppressSliderValueChanged;

	/// <summary>
	/// Initialize the control with a certain observable value to display.
	/// </summary>
	public void Initialize(IObservable<float> observable, ObservableFloatInterval interval)
	{
		// Initialize does not call UpdateInterval(IFloatInterval). StepSize stays 0 until the
		// interval first changes.
		Slider.StepSize = 0;
		Slider.ValueChanged += SliderValueChanged;

		_interval = interval;
		_interval.Changed += UpdateInterval;
		// Bounds are set before the value is pushed, so the value is applied against the new
		// range.
		UpdateSliderBounds(_interval.Begin.Value, _interval.End.Value);

		_valueObservable = observable;
		_valueObservable.Changed += UpdateValue;
		UpdateValue(_valueObservable.Value);
	}

	private void SliderValueChanged(dfControl control, float value)
	{
		if (_suppressSliderValueChanged)
		{
			return;
		}

		if (control == Slider)
		{
			_valueObservable.Value = value;
		}
	}

	/// <summary>
	/// Updates the display of the current observable.
	/// </summary>
	/// <param name="value">Value.</param>
	protected virtual void UpdateValue(float value)
	{
		// Suppression keeps the observable's own value from being written back to it.
		_suppressSliderValueChanged = true;
		Slider.Value = value;
		_suppressSliderValueChanged = false;
	}
	
	/// <summary>
	/// Update the display according to the interval.
	/// </summary>
	protected virtual void UpdateInterval()
	{
		UpdateInterval(_interval);
	}

	/// <summary>
	/// Update the display according to the current interval.
	/// </summary>
	protected virtual void UpdateInterval(IFloatInterval interval)
	{
		UpdateSliderBounds(interval.GetBegin(), interval.GetEnd());
		// The value is re-applied because the bounds it sits in just changed.
		UpdateValue(_valueObservable.Value);
	}

	/// <summary>
	/// Updates the slider to accomodate a new (or simply changed) interval.
	/// </summary>
	private void UpdateSliderBounds(float begin, float end)
	{
		_suppressSliderValueChanged = true;

		// Reset minimum and maximum in a manner that doesn't produce ArgumentOutOfRangeExceptions
		if (Slider.MinValue < end)
		{
			// The order keeps MinValue never above MaxValue. Example: [0,10] to [20,30] sets max
			// 30, then min 20. [20,30] to [0,10] sets min 0, then max 10.
			Slider.MaxValue = end;
			Slider.MinValue = begin;
		}
		else
		{
			Slider.MinValue = begin;
			Slider.MaxValue = end;
		}

		_suppressSliderValueChanged = false;
	}
}
