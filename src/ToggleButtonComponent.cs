/*
 * Shows a boolean observable as a toggle button, switching between the active color and label and
 * the default color and label taken at Awake. A click flips the observable's value, and every
 * change of the observable repaints the button.
 */
using UnityEngine;

public class ToggleButtonComponent : MonoBehaviour
{
    public Color ActiveColor;
    public string ActiveLabel;
    
    public bool InputEnabled
    {
        get { return collider.enabled; }
        set { collider.enabled = value; }
    }
    
    public void Awake()
    {
        _button = this.GetInactiveComponent<UIButton>();
        _label = this.GetInactiveComponent<UILabel>();

        // Defaults are captured before any state is applied, so switching off restores the look
        // set up in the scene.
        _defaultColor = _button.defaultColor;
        _defaultLabel = _label.text;
        
        _button.SubscribeOnClick(ButtonClicked);
    }

    public void SetSourceObservable(Observable<bool> stateSource)
    {
        _stateSource = stateSource;
        _stateSource.Changed += SetButtonState;
    }
    
    private void ButtonClicked()
    {
        // SetSourceObservable must run before the first click, since the current state is read
        // from the observable.
        SetButtonState(!_stateSource.Value);
    }

    private void SetButtonState(bool isActive)
    {
        _stateSource.Value = isActive;
        if (isActive)
        {
            SetButtonColor(ActiveColor);
            SetLabel(ActiveLabel);
        }
        else
        {
            SetButtonColor(_defaultColor);
            SetLabel(_defaultLabel);
        }
    }

    private void SetLabel(string label)
    {
        _label.text = label;
    }

    private void SetButtonColor(Color color)
    {
        _button.SetButtonColor(color);
    }

    private UIButton _button;
    private UILabel _label;
    
    private Color _defaultColor;
    private string _defaultLabel;

    private Observable<bool> _stateSource;
}
