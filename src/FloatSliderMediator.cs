/// <summary>
/// Binds a slider to a FloatConnector, converting between raw connector values, the presentation
/// values shown to the user, and the slider's position from 0 to 1. It reads the current value from
/// the connector's FloatComposite, changes CurrentInterval's ends in place, and keeps the
/// connector's transform scaled to that range. Slider moves go out through SliderRawValueChanged,
/// and connector changes come in through VariableValueChanged. Two flags stop each direction from
/// echoing back into the other while its handlers run.
/// </summary>
public class FloatSliderMediator : ISliderMediator
{
    private readonly FloatConnector _connector;
    /// <summary>
    /// Set while VariableValueChanged handlers run, so any slider change they cause is dropped.
    /// </summary>
    protected bool _suppressSliderValueChanged;
    /// <summary>
    /// Set while SliderRawValueChanged handlers run, so the connector change they cause is not sent
    /// back to the slider.
    /// </summary>
    protected bool _suppressVariableValueChanged;
    
    public FloatSliderMediator(FloatConnector connector)
    {
        _connector = connector;
        
        // From here on the connector holds this mediator and notifies it until Release runs.
        connector.ValueChanged += InvokeVariableValueChanged;
    }
    
    public event Notification<float> SliderRawValueChanged;
    public event Notification<float> VariableValueChanged;

    /// <summary>
    /// Stops following the connector, once the slider has moved on to another mediator.
    /// </summary>
    public void Release()
    {
        _connector.ValueChanged -= InvokeVariableValueChanged;
    }
    
    /// <summary>
    /// Converts each end of the allowed raw range; without a transform, [0, 1] stays [0, 1].
    /// </summary>
    public IFloatInterval GetMaxPresentationInterval()
    {
        float min = _connector.GetPresentationValue(_connector.MaxInterval.Begin);
        float max = _connector.GetPresentationValue(_connector.MaxInterval.End);
        
        return new FloatInterval(min, max);
    }

    public IFloatInterval GetCurrentPresentationInterval()
    {
        float min = _connector.GetPresentationValue(_connector.CurrentInterval.Begin);
        float max = _connector.GetPresentationValue(_connector.CurrentInterval.End);
        
        return new FloatInterval(min, max);
    }
    
    public bool GetMaxIntervalContains(float presentationValue)
    {
        // The test is done in raw space, so the presentation value is converted first.
        float rawValue = _connector.GetRawValue(presentationValue);
        return _connector.MaxInterval.Contains(rawValue);
    }

    public bool IsValueOutsideCurrentRange()
    {
        return !_connector.CurrentInterval.Contains(CurrentRawValue);
    }

    private FloatInterval CurrentInterval { get { return _connector.CurrentInterval; } }
    
    public float CurrentIntervalBeginPresentation
    {
        get
        {
            return _connector.GetPresentationValue(_connector.CurrentInterval.GetBegin());
        }
        set
        {
            // Moves the raw lower end in place, then re-applies the range so the transform's scale
            // follows it.
            float rawValue = _connector.GetRawValue(value);
            _connector.CurrentInterval.SetBegin(rawValue);
            UpdateCurrentRawRange();
        }
    }

    public float CurrentIntervalEndPresentation
    {
        get
        {
            return _connector.GetPresentationValue(_connector.CurrentInterval.GetEnd());
        }
        set
        {
            // The same as the begin setter, applied to the upper end.
            float rawValue = _connector.GetRawValue(value);
            _connector.CurrentInterval.SetEnd(rawValue);
            UpdateCurrentRawRange();
        }
    }

    private float CurrentRawValue
    {
        get
        {
            // The cast requires the connector to have built a FloatComposite, which
            // FloatConnector.CreateVariable does.
            FloatComposite composite = (FloatComposite)_connector.Composite;
            return composite.Value;
        }
    }

    public float PresentationValue
    {
        get
        {
            FloatComposite composite = (FloatComposite)_connector.Composite;
            return _connector.GetPresentationValue(composite.Value);
        }
        set
        {
            // Sends the raw form to the slider listeners, then has the composite refresh its
            // current value, unless a change is already being relayed in either direction.
            float rawValue = _connector.GetRawValue(value);
            InvokeSliderValueChanged(rawValue);
            RefreshValue();
        }
    }

