/// <summary>
/// Plain string variable data form built on the shared string base.
/// </summary>
public class StringVariableDto : StringVariableDtoBase<StringVariable>{

	public StringVariableDto () {}

	public StringVariableDto (StringVariable variable) : base (variable) {}

}
