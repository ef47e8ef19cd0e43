/*
 * Name-indexed repository of feedback materials from its public array.
 */
using UnityEngine;

public class FeedbackMaterialRepository : AssetRepository<FeedbackMaterialRepository, Material>
{
	public Material[] Assets;

	protected override Material[] GetAssets()
	{
		return Assets;
	}
}