    public FloatConnector GetConnector()
    {
        return _connector;
    }

    public void UpdateCurrentPresentationRange(float presentationMin, float presentationMax)
    {
        float rawMin = _connector.GetRawValue(presentationMin);
        float rawMax = _connector.GetRawValue(presentationMax);
        UpdateCurrentRawRange(rawMin, rawMax);
    }


    /// <summary>
    /// Re-applies both ends after one of them has been changed in place, so that the transform is
    /// rescaled.
    /// </summary>
    public void UpdateCurrentRawRange()
    {
        UpdateCurrentRawRange(CurrentInterval.Begin, CurrentInterval.End);
    }
    
    private void UpdateCurrentRawRange(float rawMin, float rawMax)
    {
        // The transform is scaled here by presentation values, while UpdateZoomTransform scales it
        // by raw values, so whichever of the two ran last decides the scale.
        CurrentInterval.UpdateRange(rawMin, rawMax);
        
        if (_connector.Transform != null)
        {
            float presentationMin = _connector.GetPresentationValue(rawMin);
            float presentationMax = _connector.GetPresentationValue(rawMax);
            _connector.Transform.SetScale(presentationMin, presentationMax);
        }
    }

    /// <summary>
    /// Without a transform the position is linear within CurrentInterval, e.g. raw 3 in [2, 6]
    /// gives 0.25. With a transform, it is first rescaled to the raw current range and then maps
    /// the value.
    /// </summary>
    public float SliderPosition
    {
        get
        {
            if(_connector.Transform != null)
            {
                UpdateZoomTransform();
                return _connector.Transform.RawToRelative(CurrentRawValue);
            }
            else
            {
                return MathUtility.Normalize(CurrentRawValue, CurrentInterval);
            }
        }
        set
        {
            if(_connector.Transform != null)
            {
                UpdateZoomTransform();
                float rawValue = _connector.Transform.RelativeToRaw(value);
                InvokeSliderValueChanged(rawValue);
            }
            else
            {
                // The inverse of the getter: position 0.25 in [2, 6] gives raw 3. The value is
                // only sent to SliderRawValueChanged listeners and is not written from here.
                float rawValue = MathUtility.InterpolateLinear(value, CurrentInterval);
                InvokeSliderValueChanged(rawValue);
            }
        }
    }
    
    private void UpdateZoomTransform()
    {
        DebugUtility.Assert(_connector.Transform != null);
        // Only a ZoomTransform is rescaled; any other transform keeps the scale it already had.
        if (_connector.Transform is ZoomTransform)
        {
            _connector.Transform.SetScale(_connector.CurrentInterval.GetBegin(), _connector.CurrentInterval.GetEnd());
        }
    }
    
    private void RefreshValue()
    {
        // No refresh happens while a change is being relayed, so a value the slider sets is not
        // applied again in the middle of its notification.
        if (_suppressSliderValueChanged || _suppressVariableValueChanged)
            return;
        
        // The composite is refreshed using both the active edit index and the current frame index
        // from ProgressProvider.
        int editIndex = ProgressProvider.Instance.GetActiveIndex();
        int currentIndex = ProgressProvider.Instance.GetFrameIndex();
        
        _connector.Composite.RefreshCurrentValue(editIndex, currentIndex);
    }
    
    protected void InvokeSliderValueChanged(float rawValue)
    {
        if (_suppressSliderValueChanged)
            return;

        // While slider listeners update the variable, the ValueChanged callback that comes back to
        // this mediator is ignored.
        _suppressVariableValueChanged = true;
        DelegateUtility.SafeInvoke(SliderRawValueChanged, rawValue);
        _suppressVariableValueChanged = false;
    }
    
    protected void InvokeVariableValueChanged(float value)
    {
        if (_suppressVariableValueChanged)
            return;

        // While variable listeners move the slider, the slider changes this causes are ignored.
        _suppressSliderValueChanged = true;
        DelegateUtility.SafeInvoke(VariableValueChanged, value);
        _suppressSliderValueChanged = false;
    }
}
