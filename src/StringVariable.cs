using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A sampled string variable that can list its distinct sample values and serializes into a
/// StringVariableDto.
/// </summary>
public class StringVariable : StringVariableBase<StringVariable>
{
    public StringVariable()
    {
    }

    public StringVariable(string initialValue) :
        base(initialValue)
    {
    }

    public IEnumerable<string> GetUniqueValues()
    {
        // Duplicate values are removed, and the result is evaluated lazily each time it is
        // enumerated.
        return Values.GetValues().Distinct();
    }

    public override VariableDto Serialize()
    {
        return new StringVariableDto(this);
    }
}
