/// <summary>
/// Texture variable data form, storing its keys as a string sample array.
/// </summary>
public class TextureVariableDto : StringVariableDtoBase<TextureVariable> {

	public TextureVariableDto () {}

	public TextureVariableDto (TextureVariable variable) : base (variable) {}

}
