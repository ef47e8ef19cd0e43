/*
 * Turns a slider mediator's value into a zoomable slider. It shows a visible window of the
 * mediator's maximum presentation interval, with label texts, the slider position and three
 * editable values for current, minimum and maximum. _scale is the window width: IncrementScale
 * doubles it up to the full interval, DecrementScale halves it, and UpdateBounds centres the
 * window on the current value, kept inside the maximum interval. Setting Mediator connects the
 * validators, fits the window and starts listening for value changes. Edits to the three
 * observables flow to the mediator, and the mediator's changes flow back out to them.
 */
using System;

public class SliderViewModel
{
    bool _suppressUpdateSliderPosition;

    ISliderMediator _mediator;

    float _scale;

    const float MinScale = 0.00001f;

    public readonly FloatObservableInputMediator PresentationValueMediator = new FloatObservableInputMediator();
    public readonly FloatObservableInputMediator MinPresentationValueMediator = new FloatObservableInputMediator();
    public readonly FloatObservableInputMediator MaxPresentationValueMediator = new FloatObservableInputMediator();
    public readonly ObservableReference<string> MinValueLabel = new ObservableReference<string>();
    public readonly ObservableReference<string> MaxValueLabel = new ObservableReference<string>();
    public readonly ObservableValue<float> SliderPosition = new ObservableValue<float>();

    readonly ObservableValue<float> _currentPresentationValue = new ObservableValue<float>();
    readonly ObservableValue<float> _minPresentationValue = new ObservableValue<float>();
    readonly ObservableValue<float> _maxPresentationValue = new ObservableValue<float>();

    readonly PresentationIntervalMinValidator _intervalMinValidator = new PresentationIntervalMinValidator();
    readonly PresentationIntervalMaxValidator _intervalMaxValidator = new PresentationIntervalMaxValidator();

    public SliderViewModel()
    {
        PresentationValueMediator.SetObservable(_currentPresentationValue);
        _currentPresentationValue.Changed += PresentationValueChanged;

        MinPresentationValueMediator.SetObservable(_minPresentationValue);
        MinPresentationValueMediator.Validator = _intervalMinValidator;
        _minPresentationValue.Changed += MinPresentationValueChanged;

        MaxPresentationValueMediator.SetObservable(_maxPresentationValue);
        MaxPresentationValueMediator.Validator = _intervalMaxValidator;
        _maxPresentationValue.Changed += MaxPresentationValueChanged;
    }

    /// <summary>
    /// An entered value inside the mediator's maximum interval is applied and the slider is moved.
    /// Any other value is rejected by writing the mediator's own value back into the field.
    /// </summary>
    void PresentationValueChanged(float presentationValue)
    {
        DebugUtility.Assert(_mediator != null);

        if (_mediator.GetMaxIntervalContains(presentationValue))
        {
            _mediator.PresentationValue = presentationValue;
            UpdateSliderPosition();
            return;
        }

        UpdateCurrentValue();
    }

    /// <summary>
    /// A typed lower bound becomes the start of the window, and the scale is then read again from
    /// the new window width.
    /// </summary>
    void MinPresentationValueChanged(float value)
    {
        _mediator.CurrentIntervalBeginPresentation = value;
        UpdateCurrentScale();
        UpdateSliderPosition();
    }

    void MaxPresentationValueChanged(float value)
    {
        _mediator.CurrentIntervalEndPresentation = value;
        UpdateCurrentScale();
        UpdateSliderPosition();
    }

    void UpdateCurrentValue()
    {
        UpdateCurrentValue(true);
    }

    /// <summary>
    /// With suppression on, the handler is detached around the write, so restoring the field does
    /// not feed back into PresentationValueChanged.
    /// </summary>
    void UpdateCurrentValue(bool suppressCurrentValueChanged)
    {
        if (suppressCurrentValueChanged)
        {
            _currentPresentationValue.Changed -= PresentationValueChanged;
        }

        _currentPresentationValue.Value = Mediator.PresentationValue;

        if (suppressCurrentValueChanged)
        {
            _currentPresentationValue.Changed += PresentationValueChanged;
        }
    }

    public void SliderPositionChanged(float sliderValue)
    {
        // UpdateCurrentValue(false) lets the field's handler run, which writes the value to the
        // mediator and would move the slider; the flag makes that move do nothing while a drag is
        // applied.
        _suppressUpdateSliderPosition = true;
        Mediator.SliderPosition = sliderValue;
        UpdateCurrentValue(false);
        _suppressUpdateSliderPosition = false;
    }

    /// <summary>
    /// Swapping the mediator unhooks and releases the old one first so its changes no longer reach
    /// this model.
    /// </summary>
    public ISliderMediator Mediator
    {
        get { return _mediator; }
        set
        {
            if (_mediator != null)
            {
                _mediator.VariableValueChanged -= VariableValueChanged;
                _mediator.Release();
                _intervalMinValidator.Connector = null;
                _intervalMaxValidator.Connector = null;
            }

            _mediator = value;

            if (_mediator != null)
            {
                _intervalMinValidator.Connector = _mediator.GetConnector();
                _intervalMaxValidator.Connector = _mediator.GetConnector();

                // The scale is first taken from the mediator's current window. If the value lies
                // outside that window, the window is widened and centred again. Otherwise the
                // mediator recomputes its raw range, and the labels and slider follow.
                UpdateCurrentScale();

                if (IsValueOutsideCurrentRange())
                {
                    // Force interval update if needed
                    IncrementScale();
                    UpdateBounds();   
                }
                else
                {
                    _mediator.UpdateCurrentRawRange();
                    UpdateSliderState();
                }
                
                UpdateCurrentValueAndScale();

                // Subscribing only after setup means that changes raised during setup do not reach
                // VariableValueChanged.
                _mediator.VariableValueChanged += VariableValueChanged;
            }
        }
    }

