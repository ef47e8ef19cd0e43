/*
 * Binds the looping controls to a transform settings view model. The loop length input and looping
 * mode dropdown get their mediators, and the dropdown starts on the linear transform. Three model
 * flags drive the visibility of the panel, the dropdown and the length input.
 */
using UnityEngine;

public class LoopingSettingsBinder : EditorBinder
{
	public dfPanel LoopingSettingsPanel;
	
	public DropdownListControl LoopingSelection;
	public TextInputControl LoopLengthInput;
	
	private TransformSettingsBinderModel _viewModel;
	
	public override void Initialize()
	{
		_viewModel = new TransformSettingsBinderModel();
		
		LoopLengthInput.Initialize(_viewModel.LoopLengthMediator);

		LoopingSelection.InitializeItems(_viewModel.LoopingModeMediator);
		LoopingSelection.SelectItem(ProgressTransformType.Linear.GetTransformName());

		_viewModel.LoopLengthVisible.Changed += SetLoopLengthVisible;
		// Each control is hidden right after subscribing and stays hidden until the model raises
		// its first change.
		SetLoopLengthVisible(false);

		_viewModel.LoopingSettingsVisible.Changed += SetLoopingSettingsVisible;
		SetLoopingSettingsVisible(false);

		_viewModel.TransformTypeVisible.Changed += SetTransformTypeVisible;
		SetTransformTypeVisible(false);
		
		base.Initialize();
	}
	
	private void SetTransformTypeVisible(bool isVisible)
	{
		LoopingSelection.SetVisible(isVisible);
	}
	
	private void SetLoopingSettingsVisible(bool isVisible)
	{
		LoopingSettingsPanel.IsVisible = isVisible;
	}
	
	private void SetLoopLengthVisible(bool isVisible)
	{
		LoopLengthInput.TextInput.IsVisible = isVisible;
	}
}
