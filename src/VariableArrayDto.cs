/// <summary>
/// Sample array whose values are whole variable data forms rather than primitives.
/// </summary>
public class VariableArrayDto : SampleArrayDto<VariableDto>{

	public VariableArrayDto () {
	}

}
