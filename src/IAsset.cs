/// <summary>
/// Something that exposes an asset identifier string through GetAssetId.
/// </summary>
public interface IAsset {
	string GetAssetId();
}
