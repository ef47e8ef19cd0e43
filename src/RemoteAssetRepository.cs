/*
 * Generic singleton base that keeps loaded assets in an observable list, which a pluggable
 * serializer fills. Lookups scan the list linearly, comparing asset ids. AssetSerializer must be
 * set before LoadAssets is called.
 */
using System.Linq;

public class RemoteAssetRepository<SingletonType, AssetType, SerializerType>
    : SingletonDependency<SingletonType>
    where SingletonType : IndexedSingletonDependency<SingletonType, SingletonType>
    where AssetType : class, IAsset
    where SerializerType : IAssetSerializer<AssetType>
{
    public readonly ObservableList<AssetType> LoadedAssets = new OrderableList<AssetType>();
    
    protected RemoteAssetRepository()
    {
    }

    public SerializerType AssetSerializer { get; set; }

    public bool AssetExists(string id)
    {
        return LoadedAssets.Any((asset) => asset.GetAssetId() == id);
    }

    public AssetType GetAssetById(string id)
    {
        // Returns the first asset with a matching id, or null when none matches.
        return LoadedAssets.FirstOrDefault((asset) => asset.GetAssetId() == id);
    }

    public void AddAsset(AssetType asset)
    {
        // Adding the same asset twice trips this assert.
        DebugUtility.Assert(!LoadedAssets.Contains(asset));

        LoadedAssets.Add(asset);
    }

    public void LoadAssets()
    {
        // Each loaded batch is appended to LoadedAssets as it arrives; a failed load is only
        // logged at debug level.
        AssetSerializer.LoadAssets(
            LoadedAssets.AddRange, 
            delegate
            {
                DebugUtility.LogDebug("Failed to load asset list");
            });
    }
}
