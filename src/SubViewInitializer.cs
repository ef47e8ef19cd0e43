/*
 * Collects every SubPanelView below this object, including inactive ones, which it activates. It
 * then drives them in a fixed order: component lookup for all of them, then Initialize for all of
 * them. Hiding deactivates each collected sub-panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubViewInitializer : MonoBehaviour
{
    protected readonly List<SubPanelView> _childPanels = new List<SubPanelView>();

    public void LoadChildPanels()
    {
        // Calling this again adds the same views to the list a second time.
        var childViews = GetComponentsInChildren<SubPanelView>(true);
        foreach (var subPanel in childViews)
        {
            subPanel.gameObject.SetActive(true);
            AddChildPanel(subPanel);
        }
    }

    private void AddChildPanel(SubPanelView view)
    {
        DebugUtility.Assert(view != null);
        _childPanels.Add(view);
    }

    public void InitializeChildPanels()
    {
        foreach (var childPanel in _childPanels)
        {
            childPanel.Initialize();
        }
    }

    public void RequireComponentsChildPanels()
    {
        foreach (var childPanel in _childPanels)
        {
            childPanel.RequireComponents();
        }
    }

    protected void HideChildPanels()
    {
        foreach (var childPanel in _childPanels)
        {
            childPanel.gameObject.SetActive(false);
        }
    }
}
