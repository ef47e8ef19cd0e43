/// <summary>
/// The dropdown string editor specialised for TextureVariable, TextureConnector and
/// TextureRecorder.
/// </summary>
public class TextureEditorBinder : StringEditorBinderBase<TextureVariable, TextureConnector, TextureRecorder> {
}
