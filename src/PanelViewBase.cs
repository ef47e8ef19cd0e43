/*
 * Shared base for panels and sub-panels. It wraps NGUI button and toggle subscription, key
 * triggers and component lookup. It also gives short access to singleton services such as the
 * track player, the selection manager and the panel manager. RequireComponents and Initialize are
 * empty hooks for subclasses, and the setup code calls the first for every view before it calls
 * the second.
 */
using System.Linq;
using UnityEngine;

public abstract class PanelViewBase : SubViewInitializer
{
    protected static void SubscribeButton(MonoBehaviour target, Notification handler)
    {
        DebugUtility.Assert(target != null);
        NGuiUtility.SubscribeOnClick(target, handler);
    }

    protected void SubscribeToggle(UIToggle toggle, Notification<bool> handler)
    {
        // UIToggle.current is read inside the callback because NGUI sets it to the toggle that
        // raises onChange, so the handler receives the new checked state.
        EventDelegate.Add(toggle.onChange, () => handler(UIToggle.current.value));
    }

    protected static void AddKeyTrigger(KeyCode key, Notification handler)
    {
        KeyCommandController.Instance.AddKeyTrigger(key, handler);
    }

    protected static void SetKeyTriggerEnabled(KeyCode key, bool enabled)
    {
        KeyCommandController.Instance.SetKeyTriggerEnabled(key, enabled);
    }

    protected static EditorPlaybackManager PlaybackManager
    {
        get { return EditorPlaybackManager.Instance; }
    }

    protected static TrackPlayer TrackPlayer
    {
        get { return TrackPlayer.Instance; }
    }

    protected static ProgressProvider ProgressProvider
    {
        get { return ProgressProvider.Instance; }
    }

    protected static TrackModel Track
    {
        get { return TrackPlayer.Track; }
    }

    protected static TrackStateModel TrackState
    {
        get { return TrackPlayer.TrackState; }
    }

    protected static PanelManager PanelManager
    {
        get { return PanelManager.Instance; }
    }

    protected static IAudioPlayer AudioPlayer
    {
        get { return Dependencies.GetAudioPlayer(); }
    }

    protected static SelectionManager SelectionManager
    {
        get { return SelectionManager.Instance; }
    }

    protected static IConnector SelectedConnector
    {
        get { return SelectionManager.SelectedConnector.Value; }
    }

    protected static IComposite SelectedComposite
    {
        // Gives null when no connector is selected instead of reading Composite from null.
        get { return SelectedConnector == null ? null : SelectedConnector.Composite; }
    }

    protected static RecordingSettingsModel RecordingModel
    {
        get { return RecordingSettingsModel.Instance; }
    }

    public virtual void RequireComponents()
    {
    }

    protected BehaviourType RequireComponent<BehaviourType>(GameObject source) where BehaviourType : MonoBehaviour
    {
        // The search includes inactive children; with no match, First throws before the assert
        // runs.
        var behaviour = source.GetComponentsInChildren<BehaviourType>(true).First();
        DebugUtility.Assert(behaviour != null, GetType().Name + " failed to find component " + typeof (BehaviourType).Name);
        return behaviour;
    }

    protected BehaviourType RequireComponent<BehaviourType>() where BehaviourType : MonoBehaviour
    {
        return RequireComponent<BehaviourType>(gameObject);
    }

    public virtual void Initialize()
    {
    }

    public void ToggleVisible()
    {
        // Flips only this object's own active flag, so it stays hidden while any parent is
        // inactive.
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
