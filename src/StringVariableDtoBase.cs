/// <summary>
/// Shared base for string-valued variable data forms, fixing the sample array type to
/// StringArrayDto.
/// </summary>
public class StringVariableDtoBase<VariableType> : VariableDtoBase<string, VariableType, StringArrayDto>
            where VariableType : SampledVariable<string,VariableType>, new() {

	protected StringVariableDtoBase () {}

	protected StringVariableDtoBase (VariableType variable) : base (variable) {}

}
