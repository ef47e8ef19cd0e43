/*
 * Name-indexed repository of coloring materials from its public array.
 */
using UnityEngine;

public class ColoringMaterialRepository : AssetRepository<ColoringMaterialRepository, Material>
{
	public Material[] Assets;

	protected override Material[] GetAssets()
	{
		return Assets;
	}
}
