/*
 * Connects the recording panel's buttons and keys to the shared animating and editing flags and to
 * a view model that handles variable and key actions. Initialize sets up the view model and
 * handlers. It also brings the overlay and delete button to their current state, since the
 * recording state may already exist. Key shortcuts are registered disabled; they are active only
 * between Shown and Hidden.
 */
using UnityEngine;

/// <summary>
/// Binds model and view for controlling recording settings in the editor.
/// </summary>
public class RecordingSettingsBinder : EditorBinder
{
	public ToggleTextIconButtonControl AnimateButton;
	public ToggleTextIconButtonControl EditButton;

	public dfButton SelectNextKeyButton;
	public dfButton SelectPreviousKeyButton;
	public dfButton DeleteKeyButton;

	public dfButton AddVariableButton;
	public dfButton ClearVariableButton;
	public dfButton DeleteVariableButton;
	public dfButton SplitVariableButton;

	public dfControl RecordingOverlay;
	public dfButton StopAnimatingButton;

	public dfControl LoopingSettings;

	private RecordingSettingsBinderModel _viewModel;

	/// <summary>
	/// Setup model data and event handlers to observe and change view.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		// The view model must exist before the handlers below, which forward to it.
		_viewModel = new RecordingSettingsBinderModel();

		// Looping settings are hidden on start, and this class does not show them again.
		UpdateLoopingSettingsVisible(false);

		// Setup observers and event handlers after everything has been configured. Additionally, update everything to the initial 
		// configuration to in case the TrackPlayer was loaded before initializing this class.
		_viewModel.DeleteButtonVisible.Changed += UpdateDeleteButtonVisible;
		// The delete button stays hidden until the view model reports it should be visible.
		UpdateDeleteButtonVisible(false);

		IsEditing.Changed += UpdateRecordingOverlayVisible;
		// The overlay is synced right away, so an edit already in progress shows it.
		UpdateRecordingOverlayVisible(IsEditing.Value);

		// setup event handlers
		AddVariableButton.Click += AddVariableClicked;
		ClearVariableButton.Click += ClearVariableClicked;
		DeleteVariableButton.Click += DeleteVariableClicked;
		SplitVariableButton.Click += SplitVariableClicked;
		StopAnimatingButton.Click += StopAnimatingClicked;

		// These handlers are lambdas, so they cannot be unsubscribed later.
		SelectPreviousKeyButton.Click += (a, b) => { _viewModel.SelectPreviousKey(); };
		SelectNextKeyButton.Click += (a, b) => { _viewModel.SelectNextKey(); };
		DeleteKeyButton.Click += (a, b) => { _viewModel.DeleteCurrentKeyClicked(); };

		// Both toggles read and write the shared state observables, so changes from keys or
		// elsewhere also show on the buttons.
		AnimateButton.SetSourceObservable(IsAnimating);
		EditButton.SetSourceObservable(IsEditing);

		// Setup key bindings
		AddDisabledKeyTrigger(KeyCode.A, IsAnimating.Toggle);
		AddDisabledKeyTrigger(KeyCode.E, IsEditing.Toggle);
		AddDisabledKeyTrigger(KeyCode.LeftArrow, _viewModel.SelectPreviousKey);
		AddDisabledKeyTrigger(KeyCode.RightArrow, _viewModel.SelectNextKey);

	}

	/// <summary>
	/// Both properties read the singleton on every access rather than caching it.
	/// </summary>
	private static BoolObservable IsAnimating { get { return RecordingStateManager.Instance.IsAnimating; } }
	private static BoolObservable IsEditing { get { return RecordingStateManager.Instance.IsEditingSampled; } }

	private void SplitVariableClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		_viewModel.SplitVariableClicked();
	}

	private void UpdateRecordingOverlayVisible(bool isEditing)
	{
		RecordingOverlay.IsVisible = isEditing;
	}

	private void UpdateDeleteButtonVisible(bool isVisible)
	{
		DeleteVariableButton.IsVisible = isVisible;
	}

	private void AddVariableClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		_viewModel.AddVariableClicked();
	}

	private void ClearVariableClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		_viewModel.ClearVariableClicked();
	}

	private void DeleteVariableClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		_viewModel.DeleteVariableClicked();
	}

	private void StopAnimatingClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		// Stopping only clears the animating flag; the editing state is left as it is.
		IsAnimating.Value = false;
	}

	private void UpdateLoopingSettingsVisible(bool isVisible)
	{
		LoopingSettings.IsVisible = isVisible;
	}

	protected override void Shown()
	{
		SetKeyTriggerEnabled(KeyCode.A, true);
		SetKeyTriggerEnabled(KeyCode.E, true);
		SetKeyTriggerEnabled(KeyCode.LeftArrow, true);
		SetKeyTriggerEnabled(KeyCode.RightArrow, true);

	}

	protected override void Hidden()
	{
		// Any edit in progress is ended before the shortcuts are turned off, so hiding the panel
		// never leaves editing active.
		RecordingStateManager.Instance.EnsureEndEditing();
		SetKeyTriggerEnabled(KeyCode.A, false);
		SetKeyTriggerEnabled(KeyCode.E, false);
		SetKeyTriggerEnabled(KeyCode.LeftArrow, false);
		SetKeyTriggerEnabled(KeyCode.RightArrow, false);
	}
}
