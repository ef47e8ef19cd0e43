/*
 * Name-indexed repository of textures from its public array, naming a noise texture as default.
 */
using UnityEngine;

public class TextureRepository : AssetRepository<TextureRepository, Texture>
{
	public const string NoiseTextureName = "White Noise";
	public const string DefaultTextureName = NoiseTextureName;

	public Texture[] Assets;

	protected override Texture[] GetAssets()
	{
		return Assets;
	}
}
