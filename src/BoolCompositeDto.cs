/// <summary>
/// Bool composite data form, pairing BoolComposite with BoolVariableDto through the shared
/// composite base.
/// </summary>
public class BoolCompositeDto : CompositeDtoBase<BoolComposite, BoolVariableDto> {

	public BoolCompositeDto () {
	}

	public BoolCompositeDto (BoolComposite composite) : base (composite) {
	}

}
