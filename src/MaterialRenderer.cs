/*
 * Forwards connector value changes to a Unity material. Each Subscribe method attaches a closure
 * that captures the connector's property name and pushes every new value through a ShaderMaterial
 * wrapper. That wrapper resolves texture and palette names to textures.
 */
using UnityEngine;

public class MaterialRenderer : IMaterialRenderer {
	private readonly IShaderMaterial _targetMaterial;

	public MaterialRenderer(Material targetMaterial) {
		_targetMaterial = new ShaderMaterial(targetMaterial);
	}

	public void SubscribeFloat(FloatConnector connector) {
		// Handlers are added and never removed, so subscribing the same connector twice sets its
		// property twice per change.
		connector.ValueChanged += SubscribeFloat(connector.PropertyName);
	}

	public void SubscribeTexture(TextureConnector connector) {
		connector.ValueChanged += SubscribeTexture(connector.PropertyName);
	}

	public void SubscribePalette(PaletteConnector connector) {
		connector.ValueChanged += SubscribePalette(connector.PropertyName);
	}

	/// <summary>
	/// Capturing propertyName lets one renderer serve many connectors without storing their names.
	/// </summary>
	private Notification<float> SubscribeFloat(string propertyName) {
		return value => SetMaterialFloat(propertyName, value);
	}

	private void SetMaterialFloat(string propertyName, float value) {
		_targetMaterial.SetFloat(propertyName, value);
	}

	private Notification<string> SubscribeTexture(string propertyName) {
		return textureName => _targetMaterial.SetTexture(propertyName, textureName);
	}

	private Notification<string> SubscribePalette(string propertyName) {
		return textureName => _targetMaterial.SetPalette(propertyName, textureName);
	}
}