    private void CheckUpdateCurrentRange()
    {
        // Widens the window by one doubling and centres it again when the value lies outside it;
        // for example, a window of width 4 becomes 8 around the new value.
        if (IsValueOutsideCurrentRange())
        {
            IncrementScale();
            UpdateBounds();
        }
    }

    /// <summary>
    /// Passes on the mediator's check of the same name.
    /// </summary>
    private bool IsValueOutsideCurrentRange()
    {
        return _mediator.IsValueOutsideCurrentRange();
    }

    /// <summary>
    /// Runs on each change of the mediator's value. It fits the window again if needed, refreshes
    /// the field and its scale, and then sets SliderPosition directly, without checking the drag
    /// flag.
    /// </summary>
    void VariableValueChanged(float dummy)
    {
        CheckUpdateCurrentRange();
        UpdateCurrentValueAndScale();
        SliderPosition.Value = _mediator.SliderPosition;
    }

    void UpdateCurrentValueAndScale()
    {
        PresentationValueMediator.Scale = GetScale(Mediator.PresentationValue);
        UpdateCurrentValue(false);
    }

    void UpdateSliderPosition()
    {
        UpdateSliderPositionRelative(Mediator.SliderPosition);
    }

    void UpdateSliderPositionRelative(float position)
    {
        if (_suppressUpdateSliderPosition)
        {
            return;
        }

        SliderPosition.Value = position;
    }

    void UpdateCurrentScale()
    {
        _scale = Mediator.GetCurrentPresentationInterval().Length;
    }

    public void IncrementScale()
    {
        // Below the maximum length the scale doubles; otherwise it is set to the maximum. For
        // example, with a maximum length of 10, a scale of 4 becomes 8 and then 16, and a further
        // call sets it to 10. UpdateBounds keeps the window inside the maximum interval either
        // way.
        var maxScale = Mediator.GetMaxPresentationInterval().Length;
        if (_scale < maxScale)
        {
            _scale *= 2;
        }
        else
        {
            _scale = maxScale;
        }

        UpdateBounds();
    }

    void UpdateBounds()
    {
        // The window is centred on the value and shifted to stay inside the maximum interval. For
        // example, with limits of 0 to 100 and a scale of 20, a value of 5 gives 0 to 20, a value
        // of 95 gives 80 to 100, and a value of 50 gives 40 to 60.
        var halfScale = _scale / 2;
        var center = Mediator.PresentationValue;

        var minCurrentLimit = center - halfScale;
        var maxCurrentLimit = center + halfScale;

        float min, max;

        var limits = Mediator.GetMaxPresentationInterval();
        var maxBegin = limits.GetBegin();
        var maxEnd = limits.GetEnd();
        if (minCurrentLimit < maxBegin)
        {
            min = maxBegin;
            max = Math.Min(min + _scale, maxEnd); 
        }
        else if (maxCurrentLimit > maxEnd)
        {
            max = maxEnd;
            min = Math.Max(max - _scale, maxBegin);
        }
        else
        {
            min = Math.Max(center - halfScale, maxBegin);
            max = Math.Min(min + _scale, maxEnd);
        }

        UpdateMediatorCurrentPresentationRange(min, max);
        UpdateSliderState();
    }

    void UpdateMediatorCurrentPresentationRange(float currentMin, float currentMax)
    {
        Mediator.UpdateCurrentPresentationRange(currentMin, currentMax);
    }

    /// <summary>
    /// Reads the window back from the mediator, formats the labels with the precision from
    /// GetScale, updates the bound fields and then moves the slider.
    /// </summary>
    void UpdateSliderState()
    {
        var min = Mediator.CurrentIntervalBeginPresentation;
        var max = Mediator.CurrentIntervalEndPresentation;

        MinValueLabel.Value = GuiUtility.FormatFloat(min, GetScale(min));
        MaxValueLabel.Value = GuiUtility.FormatFloat(max, GetScale(max));
        _minPresentationValue.Value = min;
        _maxPresentationValue.Value = max;

        UpdateSliderPosition();
    }

    float GetScale(float value)
    {
        // Sets the precision used for formatting: the window width, or the value's magnitude if
        // that is smaller, but never below MinScale. For example, a window of 8 and a value of 0.5
        // give 0.5, and a value of 0 gives MinScale.
        var scale = Math.Min(_scale, Math.Abs(value));
        return Math.Max(scale, MinScale);
    }

    public void DecrementScale()
    {
        DebugUtility.Assert(_scale > 0);

        // Halving stops once the scale is at or below MinScale, so further presses then leave the
        // window unchanged.
        if (_scale > MinScale)
        {
            _scale /= 2;
            UpdateBounds();
        }
    }
}
