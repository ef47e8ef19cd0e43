/// <summary>
/// Takes float, texture and palette connectors to subscribe; ConnectorBase.SubscribeMaterial
/// receives one.
/// </summary>
public interface IMaterialRenderer {
	void SubscribeFloat(FloatConnector connector);
	void SubscribeTexture(TextureConnector connector);
	void SubscribePalette(PaletteConnector connector);
}
