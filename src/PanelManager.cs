/*
 * Owns the top-level panels below its object and shows one of them at a time. On Awake it
 * activates the whole child hierarchy so that every panel can be found, then makes two passes. The
 * first pass loads each panel's sub-panels and looks up components for the panel and its
 * sub-panels. The second pass registers each panel by its Key, initializes the sub-panels before
 * the panel itself, and deactivates the panel. DefaultPanel is then shown, and later ShowPanel
 * calls hide the current panel before showing the one stored under a key.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : SingletonBehaviour<PanelManager>
{
    private const string TracksViewKey = "trackedit";
    public PanelView DefaultPanel;
    private readonly Dictionary<string, PanelView> _panels = new Dictionary<string, PanelView>();

    public PanelView ActiveView { get; set; }

    private void ActivatePanel(PanelView panel)
    {
        if (ActiveView != null)
        {
            // PanelView.Hide sets ActiveView to null, so the assignment after it must come second.
            ActiveView.Hide();
        }
        ActiveView = panel;
        ActiveView.Show();
    }

    public PanelView GetView(string key)
    {
        return _panels[key];
    }

    private static void ActivateChildren(Transform parent)
    {
        for (var index = 0; index < parent.childCount; index++)
        {
            var child = parent.GetChild(index);
            child.gameObject.SetActive(true);
            ActivateChildren(child);
        }
    }

    public override void Awake()
    {
        base.Awake();
        ActivateChildren(transform);

        // Without a true argument this finds only active panels, which is why the hierarchy is
        // activated first.
        var childPanels = GetComponentsInChildren<PanelView>();
        DebugUtility.Assert(childPanels != null);
        DebugUtility.Assert(DefaultPanel != null);

        foreach (var panel in childPanels)
        {
            panel.transform.position = Vector3.zero;

            NGUITools.SetActive(panel.gameObject, true);

            panel.LoadChildPanels();
            panel.RequireComponents();
            panel.RequireComponentsChildPanels();
        }

        // A separate second loop makes sure every panel has its components before any panel is
        // initialized.
        foreach (var panel in childPanels)
        {
            DebugUtility.Assert(!string.IsNullOrEmpty(panel.Key));
            // A repeated key replaces the panel stored earlier.
            _panels[panel.Key] = panel;
            panel.InitializeChildPanels();
            panel.Initialize();
            panel.gameObject.SetActive(false);
        }

        ActivatePanel(DefaultPanel);
    }

    public void ShowPanel(string key)
    {
        DebugUtility.Assert(_panels.ContainsKey(key));
        ActivatePanel(_panels[key]);
    }

    public void HideActivePanel()
    {
        DebugUtility.Assert(ActiveView != null);
        ActiveView.Hide();
        ActiveView = null;
    }

    public void ShowPlaybackView()
    {
        ShowPanel("play");
    }

    public void ShowCreateView()
    {
        ShowPanel("create");
    }

    public bool AllowMouseInput()
    {
        return true;
    }

    public void ShowTracksView()
    {
        ShowPanel(TracksViewKey);
    }

    public void ShowRecordingView()
    {
        ShowPanel("recording");
    }

    public void ShowCountdownView()
    {
        ShowPanel("countdown");
    }
}
