/*
 * Base for buttons that show an on/off state by color. Awake routes the dfButton's Click to the
 * subclass's ButtonClicked, and subclasses call SetButtonState to paint ActiveColor or
 * DefaultColor.
 */
using UnityEngine;

public abstract class ColoredButtonControlBase : MonoBehaviour
{
    public Color32 ActiveColor;
    public Color32 DefaultColor;
    protected dfButton _button;

    public virtual void Awake()
    {
        _button = GetComponent<dfButton>();
        _button.Click += (a, b) => ButtonClicked();
    }

    protected abstract void ButtonClicked();

    protected void SetButtonState(bool isActive)
    {
        if (isActive)
        {
            SetButtonActive();
        }
        else
        {
            SetButtonInactive();
        }
    }

    /// <summary>
    /// Sets both the normal and the focus backgrounds, so the color stays the same while the button
    /// has focus.
    /// </summary>
    void SetButtonColor(Color color)
    {
        _button.NormalBackgroundColor = color;
        _button.FocusBackgroundColor = color;
    }

    protected virtual void SetButtonActive()
    {
        SetButtonColor(ActiveColor);
    }

    protected virtual void SetButtonInactive()
    {
        SetButtonColor(DefaultColor);
    }
}
