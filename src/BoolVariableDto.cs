/// <summary>
/// Bool variable data form whose keys are stored in a BoolArrayDto.
/// </summary>
public class BoolVariableDto : VariableDtoBase<bool, BoolVariable, BoolArrayDto> {

	public BoolVariableDto () {
	}

	public BoolVariableDto (BoolVariable variable) : base (variable) {
	}

}
