/// <summary>
/// String composite data form, pairing StringComposite with StringVariableDto.
/// </summary>
public class StringCompositeDto : CompositeDtoBase<StringComposite, StringVariableDto> {

	public StringCompositeDto () {
	}

	public StringCompositeDto (StringComposite composite) : base (composite) {
	}

}
