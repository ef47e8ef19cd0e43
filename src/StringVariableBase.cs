/// <summary>
/// A shared base for sampled variables with string values; it only passes the initial value on to
/// SampledVariable.
/// </summary>
public abstract class StringVariableBase<VariableType> : SampledVariable<string, VariableType> where VariableType : SampledVariable<string, VariableType>, new()
{
    protected StringVariableBase()
    {
    }

    protected StringVariableBase(string initialValue) :
        base(initialValue)
    {
    }
}
