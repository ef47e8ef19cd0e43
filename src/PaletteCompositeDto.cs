/// <summary>
/// Palette composite data form, pairing PaletteComposite with PaletteVariableDto.
/// </summary>
public class PaletteCompositeDto : CompositeDtoBase<PaletteComposite, PaletteVariableDto> {

	public PaletteCompositeDto () {
	}

	public PaletteCompositeDto (PaletteComposite composite) : base (composite) {
	}

}
