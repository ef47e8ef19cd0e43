/*
 * Keeps the selected brush and the current edit target consistent as tracks load and unload and as
 * brushes are added or removed. It also saves the selection, playback position and playback
 * interval around a revert, and puts them back afterwards. The constructor ties it to the track
 * player's load and unload events. Loading subscribes to the track's brush removals and selects
 * the first brush; unloading drops that subscription and clears both selections. BeginRevert
 * records names rather than object references, and CompleteRevert looks those names up in whatever
 * track is current, then forgets them.
 */
using System.Linq;

public class EditorStateManager : SingletonDependency<EditorStateManager>  {
    readonly TrackPlayer _trackPlayer;
    readonly SelectionManager _selectionManager;
    readonly EditTargetManager _editTargetManager;

    /// <summary>
    /// The three restore names are set by StoreEditorState and reset to null by
    /// TryRestoreEditorState; a null name means there is nothing to restore for it.
    /// </summary>
    string _restoreEditTargetName;
    string _restoreGroupName;
    string _restoreBrushName;
    float  _restorePlaybackBeats;
    /// <summary>
    /// Tracked apart from StateStored: set by StorePlaybackInterval and used up by
    /// TryRestorePlaybackInterval.
    /// </summary>
    IFloatInterval _storedPlaybackInterval;

    public EditorStateManager (TrackPlayer trackPlayer, SelectionManager selectionManager, EditTargetManager editTargetManager) {
        _editTargetManager = editTargetManager;
        _selectionManager = selectionManager;
        _trackPlayer = trackPlayer;

        // Load and unload drive the brush-removal subscription and the initial selection.
        _trackPlayer.Loaded += TrackLoaded;
        _trackPlayer.Unloading += TrackUnloading;
    }

    public ObservableFloatInterval PlaybackInterval {
        get { return ProgressProvider.Instance.PlaybackInterval; }
    }

    BrushModel SelectedBrush {
        get { return _selectionManager.SelectedBrush.Value;  }
        set { _selectionManager.SelectedBrush.Value = value; }
    }

    TrackModel Track {
        get { return _trackPlayer.Track; }
    }

    InputEditTarget EditTarget {
        get { return _editTargetManager.EditTarget.Value;  }
        set { _editTargetManager.EditTarget.Value = value; }
    }

    /// <summary>
    /// Sets the edit target before the selected brush. On a track with no brushes, both stay as
    /// they were, which is null after an unload.
    /// </summary>
    void TrackLoaded (TrackModel track) {
        track.Brushes.ItemRemoved += BrushRemoved;
        if (track.Brushes.Count > 0) {
            var firstBrush = track.Brushes.First();
            EditTarget = firstBrush.StrokeEditTarget;
            SelectedBrush = firstBrush;
        }
    }

    /// <summary>
    /// Unsubscribes from the outgoing track's brush list so BrushRemoved stops reacting to it, then
    /// clears both selections.
    /// </summary>
    void TrackUnloading (TrackModel track) {
        track.Brushes.ItemRemoved -= BrushRemoved;
        SelectedBrush = null;
        EditTarget  = null;
    }

    #region CRUD
    /// <summary>
    /// Creates and selects a brush, then sets up its visibility composite: the first variable holds
    /// false and a variable added at the playback interval's begin holds true.
    /// </summary>
    public void AddBrush () {
        SelectedBrush = Track.Brushes.CreateBrush();
        var begin = PlaybackInterval.GetBegin();
        IComposite visibleValues = SelectedBrush.Visible.Composite;
        var firstVariable = (BoolVariable)visibleValues.GetFirstVariable();
        firstVariable.SetConstant(false);
        var addedVariable = (BoolVariable)visibleValues.AddVariable(begin);
        addedVariable.SetConstant(true);
        // An edit target chosen earlier is kept; only a missing one falls back to the new brush's
        // stroke target.
        if (EditTarget == null) {
            EditTarget = SelectedBrush.StrokeEditTarget;
        }
    }

    public void RemoveBrush () {
        if (SelectedBrush != null) {
            // Taken before removal so that GetNextBrush can pick the brush that moves into this
            // slot, or the one before it when the last brush was removed.
            var brushIndex = Track.Brushes.IndexOf(SelectedBrush);
            // BrushRemoved hands the removed brush's edit target to the first brush; it goes to the
            // next brush instead, or to none when that brush lacks it.
            var editTargetName = BrushContainsSelectedEditTarget(SelectedBrush) ? EditTarget.GetName() : null;

            Track.Brushes.Remove(SelectedBrush);
            SelectedBrush = GetNextBrush(brushIndex);
            // A null name means the removed brush did not own the edit target, so this step leaves
            // the target alone.
            if (editTargetName != null) {
                EditTarget = SelectedBrush != null && SelectedBrush.Group.EditTargetExists(editTargetName) ? SelectedBrush.Group.GetEditTargetByName(editTargetName) : null;
            }
        }
    }

    /// <summary>
    /// Expects the removed brush's old index after removal. Example with A, B, C: removing B (index
    /// 1) leaves count 2 and returns C. Removing C (index 2) makes the index equal the count, so it
    /// returns B. Removing the only brush gives index 0 and count 0, which returns null.
    /// </summary>
    BrushModel GetNextBrush (int previousIndex) {
        DebugUtility.Assert(previousIndex >= 0);
        int newIndex;
        var brushCount = Track.Brushes.Count;
        if (previousIndex == 0 && brushCount == 0) {
            return null;
        }
        // The removed brush was the last one, so step back one slot.
        if (previousIndex == brushCount) {
            newIndex = previousIndex - 1;
        } else {
            DebugUtility.Assert(previousIndex < brushCount);
            newIndex  = previousIndex;
        }
        return Track.Brushes[newIndex];
    }

