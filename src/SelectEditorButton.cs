/// <summary>
/// Base for buttons that select an editor. It gives subclasses static shortcuts to the singleton
/// edit target manager, variable editor manager, selection manager and track player, so they can
/// read and set the shared current edit target. SelectConnectorButtonBase adds a subscription in
/// Awake that passes each edit target change to the subclass's EditTargetChanged, which decides the
/// highlight.
/// </summary>
public abstract class SelectEditorButton : ColoredButtonControlBase {

    protected static EditTargetManager EditTargetManager {
        get { return EditTargetManager.Instance; }
    }

    protected static VariableEditorManager EditorManager {
        get { return VariableEditorManager.Instance; }
    }

    protected static IConnector SelectedConnector {
        get { return SelectionManager.Instance.SelectedConnector.Value; }
        set { SelectionManager.Instance.SelectedConnector.Value = value; }
    }

    protected static InputEditTarget EditTarget {
        get { return EditTargetManager.EditTarget.Value; }
        set { EditTargetManager.EditTarget.Value = value; }
    }

    protected static TrackModel Track {
        get { return TrackPlayer.Instance.Track; }
    }


}

public abstract class SelectConnectorButtonBase : SelectEditorButton {

    /// <summary>
    /// Subscribes after the base Awake has run.
    /// </summary>
    public override void Awake () {
        base.Awake();
        EditTargetManager.EditTarget.Changed += EditTargetChanged;
    }

	protected abstract void EditTargetChanged (InputEditTarget editTarget);
}
