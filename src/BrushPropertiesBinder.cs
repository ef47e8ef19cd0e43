/*
 * Wires the brush properties UI to its view model. The panels are handed over, the name input and
 * type dropdown get their mediators, and the outer panel follows the model's visibility flag.
 */
using UnityEngine;

public class BrushPropertiesBinder : EditorBinder
{
	public dfPanel BrushPropertiesPanel;

	public DropdownListControl BrushTypeDropdown;
	public BrushPropertiesPanel[] BrushProperties;
	public TextInputControl BrushNameInput;

	private BrushPropertiesBinderModel _viewModel;
	
	public override void Initialize()
	{				
		_viewModel = new BrushPropertiesBinderModel();
		
		_viewModel.AddPropertyPanels(BrushProperties);
		// Activating an inactive panel runs its Awake, which fetches the dfPanel that SetVisible
		// needs.
		foreach (var panel in BrushProperties) {
			panel.gameObject.SetActive(true);
			panel.SetVisible(false);
		}

		BrushNameInput.Initialize(_viewModel.BrushNameMediator);
		BrushTypeDropdown.InitializeItems(_viewModel.BrushTypeMediator);
		
		_viewModel.BrushPropertiesVisible.Changed += SetBrushPropertiesVisible;
	}

	private void SetBrushPropertiesVisible(bool isVisible)
	{
		this.BrushPropertiesPanel.IsVisible = isVisible;
	}

}
