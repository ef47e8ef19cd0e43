/*
 * Name-indexed repository of palette textures from its public array, plus two palette name
 * constants.
 */
using UnityEngine;

public class PaletteRepository : AssetRepository<PaletteRepository, Texture>
{
	public const string DefaultPaletteName = "Golden Scale";
	public const string DefautlSecondaryPaletteName = "Gold and Violet";

	public Texture[] Assets;

	protected override Texture[] GetAssets()
	{
		return Assets;
	}
}