    /// <summary>
    /// Reacts to any removal from the track's brush list. If the removed brush owned the edit
    /// target, the target is cleared. If the removed brush was selected, the selection falls to the
    /// first remaining brush, and the old target is carried over by name when that brush's group
    /// has a target with the same name.
    /// </summary>
    void BrushRemoved (BrushModel removedBrush) {
        string editTargetName = null;
        if (EditTarget != null && BrushContainsSelectedEditTarget(removedBrush)) {
            editTargetName = EditTarget.GetName();
            EditTarget = null;
        }
        if (SelectedBrush == removedBrush) {
            SelectedBrush = Track.Brushes.Count > 0 ? Track.Brushes.First() : null;
            if (SelectedBrush != null && editTargetName != null && SelectedBrush.Group.EditTargetExists(editTargetName)) {
                EditTarget = SelectedBrush.Group.GetEditTargetByName(editTargetName);
            }
        }
    }

    /// <summary>
    /// Compares the current edit target against the edit targets listed in the brush's group.
    /// </summary>
    private bool BrushContainsSelectedEditTarget (BrushModel brush) {
        return brush.Group.EditTargets.Contains(EditTarget);
    }

    #endregion CRUD

    #region State

    /// <summary>
    /// True from StoreEditorState until TryRestoreEditorState finishes.
    /// </summary>
    public bool StateStored { get; private set; }

    /// <summary>
    /// A null edit target or brush leaves its name field as it was, which is null unless an earlier
    /// store was never restored.
    /// </summary>
    void StoreEditorState () {
        if (EditTarget != null) {
            _restoreEditTargetName = EditTarget.GetName();
            // The group name is kept because edit targets are looked up by name within a group.
            _restoreGroupName      = EditTarget.Owner.GetName();
        }
        if (SelectedBrush != null) {
            _restoreBrushName = SelectedBrush.GetName();
        }
        _restorePlaybackBeats = ProgressProvider.Instance.ProgressBeats;
        // The interval is captured as well and is later consumed by TryRestorePlaybackInterval on
        // its own terms.
        StorePlaybackInterval ();
        StateStored = true;
    }

    /// <summary>
    /// Logs and returns when nothing is stored. Otherwise it restores the interval, then the brush
    /// by name, then the edit target by group and name, then the playback position. A name that no
    /// longer exists leaves that selection as it is. At the end, every stored field is reset.
    /// </summary>
    void TryRestoreEditorState () {
        if (!StateStored) {
            DebugUtility.LogDebug("Attempted to restore state but no state stored");
            return;
        }

        TryRestorePlaybackInterval ();
        if (_restoreBrushName != null && Track.Brushes.BrushExists(_restoreBrushName)) {
            SelectedBrush = Track.Brushes.GetBrushByName(_restoreBrushName);
        }

        bool editTargetGroupExists =  _restoreEditTargetName != null &&
                                      _restoreGroupName != null &&
                                      Track.GroupExists(_restoreGroupName);

        if (editTargetGroupExists) {
            var group = Track.GetGroupByName(_restoreGroupName);
            if (group.EditTargetExists(_restoreEditTargetName)) {
                EditTarget = group.GetEditTargetByName(_restoreEditTargetName);
            }
        }
        ProgressProvider.Instance.ProgressBeats = _restorePlaybackBeats;
        _restoreEditTargetName = null;
        _restoreGroupName = null;
        _restoreBrushName = null;
        _restorePlaybackBeats = 0;
        StateStored = false;
    }

    /// <summary>
    /// Call before a revert; CompleteRevert then reapplies what was stored here.
    /// </summary>
    public void BeginRevert () {
        StoreEditorState();
    }

    public void CompleteRevert () {
        TryRestoreEditorState();
    }

    /// <summary>
    /// Holds the interval until the next TryRestorePlaybackInterval call.
    /// </summary>
    public void StorePlaybackInterval () {
        _storedPlaybackInterval = PlaybackInterval.ToFloatInterval();
    }

    /// <summary>
    /// A stored interval is applied once and then discarded. With none stored, the interval is
    /// reset to the track length instead.
    /// </summary>
    public void TryRestorePlaybackInterval () {
        if (_storedPlaybackInterval != null) {
            PlaybackInterval.Update(_storedPlaybackInterval);
            _storedPlaybackInterval = null;
        } else {
            _trackPlayer.SetPlaybackIntervalToTrackLength();
        }
    }

    /// <summary>
    /// Tab 0 selects the Position target of the selected brush's group, or clears the target when
    /// no brush is selected. Tab 1 selects the track's feedback target and tab 2 its output target.
    /// Any other index, or having no track, changes nothing.
    /// </summary>
    public void UpdateTabIndex (int tabIndex) {
        if (Track == null) return;
        if (tabIndex == 0) {
            if (SelectedBrush != null) {
                EditTarget = SelectedBrush.Group.GetEditTargetByName("Position");
            } else {
                DebugUtility.Assert(Track.Brushes.Count == 0, "Brushes exist but none is selected");
                EditTarget = null;
            }
        } else if (tabIndex == 1) {
            EditTarget = Track.FeedbackEditTarget;
        } else if (tabIndex == 2) {
            EditTarget = Track.OutputEditTarget;
        }
    }
    #endregion State
}
