/// <summary>
/// Composite of palette variables holding string values, serialized through a palette-specific
/// composite DTO.
/// </summary>
public class PaletteComposite : CompositeBase<PaletteVariable, string, PaletteComposite> {
	public PaletteComposite(string constantValue) : base(constantValue) { }

    public PaletteComposite() { }

    public override CompositeDto Serialize() {
        return new PaletteCompositeDto(this);
    }
}
