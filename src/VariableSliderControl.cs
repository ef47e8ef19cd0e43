/*
 * Connects a dfSlider and three text inputs to a slider view model. Slider drags go to the model,
 * and model position changes go to the slider. Two flags stop each direction from echoing back
 * into the other. The mediator passes through to the model, and drags are ignored while none is
 * set.
 */
using UnityEngine;

public class VariableSliderControl : MonoBehaviour, ISliderControl
{
	public dfSlider Slider;
	public dfLabel MinValueLabel;
	public dfLabel MaxValueLabel;

	public TextInputControl CurrentValueInput;
	public TextInputControl MinValueInput;
	public TextInputControl MaxValueInput;
	
	private SliderViewModel _viewModel;
	
	private bool _suppressUpdateSliderPosition;
	private bool _suppressSliderPositionChanged;
	
	public void Awake() {
		_viewModel = new SliderViewModel();
		_viewModel.SliderPosition.Changed += UpdateSliderPosition;
		
		Slider.ValueChanged += SliderPositionChanged;

		CurrentValueInput.Initialize(_viewModel.PresentationValueMediator);
		MinValueInput.Initialize(_viewModel.MinPresentationValueMediator);
		MaxValueInput.Initialize(_viewModel.MaxPresentationValueMediator);
	}

	public ISliderMediator Mediator
	{
		set
		{
			_viewModel.Mediator = value;
		}
		get
		{
			return _viewModel.Mediator;
		}
	}

	void SliderPositionChanged(dfControl control, float value)
	{
		if (_viewModel.Mediator == null)
		{
			return;
		}

		if (_suppressSliderPositionChanged) {
			return;
		}

		// Set while the model handles the drag, so the position it raises is not written back onto
		// the slider being dragged.
		_suppressUpdateSliderPosition = true;
		_viewModel.SliderPositionChanged(Slider.Value);
		_suppressUpdateSliderPosition = false;
	}

	private void UpdateSliderPosition(float sliderPosition)
	{
		if (_suppressUpdateSliderPosition) {
			return;
		}

		// Setting Slider.Value raises ValueChanged, and this flag makes SliderPositionChanged drop
		// that event.
		_suppressSliderPositionChanged = true;
		Slider.Value = sliderPosition;
		_suppressSliderPositionChanged = false;
	}

	public void SetInputEnabled(bool inputEnabled)
	{
		Slider.Thumb.IsEnabled = inputEnabled;
		Slider.IsEnabled = inputEnabled;

		CurrentValueInput.SetInputEnabled(inputEnabled);
		MinValueInput.SetInputEnabled(inputEnabled);
		MaxValueInput.SetInputEnabled(inputEnabled);
	}

	public void IncrementScaleClicked()
	{
		_viewModel.IncrementScale();
	}

	public void DecrementScaleClicked()
	{
		_viewModel.DecrementScale();
	}
}
