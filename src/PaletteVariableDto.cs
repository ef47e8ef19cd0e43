/// <summary>
/// Palette variable data form, storing its keys as a string sample array.
/// </summary>
public class PaletteVariableDto : StringVariableDtoBase<PaletteVariable> {

	public PaletteVariableDto () {}

	public PaletteVariableDto (PaletteVariable variable) : base (variable) {}

}
