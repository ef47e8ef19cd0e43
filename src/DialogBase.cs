/*
 * Base for singleton dialogs. Initialize activates the overlay's object but leaves it hidden, and
 * subclasses show or hide the dialog through SetVisible.
 */
using UnityEngine;

public class DialogBase<DialogType> : SingletonBehaviour<DialogType> 
	where DialogType : IndexedSingletonBehaviour<DialogType, DialogType>
{
	public dfLabel HeaderLabel;
	public dfLabel MessageLabel;
	
	public dfPanel OverlayPanel;

	public virtual void Initialize()
	{
		OverlayPanel.gameObject.SetActive(true);
		SetVisible(false);
	}
	
	protected void SetVisible(bool isVisible)
	{ 
		OverlayPanel.IsVisible = isVisible;
	}
}
