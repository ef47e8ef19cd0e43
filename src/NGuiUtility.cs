using UnityEngine;

/// <summary>
/// Connects NGUI widgets to parameterless Notification handlers.
/// </summary>
public static class NGuiUtility
{
    /// <summary>
    /// The target must carry a UIButton on its GameObject, usually the button itself.
    /// </summary>
    public static void SubscribeOnClick(this MonoBehaviour target, Notification handler)
    {
        EventDelegate.Add(target.GetComponent<UIButton>().onClick, handler.Invoke);
    }

    /// <summary>
    /// Makes the color the button's resting color and shows it at once.
    /// </summary>
    public static void SetButtonColor(this UIButton button, Color color)
    {
        button.defaultColor = color;
        button.UpdateColor(button.isEnabled, true);
    }

    /// <summary>
    /// The handler reads slider.value itself; it also runs when code sets the value.
    /// </summary>
    public static void SubscribeSlider(UISlider slider, Notification handler)
    {
        EventDelegate.Add(slider.onChange, handler.Invoke);
    }

    /// <summary>
    /// Runs for both on and off; the handler reads UIToggle.current.value.
    /// </summary>
    public static void SubscribeToggle(UIToggle toggle, Notification handler)
    {
        EventDelegate.Add(toggle.onChange, handler.Invoke);
    }

    /// <summary>
    /// NGUI opens the list only through its collider, so turning that off blocks the input.
    /// </summary>
    public static void SetPopupListInputEnabled(PopupListComponent list, bool isEnabled)
    {
        list.collider.enabled = isEnabled;
    }
}
