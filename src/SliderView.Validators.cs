/// <summary>
/// Input validators for a slider's range ends: a new lower bound must lie in the connector's
/// maximum interval and below its current value, and an upper bound must lie in that interval and
/// above it.
/// </summary>
public class PresentationIntervalMinValidator : FloatInputValidator
{
    public FloatConnector Connector { get; set; }
    
    public override bool Validate(float presentationValue)
    {
        var value = Connector.GetRawValue(presentationValue);
        return Connector.MaxInterval.Contains(value) && value < Connector.CurrentValue;
    }
}

public class PresentationIntervalMaxValidator : FloatInputValidator
{
    public FloatConnector Connector { get; set; }

    public override bool Validate(float presentationValue)
    {
        var value = Connector.GetRawValue(presentationValue);
        return Connector.MaxInterval.Contains(value) && value > Connector.CurrentValue;
    }
}
