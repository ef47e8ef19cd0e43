/*
 * Panel view that binds the constant and sampled toggle buttons to the recording state and wires a
 * cancel button to end editing. The cancel button is shown only while sampled editing is on, and
 * it starts hidden. The C and S shortcuts toggle the two modes and are enabled only while the
 * parent panel is shown.
 */
using UnityEngine;

public class RecordingSettingsView : SubPanelView
{
	public ToggleButtonComponent ConstantButton;
	public ToggleButtonComponent SampledButton;
	public UIButton CancelButton;

	public override void Initialize()
	{
		base.Initialize();
		ConstantButton.SetSourceObservable(RecordingState.IsEditingConstant);
		SampledButton.SetSourceObservable(RecordingState.IsEditingSampled);
		SubscribeButton(CancelButton, RecordingState.EnsureEndEditing);
		RecordingState.IsEditingSampled.Changed += CancelVisibleChanged;
		CancelVisibleChanged(false);
		AddKeyTrigger(KeyCode.C, RecordingState.ToggleConstant);
		AddKeyTrigger(KeyCode.S, RecordingState.ToggleSampled);
		SetKeyTriggerEnabled(KeyCode.C, false);
		SetKeyTriggerEnabled(KeyCode.S, false);
	}

	private static RecordingStateManager RecordingState { get { return RecordingStateManager.Instance; } }
    
	private void CancelVisibleChanged(bool isVisible)
	{
		this.CancelButton.gameObject.SetActive(isVisible);
	}

    public override void ParentPanelShown()
    {
        base.ParentPanelShown();

		SetKeyTriggerEnabled(KeyCode.C, true);
		SetKeyTriggerEnabled(KeyCode.S, true);
    }

    public override void ParentPanelHidden()
    {
		SetKeyTriggerEnabled(KeyCode.C, false);
		SetKeyTriggerEnabled(KeyCode.S, false);
    }
}
