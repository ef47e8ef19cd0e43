/// <summary>
/// Composite of texture variables holding string values, serialized through a texture-specific
/// composite DTO.
/// </summary>
public class TextureComposite : CompositeBase<TextureVariable, string, TextureComposite> {
	public TextureComposite(string constantValue) : base(constantValue) { }

    public TextureComposite() { }

    public override CompositeDto Serialize() {
        return new TextureCompositeDto(this);
    }
}
