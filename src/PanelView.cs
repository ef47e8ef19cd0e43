/*
 * A top-level panel that tells its sub-panels when it is shown or hidden and records itself, or
 * null, as the manager's active view.
 */
using UnityEngine;

public class PanelView : PanelViewBase
{
    public string Key;

    public virtual void Show()
    {
        gameObject.SetActive(true);
        foreach (var childPanel in _childPanels)
        {
            childPanel.ParentPanelShown();
        }
        PanelManager.ActiveView = this;
    }

    public virtual void Hide()
    {
        foreach (var childPanel in _childPanels)
        {
            childPanel.ParentPanelHidden();
        }
        gameObject.SetActive(false);
        PanelManager.ActiveView = null;
    }
}
