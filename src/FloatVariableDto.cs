/// <summary>
/// Float variable data form whose keys are stored in a FloatArrayDto.
/// </summary>
public class FloatVariableDto : VariableDtoBase<float,FloatVariable,FloatArrayDto> {

	public FloatVariableDto () {
	}

	public FloatVariableDto (FloatVariable variable) : base (variable) {
	}

}
