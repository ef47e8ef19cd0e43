/*
 * Indexes the public AudioClip array by clip name in Awake and serves clips by name. It keeps the
 * same rules as the generic asset repository without deriving from it: a duplicate name keeps the
 * first clip and logs an error, and a missing name logs a warning and falls back to the clip first
 * in the array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioRepository : SingletonBehaviour<AudioRepository>, IAssetRepository
{
	public AudioClip[] Assets;
	private readonly Dictionary<string, AudioClip> _items = new Dictionary<string, AudioClip>();

	public override void Awake()
	{
		base.Awake();
		IndexAssets();
	}

	private void IndexAssets()
	{
		foreach (var asset in Assets)
		{
			if (_items.ContainsKey(asset.name))
			{
				DebugUtility.LogError("Asset with a name " + asset.name + " is already indexed.");
				continue;
			}
			_items[asset.name] = asset;
		}
	}

	public virtual AudioClip GetAsset(string assetName)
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
		if (Assets.Length > 0)
		{
			return Assets.First().name;
		}
		return null;
	}
}
