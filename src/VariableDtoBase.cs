/// <summary>
/// Generic variable data form that keeps sampled values in a sample array of type ArrayType. The
/// variable constructor serializes the values into a new Keys array and records the transform.
/// ToVariable builds a new variable, applies the transform, then loads the values from Keys.
/// </summary>
public abstract class VariableDtoBase<DataType,VariableType,ArrayType> : VariableDto
            where DataType : System.IEquatable<DataType>
            where VariableType :  SampledVariable<DataType,VariableType>, new()
            where ArrayType : SampleArrayDto<DataType>, new() {
    public ArrayType Keys;

	protected VariableDtoBase () {}

    protected VariableDtoBase (VariableType variable) {
		Keys = new ArrayType();
		variable.Values.Serialize(Keys);
		SerializeTransform(variable);
    }

    public override IVariable ToVariable () {
        var result = new VariableType();
        DeserializeTransform(result);
        result.Values.Deserialize(Keys);
        return result;
    }

}
