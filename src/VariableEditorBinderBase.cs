/*
 * Base of the variable editors, each driven through a show, edit and hide cycle. Initialize
 * collects the subclass's sliders, registers with VariableEditorManager and disables input. Show
 * makes the panel visible, runs BeginShowVariable and refreshes the edit target whenever its
 * active variables change. EditSampled or EditConstant then starts recording through BeginEdit and
 * raises EditingStarted. Hide ends any edit and clears the active flag. The edit target, playback
 * and selection come from global singletons, so every editor sees the same target.
 */
using System;
using UnityEngine;

public abstract class VariableEditorBinderBase : BinderBase, IVariableEditor {

	public dfPanel EditorPanel;

	public event Notification EditingStarted;

	private ISliderControl[] _sliders;

	private static VariableEditorManager EditorManager {
		get { return VariableEditorManager.Instance; }
	}

	protected static SelectionManager SelectionManager {
		get { return SelectionManager.Instance; }
	}

	protected static InputEditTarget EditTarget {
		get {
			return EditTargetManager.Instance.EditTarget.Value;
		}
	}

	protected static float PlaybackBegin {
		get { return ProgressProvider.Instance.PlaybackInterval.GetBegin(); }
	}

	protected bool IsActive { get; private set; }

	public bool IsEditing { get { return IsEditingConstant || IsEditingSampled; } }
	public bool IsEditingConstant { get; private set; }
	public bool IsEditingSampled { get; private set; }

	public override void Initialize() {
		// Read once here, and SetInputEnabled walks this array, so RequireSliders must return
		// sliders already assigned on the component.
		_sliders = RequireSliders();
		EditorManager.RegisterEditor(this);
		SetInputEnabled(false);
	}

	protected virtual ISliderControl[] RequireSliders() {
		return new ISliderControl[] {};
	}

	protected virtual void SetInputEnabled(bool inputEnabled) {
		foreach (var sliderControl in _sliders) {
			sliderControl.SetInputEnabled(inputEnabled);
		}
	}

	public void SetVisible(bool isVisible) {
		EditorPanel.IsVisible = isVisible;
	}

	public virtual void Show() {
		DebugUtility.Assert(!IsActive);
		DebugUtility.Assert(!IsEditing);
		SetVisible(true);
		IsActive = true;
		BeginShowVariable();

		EditTargetManager.Instance.ActiveVariablesChanged += ActiveVariablesChanged;
	}

	private void ActiveVariablesChanged() {
		RefreshEditVariable();
	}

	public virtual void Hide() {
		EditTargetManager.Instance.ActiveVariablesChanged -= ActiveVariablesChanged;
		SetVisible(false);
		// The listener is removed and the panel hidden even for an editor that was never shown, so
		// Hide on an inactive editor only hides it.
		if (!IsActive) {
			return;
		}
		if (IsEditing) {
			EndEdit();
		}
		IsActive = false;
	}

	public void EditSampled() {
		DebugUtility.Assert(IsActive, "Editing sampled on hidden editor");
		BeginEdit(false);
		DelegateUtility.SafeInvoke(EditingStarted);
	}

	public void EditConstant() {
		DebugUtility.Assert(IsActive, "Editing constant on hidden editor");
		BeginEdit(true);
		DelegateUtility.SafeInvoke(EditingStarted);
	}

	public virtual void BeginEdit(bool constantMode) {
		GetRecorder().ConstantMode = constantMode;

		SetInputEnabled(true);

		IsEditingSampled = !constantMode;
		IsEditingConstant = constantMode;
		if (!constantMode) {
			// Only edit in sampled mode causes the speed editing
			ProgressProvider.Instance.PlaybackInterval.Update(GetRecordingInterval());
			ProgressProvider.Instance.RestartPlayback();
		}
	}

	public virtual void EndEdit() {
		GetRecorder().StopRecording();
		SetInputEnabled(false);

		IsEditingConstant = false;
		IsEditingSampled = false;
	}

	protected void RefreshEditVariable() {
		EditTarget.RefreshCurrentValues();
	}
	
	protected static float CurrentBeats { get { return ProgressProvider.Instance.ProgressBeats; } }
	
	protected abstract IVariableRecorderBase GetRecorder();
	public abstract System.Type GetIndexingType();
	
	protected abstract void BeginShowVariable();
	protected abstract IFloatInterval GetRecordingInterval();
}
