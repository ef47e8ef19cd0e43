using UnityEngine;

public abstract class ToggleButtonControl : ColoredButtonControlBase
{
    private Observable<bool> _stateSource;

    /// <summary>
    /// Set an observable value as the source for this control, that is: What triggers the toggle.
    /// </summary>
    /// <param name="stateSource"></param>
    public void SetSourceObservable(Observable<bool> stateSource)
    {
        _stateSource = stateSource;
        _stateSource.Changed += SetButtonState;

        // The current state is applied at once so the button matches its source before any change.
        SetButtonState(_stateSource.Value);
    }

    protected override void ButtonClicked()
    {
        // A click only flips the source. The button's look follows through the Changed
        // subscription.
        _stateSource.Value = !_stateSource.Value;
    }

    public virtual bool InputEnabled
    {
        get { return _button.IsEnabled; }
        set { _button.IsEnabled = value; }
    }
}
