/*
 * Copies the view model's two flags onto the Ducky and Nova panels. At most one panel shows, since
 * the flags test for different material names.
 */
using UnityEngine;

public class ColoringPropertiesBinder : EditorBinder
{
	public dfPanel DuckyPropertiesPanel;
	public dfPanel NovaPropertiesPanel;
	
	private ColoringPropertiesBinderModel _viewModel;
	
	public override void Initialize()
	{		
		_viewModel = new ColoringPropertiesBinderModel();
		_viewModel.DuckyVisible.Changed += UpdateDuckyVisible;
		_viewModel.NovaVisible.Changed += UpdateNovaVisible;
		
		// Both panels start hidden until a track's material sets them.
		UpdateDuckyVisible(false);
		UpdateNovaVisible(false);
	}
	
	private void UpdateNovaVisible(bool isVisible)
	{
		NovaPropertiesPanel.IsVisible = isVisible;
	}
	
	private void UpdateDuckyVisible(bool isVisible)
	{
		DuckyPropertiesPanel.IsVisible = isVisible;
	}
}
