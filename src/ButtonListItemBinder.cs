/*
 * Colors the first button under the list item's control, using the same color for its normal and
 * focused backgrounds.
 */
using UnityEngine;

public class ButtonListItemBinder : ListItemBinder
{
	protected override void SetColor(Color32 color)
	{
		var button = Control.GetComponentInChildren<dfButton>();
		button.NormalBackgroundColor = color;
		button.FocusBackgroundColor = color;
	}
}
