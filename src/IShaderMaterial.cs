/// <summary>
/// Material whose shader properties are set by name: floats directly, and textures and palettes by
/// texture name.
/// </summary>
public interface IShaderMaterial {
	void SetFloat(string propertyName, float value);
	void SetTexture(string propertyName, string textureName);
	void SetPalette(string propertyName, string textureName);
}
