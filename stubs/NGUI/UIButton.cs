// Stand-in for NGUI: UIButton. Host: Click() runs onClick like a user's click.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Like NGUI, a button with a collider is enabled while the collider is.
    /// </summary>
    public override bool isEnabled
    {
        get { return enabled && (collider == null || collider.enabled); }
        set
        {
            if (collider != null) { collider.enabled = value; }
            else { enabled = value; }
        }
    }

    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
    }

    /// <summary>
    /// Does nothing while the button is disabled or inactive, as no click reaches it then.
    /// </summary>
    public void Click()
    {
        if (isEnabled && gameObject.activeInHierarchy) { EventDelegate.Execute(onClick); }
    }
}
