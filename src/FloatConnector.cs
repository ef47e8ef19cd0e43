/// <summary>
/// Describes a named float input with an allowed raw range (MaxInterval), a current editable range
/// (CurrentInterval), an optional transform between raw and presentation values, and an optional
/// property name. The shorter constructors default to a value of 0 in [0, 1] and delegate down to
/// the one taking both intervals and a transform; when no current range is given, a duplicate of
/// the allowed range is used. Every value change is checked against MaxInterval before the base
/// class raises it, and GetMediator gives slider UIs a FloatSliderMediator bound to this connector.
/// </summary>
public class FloatConnector : Connector<float>
{
    /// <summary>
    /// Value 0 within [0, 1], with no transform and no property name.
    /// </summary>
    public FloatConnector(string name) :
        this(name, defaultValue: 0, minValue: 0, maxValue: 1)
    {
    }
    
    /// <summary>
    /// Builds the default [0, 1] connector first, then adds the given variable to its composite
    /// under 0.
    /// </summary>
    public FloatConnector(string name, Variable<float> variable)
        : this(name, defaultValue: 0, minValue: 0, maxValue: 1)
    {
        Composite.AddVariable(0, variable);
    }

    public FloatConnector(string name, float defaultValue, float minValue, float maxValue) :
        this(name, defaultValue, minValue, maxValue, null)
    {
    }

    public FloatConnector(string name, float defaultValue, float minValue, float maxValue, string propertyName) :
        this(name, defaultValue, minValue, maxValue, null, propertyName)
    {
    }

    public FloatConnector(string name, float defaultValue, float minValue, float maxValue, VariableTransform transform, string propertyName) :
        this(name, defaultValue, new FloatInterval(minValue, maxValue), transform, propertyName)
    {
    }

    /// <summary>
    /// This body runs after the delegated constructor has stored a null transform, so in
    /// exponential mode the ZoomTransform over the default interval replaces it; otherwise
    /// Exponential stays false and there is no transform.
    /// </summary>
    public FloatConnector(string name, float defaultValue, FloatInterval maxInterval, FloatInterval defaultInterval, bool exponential, string propertyName) :
        this(name, defaultValue, maxInterval, defaultInterval, null, propertyName)
    {
        if (exponential)
        {
            Exponential = true;
            Transform = new ZoomTransform(defaultInterval.Begin, defaultInterval.End);
        }
    }
    
    /// <summary>
    /// Passes maxInterval.Duplicate() as the current interval rather than maxInterval itself; the
    /// slider mediator later changes CurrentInterval's ends in place.
    /// </summary>
    public FloatConnector(string name, float defaultValue, FloatInterval maxInterval, VariableTransform transform, string propertyName)
        : this(name, defaultValue, maxInterval, maxInterval.Duplicate(), transform, propertyName)
    {
    }

    public FloatConnector(string name, float defaultValue, FloatInterval maxInterval, FloatInterval defaultInterval, VariableTransform transform, string propertyName) :
        base(name, defaultValue)
    {
        // The default value must lie inside the allowed range; this is a check, and the value is
        // never clamped.
        DebugUtility.Assert(maxInterval.Contains(defaultValue));
        MaxInterval = maxInterval;
        CurrentInterval = defaultInterval;
        Transform = transform;
        PropertyName = propertyName;
    }
    
    /// <summary>
    /// The non-exponential form with separate intervals and neither a transform nor a property
    /// name.
    /// </summary>
    public FloatConnector(string name, float defaultValue, FloatInterval maxInterval, FloatInterval defaultInterval) :
        this(name, defaultValue, maxInterval, defaultInterval, false, null)
    {
    }

    public FloatInterval MaxInterval { get; private set; }
    public FloatInterval CurrentInterval { get; private set; }
    public bool Exponential { get; private set; }
    public string PropertyName { get; private set; }
    public VariableTransform Transform { get; private set; }

    /// <summary>
    /// Without a transform, raw and presentation values are the same, e.g. raw 0.5 is shown as 0.5.
    /// </summary>
    public float GetPresentationValue(float rawValue)
    {
        return Transform != null ? Transform.RawToPresentation(rawValue) : rawValue;
    }
    
    /// <summary>
    /// The inverse of GetPresentationValue, so the mediator can map user input back into raw space.
    /// </summary>
    public float GetRawValue(float presentationValue)
    {
        return Transform != null ? Transform.PresentationToRaw(presentationValue) : presentationValue;
    }
    
    protected override ITypedComposite<float> CreateVariable(float defaultValue)
    {
        return new FloatComposite(defaultValue);
    }
    
    /// <summary>
    /// The message names the value, the allowed range and the connector, and listeners are notified
    /// only after the check.
    /// </summary>
    protected override void InvokeValueChanged(float value)
    {
        DebugUtility.Assert(MaxInterval.Contains(value), "Value is " + GuiUtility.FormatFloat(value) +
            " but range is [" + GuiUtility.FormatFloat(MaxInterval.GetBegin()) + ", " + GuiUtility.FormatFloat(MaxInterval.GetEnd()) + "] for " + GetName());
        
        base.InvokeValueChanged(value);
    }
    
    #region IConnector implementation
    
    /// <summary>
    /// The renderer gets this connector through its float-specific subscription.
    /// </summary>
    public override void SubscribeMaterial(IMaterialRenderer materialRenderer)
    {
        materialRenderer.SubscribeFloat(this);
    }
    
    #endregion
    
    /// <summary>
    /// Each call builds a new mediator, and each one stays subscribed to ValueChanged until its
    /// Release is called.
    /// </summary>
    public ISliderMediator GetMediator()
    {
        return new FloatSliderMediator(this);
    }
}
