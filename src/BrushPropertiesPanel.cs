/*
 * Marks a dfPanel as the property editor for one brush type and shows or hides it on request;
 * Awake must run before SetVisible.
 */
using UnityEngine;

[RequireComponent(typeof(dfPanel))]
public class BrushPropertiesPanel : MonoBehaviour, IBrushPropertyPanel
{
	public BrushType TargetType;
	
	private dfPanel _panel;

	public void Awake() {
		_panel = GetComponent<dfPanel>();
	}

	public BrushType GetTargetBrushType()
	{
		return TargetType;
	}

	public void SetVisible(bool isVisible)
	{
		_panel.IsVisible = isVisible;
	}
}
