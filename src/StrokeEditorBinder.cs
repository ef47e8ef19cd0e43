/*
 * Edits a brush stroke: its X and Y position through the two sliders and its visibility through a
 * toggle button. The brush comes from the global edit target, which is cast to a stroke edit
 * target. While the editor is shown, the toggle follows the brush's Visible connector. While
 * recording, a user toggle goes to the recorder, but values pushed from the brush are suppressed
 * so they are not recorded back. Hide detaches that listener and clears the slider mediators.
 */
using System;
using UnityEngine;

/**
 * Stroke editor binder handles the UI to edit brush 
 * (position and visibility)
 */
public class StrokeEditorBinder : PositionEditorBinderBase<StrokeRecorder> {
	
	public ToggleButtonControl ToggleVisibleButton;
	
	private bool _suppressVisibleChanged = false;
	
	private readonly Observable<bool> _visibleObservable = new ObservableValue<bool>();
	
	public override Type GetIndexingType() {
		return typeof (StrokeEditTarget);
	}

	private static BrushModel SelectedBrush {
		get {
			return ((EditTarget != null) ? ((StrokeEditTarget)EditTarget).Brush : null);
		}
	}

	protected override ISliderControl[] RequireSliders() {
		return new ISliderControl[] { SliderX, SliderY };
	}

	protected override FloatConnector GetXConnector() {
		return SelectedBrush.X;
	}

	protected override FloatConnector GetYConnector() {
		return SelectedBrush.Y;
	}

	public override void Initialize() {
		base.Initialize();

		ToggleVisibleButton.SetSourceObservable(_visibleObservable);
		_visibleObservable.Changed += VisibleChanged;
		ToggleVisibleButton.InputEnabled = false;
	}

	private void VisibleChanged(bool visible) {
		if (_recorder.IsRecording && !_suppressVisibleChanged) {
			_recorder.SetVisible(visible);
		}
	}
	
	protected override void BeginShowVariable() {
		DebugUtility.Assert(SelectedBrush != null);
		SelectedBrush.Visible.ValueChanged += UpdateVisibleState;
		// Applies the current value at once, since the listener only fires on later changes.
		UpdateVisibleState(SelectedBrush.Visible.CurrentValue);
		SliderX.Mediator = SelectedBrush.X.GetMediator();
		SliderY.Mediator = SelectedBrush.Y.GetMediator();
	}

	public override void BeginEdit(bool constantMode) {
		base.BeginEdit(constantMode);
		// Runs after base.BeginEdit has subscribed to the slider mediators set in
		// BeginShowVariable.
		_recorder.StartRecording(SelectedBrush);
	}

	public override void Hide() {
		base.Hide();
		if (SelectedBrush != null) {
			SelectedBrush.Visible.ValueChanged -= UpdateVisibleState;
			SliderX.Mediator = null;
			SliderY.Mediator = null;
		}
	}

	private void UpdateVisibleState(bool visible) {
		// Always ignore Visible value changes while updating the UI.
		_suppressVisibleChanged = true;
		_visibleObservable.Value = visible;
		_suppressVisibleChanged = false;
	}

	protected override void SetInputEnabled(bool inputEnabled) {
		base.SetInputEnabled(inputEnabled);
		ToggleVisibleButton.InputEnabled = inputEnabled;
	}
}
