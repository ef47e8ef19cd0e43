/*
 * Binds an NGUI slider, its min and max labels, its scale buttons and a text field to a
 * SliderViewModel. Slider moves go to the model, and the model's position changes move the slider
 * back. Two flags stop each direction from echoing into the other.
 */
using UnityEngine;

public class SliderView : SubPanelView
{
    private UISlider _slider;

    public UILabel MinValueLabel;
    public UILabel MaxValueLabel;

    public UIButton IncrementScaleButton;
    public UIButton DecrementScaleButton;
    public TextInputComponent CurrentValueInput;

	readonly SliderViewModel _viewModel = new SliderViewModel();

    bool _suppressSliderPositionChanged;
    bool _suppressUpdateSliderPosition;

    public override void RequireComponents()
    {
        _slider = RequireComponent<UISlider>();
    }

    public override void Initialize()
    {
        SubscribeButton(IncrementScaleButton, _viewModel.IncrementScale);
        SubscribeButton(DecrementScaleButton, _viewModel.DecrementScale);
        NGuiUtility.SubscribeSlider(_slider, SliderPositionChanged);

        CurrentValueInput.InitializeFloat(_viewModel.PresentationValueMediator);

        _viewModel.MinValueLabel.Changed += text => MinValueLabel.text = text;
        _viewModel.MaxValueLabel.Changed += text => MaxValueLabel.text = text;
        _viewModel.SliderPosition.Changed += UpdateSliderPosition;
    }

    public ISliderMediator Mediator
    {
        get { return _viewModel.Mediator; }
        set { _viewModel.Mediator = value; }
    }

    public void SetEnabled(bool isEnabled)
    {
        _slider.thumb.gameObject.SetActive(isEnabled);
        _slider.collider.enabled = isEnabled;
        CurrentValueInput.InputEnabled = isEnabled;
    }

    void UpdateSliderPosition(float sliderPosition)
    {
        if (_suppressUpdateSliderPosition)
        {
            return;
        }
        
        // Setting _slider.value can raise the slider's change callback; this flag makes
        // SliderPositionChanged ignore it, so a move made by the model is not sent back to the
        // model.
        _suppressSliderPositionChanged = true;

        _slider.value = sliderPosition;

        _suppressSliderPositionChanged = false;
    }

    public void SliderPositionChanged()
    {
        // Before a mediator is set there is nothing to drive, so slider moves are ignored.
        if (_viewModel.Mediator == null)
        {
            return;
        }

        if (_suppressSliderPositionChanged)
        {
            return;
        }

        // Blocks the model's resulting position change from being written back onto the slider
        // that the user is dragging.
        _suppressUpdateSliderPosition = true;
        _viewModel.SliderPositionChanged(_slider.value);
        _suppressUpdateSliderPosition = false;
    }
}
