/*
 * Shows a palette list entry as a texture, using the item's string as the key into
 * PaletteRepository.
 */
using UnityEngine;

public class PaletteListItemBinder : ListItemBinder {

	public dfTextureSprite TextureSprite;

	public override void Initialize(IScrollListItem item, IScrollListMediator mediator) {
		base.Initialize(item, mediator);
		var paletteItem = (PaletteScrollListItem) item;
		TextureSprite.Texture = PaletteRepository.Instance.GetAsset(paletteItem.Item);
	}
}
