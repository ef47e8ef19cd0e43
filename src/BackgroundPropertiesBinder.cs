/*
 * Shows or hides two material property panels as two observable flags of a view model change.
 * Initialize subscribes to both flags, then hides both panels, so neither shows before a loaded
 * track sets them.
 */
using UnityEngine;

public class BackgroundPropertiesBinder : EditorBinder
{
	public dfPanel CurlyPropertiesPanel;
	public dfPanel GnarliePropertiesPanel;
	
	private BackgroundPropertiesBinderModel _viewModel;
	
	public override void Initialize()
	{
		_viewModel = new BackgroundPropertiesBinderModel();
		_viewModel.CurlyPropertiesVisible.Changed += UpdateCurlyPropertiesVisible;
		_viewModel.GnarliePropertiesVisible.Changed += UpdateGnarliePropertiesVisible;
		
		UpdateCurlyPropertiesVisible(false);
		UpdateGnarliePropertiesVisible(false);
	}
	
	private void UpdateCurlyPropertiesVisible(bool isVisible)
	{
		CurlyPropertiesPanel.IsVisible = isVisible;
	}
	
	private void UpdateGnarliePropertiesVisible(bool isVisible)
	{
		GnarliePropertiesPanel.IsVisible = isVisible;
	}
}
