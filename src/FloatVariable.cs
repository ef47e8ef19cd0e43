/// <summary>
/// A sampled float variable whose samples come from a FloatSamplerChannel. When a FloatConnector is
/// attached, each value change is checked against the connector's MaxInterval. Assigning a
/// connector passes its transform to the sampler channel only when the connector is exponential, so
/// interpolation runs through that ZoomTransform; otherwise it clears the channel's transform. It
/// serializes into a FloatVariableDto.
/// </summary>
public class FloatVariable : SampledVariable<float, FloatVariable>
{
    public FloatVariable()
    {
    }
    
    public FloatVariable(float initialValue) :
        base(initialValue)
    {
    }

    /// <summary>
    /// Both CreateConstant forms just construct a variable; the one without a parameter leaves the
    /// initial value to the base constructor.
    /// </summary>
    public static FloatVariable CreateConstant(float value)
    {
        return new FloatVariable(value);
    }

    public static FloatVariable CreateConstant()
    {
        return new FloatVariable();
    }
    
    protected override SamplerChannel<float> CreateSamplerChannel()
    {
        return new FloatSamplerChannel();
    }
    
    protected override void InvokeValueChanged(float value)
    {
        if (Connector != null)
        {
            // Any connector attached to a FloatVariable must be a FloatConnector, or this cast
            // throws.
            FloatConnector connector = (FloatConnector)Connector;
            DebugUtility.Assert(connector.MaxInterval.Contains(value), "Value " + value + " for " + Connector.GetName() + " is outside the allowed range [" + connector.MaxInterval.Begin + ", " + connector.MaxInterval.End + "].");
        }
        
        base.InvokeValueChanged(value);
    }
    
    public override IConnector Connector
    {
        get
        {
            return base.Connector;
        }
        set
        {
            base.Connector = value;
            
            if(FloatConnector != null && FloatConnector.Exponential)
            {
                // The sampler picks up an exponential connector's ZoomTransform when the connector
                // is assigned. A non-exponential connector or none removes an earlier transform.
                ((FloatSamplerChannel)Values).SetTransform(FloatConnector.Transform);
            }
            else
                ((FloatSamplerChannel)Values).SetTransform(null);
        }
    }
    
    /// <summary>
    /// The same cast; with no connector it gives null rather than throwing.
    /// </summary>
    private FloatConnector FloatConnector { get { return (FloatConnector)Connector; } }
    
    public override VariableDto Serialize()
    {
        return new FloatVariableDto(this);
    }
}
