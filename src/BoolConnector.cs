/// <summary>
/// Ties a named bool value to a composite, building a BoolComposite that starts at the given
/// default value.
/// </summary>
public class BoolConnector : Connector<bool>
{
    public BoolConnector(string name, bool defaultValue) :
        base(name, defaultValue)
    {
    }
    
    protected override ITypedComposite<bool> CreateVariable(bool defaultValue)
    {
        return new BoolComposite(defaultValue);
    }
}
