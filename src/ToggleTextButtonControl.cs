/// <summary>
/// Puts ActiveText or InactiveText on the button after the base class has applied its active or
/// inactive state.
/// </summary>
public class ToggleTextButtonControl : ToggleButtonControl
{
    public string InactiveText;

    public string ActiveText;

    protected override void SetButtonActive()
    {
        base.SetButtonActive();
        SetText(ActiveText);
    }

    private void SetText(string text)
    {
        _button.Text = text;
    }

    protected override void SetButtonInactive()
    {
        base.SetButtonInactive();
        SetText(InactiveText);
    }
}
