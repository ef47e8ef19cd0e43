/*
 * Builds a name-to-asset lookup once in Awake from the array a subclass returns through GetAssets,
 * so that array must be filled before Awake runs. A lookup by a missing name logs a warning and
 * falls back to the asset first in that array. Asset names are the only keys, so callers work
 * entirely with names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AssetRepository<RepositoryType, AssetType> : SingletonBehaviour<RepositoryType>, IAssetRepository
	where AssetType : UnityEngine.Object 
	where RepositoryType : SingletonBehaviour<RepositoryType>
{
	private AssetType[] _assets;

	protected abstract AssetType[] GetAssets();

	private readonly Dictionary<string, AssetType> _items = new Dictionary<string, AssetType>();

	public override void Awake()
	{
		base.Awake();
		_assets = GetAssets();
		IndexAssets();
	}

	private void IndexAssets()
	{
		foreach (var asset in _assets)
		{
			// On a duplicate name the asset indexed first is kept and each later one is only
			// logged, e.g. two assets named Gold leave the earlier one in the lookup.
			if (_items.ContainsKey(asset.name))
			{
				DebugUtility.LogError("Asset with a name " + asset.name + " is already indexed.");
				continue;
			}
			_items[asset.name] = asset;
		}
	}

	public virtual AssetType GetAsset(string assetName)
	{
		if (ContainsAsset(assetName))
		{
			return _items[assetName];
		}
		var defaultAssetName = GetDefaultAssetName();
		DebugUtility.LogWarning("Asset " + assetName + " does not exist. Using " + defaultAssetName + " instead.");
		return _items[defaultAssetName];
	}

	public IEnumerable<string> GetAssetNames()
	{
		return _items.Keys;
	}

	public bool ContainsAsset(string assetName)
	{
		return _items.ContainsKey(assetName);
	}

	public string GetDefaultAssetName()
	{
		if (_assets.Length > 0)
		{
			return _assets.First().name;
		}
		return null;
	}
}
