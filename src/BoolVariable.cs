/// <summary>
/// A sampled bool variable that inherits all its behaviour from SampledVariable and serializes into
/// a BoolVariableDto.
/// </summary>
public class BoolVariable : SampledVariable<bool, BoolVariable>
{
    public BoolVariable()
    {
    }

    public BoolVariable(bool initialValue) :
        base(initialValue)
    {
    }

    public override VariableDto Serialize()
    {
        return new BoolVariableDto(this);
    }
}
