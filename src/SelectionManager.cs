/*
 * Tracks the selected variable group, brush and connector, and keeps them in step with the
 * EditTargetManager's edit target. Selecting a connector edit target selects its connector, and
 * any other target clears the selection; unloading a track clears it too. When the selected brush
 * changes, Changing remembers the name of the current edit target if it belongs to the brush's
 * group. Changed then selects the same-named target in the new brush's group, if one exists.
 */
using System.Linq;

public class SelectionManager : SingletonDependency<SelectionManager>
{
    private readonly TrackPlayer _trackPlayer;
    private string _previousBrushEditTargetName;
    public readonly ObservableReference<VariableGroup> SelectedGroup = new ObservableReference<VariableGroup>(true);
    public readonly Observable<BrushModel> SelectedBrush = new ObservableReference<BrushModel>();

    public SelectionManager(TrackPlayer trackPlayer)
    {
        _trackPlayer = trackPlayer;
        _trackPlayer.Loaded += TrackLoaded;
        _trackPlayer.Unloading += TrackUnloading;

        EditTargetManager.EditTarget.Changed += EditTargetChanged;
        SelectedConnector = new ObservableReference<IConnector>(true, null);

        SelectedBrush.Changed += SelectedBrushChanged;
        SelectedBrush.Changing += SelectedBrushChanging;
    }

    private static EditTargetManager EditTargetManager { get { return EditTargetManager.Instance; } }

    private static Observable<InputEditTarget> EditTarget { get { return EditTargetManager.EditTarget; } }

    public Observable<IConnector> SelectedConnector { get; private set; }

    private void EditTargetChanged(InputEditTarget editTarget)
    {
        if (editTarget is ConnectorEditTarget)
        {
            var connector = (editTarget as ConnectorEditTarget).Connector;
            SelectedConnector.Value = connector;
        }
        else
        {
            SelectedConnector.Value = null;
        }
    }

    private void SelectedBrushChanging(BrushModel brush)
    {
        // The name is kept only when the current edit target belongs to the given brush's group.
        // Otherwise any stale name is cleared, so Changed does nothing.
        if (brush != null && BrushEditTargetSelected(brush))
        {
            _previousBrushEditTargetName = EditTarget.Value.GetName();
        }
        else
        {
            _previousBrushEditTargetName = null;
        }
    }

    public bool BrushEditTargetSelected(BrushModel brush)
    {
        return brush.Group.EditTargets.Contains(EditTarget.Value);
    }

    private void SelectedBrushChanged(BrushModel brush)
    {
        // For example, if a target named "Size" was being edited and the new brush's group also
        // has "Size", editing carries over to it; if not, the edit target is left as it was.
        if (brush != null && _previousBrushEditTargetName != null && brush.Group.EditTargetExists(_previousBrushEditTargetName))
        {
            EditTarget.Value = brush.Group.GetEditTargetByName(_previousBrushEditTargetName);
        }

        // Reset so that a remembered name applies to one brush change only.
        _previousBrushEditTargetName = null;
    }

    private void TrackLoaded(TrackModel track)
    {

    }

    private void TrackUnloading(TrackModel track)
    {
        SelectedConnector.Value = null;
    }
}
