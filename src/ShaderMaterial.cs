/*
 * Thin wrapper around one Unity material that sets float, texture, palette and color properties.
 * Texture and palette names are resolved through their repositories before being assigned.
 */
using UnityEngine;
using Color = UnityEngine.Color;

public class ShaderMaterial : IShaderMaterial {
	private readonly Material _material;

	public ShaderMaterial(Material material) {
		_material = material;
	}

	public void SetFloat(string propertyName, float value) {
		_material.SetFloat(propertyName, value);
	}

	public void SetPalette(string propertyName, string textureName) {
		// Palettes and textures come from separate repositories, but both paths end in the same
		// private SetTexture.
		var paletteTexture = PaletteRepository.Instance.GetAsset(textureName);
		DebugUtility.Assert(paletteTexture != null);
		SetTexture(propertyName, paletteTexture);
	}

	public void SetTexture(string propertyName, string textureName) {
		var texture = TextureRepository.Instance.GetAsset(textureName);
		DebugUtility.Assert(texture != null);
		SetTexture(propertyName, texture);
	}

	private void SetTexture(string propertyName, Texture texture) {
		_material.SetTexture(propertyName, texture);
	}

	public void SetColor(string propertyName, RgbaColor color) {
		// Only red, green and blue are passed; Unity's three-argument Color constructor sets alpha
		// to 1.
		_material.SetColor(propertyName, new Color(color.Red, color.Green, color.Blue));
	}
}
