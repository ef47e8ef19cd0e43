/// <summary>
/// Texture composite data form, pairing TextureComposite with TextureVariableDto.
/// </summary>
public class TextureCompositeDto : CompositeDtoBase<TextureComposite, TextureVariableDto> {

	public TextureCompositeDto () {
	}

	public TextureCompositeDto (TextureComposite composite) : base (composite) {
	}

}
