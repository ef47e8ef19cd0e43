/*
 * Binds a boolean variable to a toggle button through a local observable. Connector value changes
 * drive the button, and user toggles reach the recorder only while it is recording.
 */
using UnityEngine;

public class BooleanEditorBinder : RecorderEditorBinder<BoolConnector, BoolRecorder>
{
	public ToggleButtonControl ToggleVisibleButton;

	private bool _suppressVisibleChanged;

	private readonly Observable<bool> _visibleObservable = new ObservableValue<bool>();

	public override void Initialize()
	{
		base.Initialize();

		ToggleVisibleButton.SetSourceObservable(_visibleObservable);
		_visibleObservable.Changed += VisibleChanged;

		// The toggle starts with input off. SetInputEnabled later switches it together with the
		// base binder's input.
		ToggleVisibleButton.InputEnabled = false;
	}

	private void VisibleChanged(bool visible)
	{
		// Toggles made while not recording only change the button and are not written to the
		// recorder.
		if (_recorder.IsRecording && !_suppressVisibleChanged)
		{
			_recorder.SetCurrentValue(visible);
		}
	}

	protected override void BeginShowVariable()
	{
		ActiveConnector.ValueChanged += UpdateVisibleState;
		UpdateVisibleState();
	}

    public override void Hide()
    {
        base.Hide();
	    // ActiveConnector may be null here, so the handler added in BeginShowVariable is removed
	    // only when a connector exists.
	    if (ActiveConnector != null)
	    {
		    ActiveConnector.ValueChanged -= UpdateVisibleState;
	    }
    }

	private void UpdateVisibleState()
	{
        UpdateVisibleState(ActiveConnector.CurrentValue);
    }

    private void UpdateVisibleState(bool visible)
	{
		// The flag marks this write as coming from the connector, so VisibleChanged does not write
		// the same value back into the recorder.
		_suppressVisibleChanged = true;
		_visibleObservable.Value = visible;
		_suppressVisibleChanged = false;
	}

	protected override void SetInputEnabled(bool inputEnabled)
	{
		base.SetInputEnabled(inputEnabled);
		ToggleVisibleButton.InputEnabled = inputEnabled;
	}
}
