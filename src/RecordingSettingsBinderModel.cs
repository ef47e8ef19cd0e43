/*
 * View model behind the recording settings panel: it keeps DeleteButtonVisible in step with the
 * current edit target and playback interval, and it carries out the panel's clear, delete, add,
 * key navigation and split actions. The delete state is recomputed when the target changes, when
 * the target adds variables, when active variables change while an editor is active, and when the
 * playback interval changes. The target's VariablesAdded subscription moves from the old target to
 * the new one through the Changing and Changed callbacks. Key navigation and key deletion act on
 * the first active variable, cast to ISampledVariable, and run only while a connector is selected.
 */
using System.Linq;

public class RecordingSettingsBinderModel
{
    public readonly BoolObservable IsEditingSampled = new BoolObservable();
    public readonly BoolObservable DeleteButtonVisible = new BoolObservable();

    private PlaybackModelState _playbackState;

    public RecordingSettingsBinderModel()
    {
        RecordingState.IsEditingConstant.Changed += ConstantEditingModeChanged;
        RecordingState.IsEditingSampled.Changed += SampledEditingModeChanged;
        EditTargetManager.ActiveVariablesChanged += ActiveVariablesChanged;
        EditTargetManager.EditTarget.Changed += EditTargetChanged;
        EditTargetManager.EditTarget.Changing += EditTargetChanging;
        PlaybackInterval.Changed += UpdateDeleteButtonState;
    }

    private static InputEditTarget EditTarget
    {
        get { return EditTargetManager.EditTarget.Value; }
    }

    private static EditTargetManager EditTargetManager
    {
        get { return EditTargetManager.Instance; }
    }

    private static VariableEditorManager EditorManager
    {
        get { return VariableEditorManager.Instance; }
    }

    private static IVariableEditor ActiveEditor
    {
        get { return EditorManager.ActiveEditor.Value; }
    }

    private static RecordingStateManager RecordingState
    {
        get { return RecordingStateManager.Instance; }
    }

    protected static IConnector SelectedConnector
    {
        get { return SelectionManager.Instance.SelectedConnector.Value; }
    }

    private static ObservableFloatInterval PlaybackInterval
    {
        get { return PlaybackManager.PlaybackInterval; }
    }

    private static EditorPlaybackManager PlaybackManager
    {
        get { return EditorPlaybackManager.Instance; }
    }

    private void EditTargetChanged(InputEditTarget editTarget)
    {
        if (editTarget != null)
        {
            editTarget.VariablesAdded += VariablesAdded;
        }

        UpdateDeleteButtonState();
    }

    private void EditTargetChanging(InputEditTarget editTarget)
    {
        if (editTarget != null)
        {
            editTarget.VariablesAdded -= VariablesAdded;
        }
    }

    private void VariablesAdded()
    {
        UpdateDeleteButtonState();
    }

    private void UpdateDeleteButtonState()
    {
        // The button is hidden when there is no edit target; otherwise IsDeleteEnabled decides.
        DeleteButtonVisible.Value = EditTarget != null && EditTarget.IsDeleteEnabled();
    }

    private void ActiveVariablesChanged()
    {
        // Without an active editor, the delete state is not refreshed here.
        if(ActiveEditor == null)
        {
            return;
        }

        UpdateDeleteButtonState();
    }

    private void ConstantEditingModeChanged(bool isEditing)
    {
        UpdateIsCancelVisible();
    }

    private void UpdateIsCancelVisible()
    {
    }

    private void SampledEditingModeChanged(bool isEditing)
    {
        UpdateIsCancelVisible();
    }

    public void ClearVariableClicked()
    {
        // Requires a current edit target; with none set, this throws NullReferenceException.
        EditTarget.ClearVariables();
    }

    public void DeleteVariableClicked()
    {
        DebugUtility.Assert(EditTarget != null);
        DebugUtility.Assert(EditTarget.IsDeleteEnabled());
        DebugUtility.Assert(PlaybackInterval.GetBegin() > 0f);

        EditTarget.DeleteVariable();
        // Values at the current frame are re-read after the removal, and the button state is then
        // recomputed because the variables at the playback begin have changed.
        EditTarget.RefreshCurrentValues();

        UpdateDeleteButtonState();
    }

    public void AddVariableClicked()
    {
        EditTarget.AddVariables();

        // Variables are added at the unadjusted begin, and only afterwards is the playback begin
        // replaced by TimeConverter's sampled beat for it.
        var sampledBeats = TimeConverter.GetSampledBeats(PlaybackInterval.GetBegin());
        PlaybackInterval.Begin.Value = sampledBeats;
    }

    private static ISampledVariable ActiveVariable
    {
        get
        {
            DebugUtility.Assert(SelectedConnector != null);
            return (ISampledVariable)EditTarget.GetActiveVariables().First();
        }
    }

    private static int FrameIndex
    {
        get { return ProgressProvider.Instance.GetFrameIndex(); }
    }

    public void SelectPreviousKey()
    {
        if (SelectedConnector == null)
        {
            return;
        }

        // Key indices are treated as ascending: the first is the earliest, and Last finds the
        // nearest key before the frame. E.g. keys [0,10,20] at frame 15 give 10, and at frame 0
        // nothing happens.
        var keyIndices = ActiveVariable.GetKeyIndices().ToArray();
        var firstKeyIndex = keyIndices.First();
        if (firstKeyIndex >= FrameIndex)
        {
            return;
        }

        var indexOfPreviousKey = keyIndices.Last(index => index < FrameIndex);
        UpdateFrameIndexOnPlaybackInterval(indexOfPreviousKey);
    }

    public void SelectNextKey()
    {
        if (SelectedConnector == null)
        {
            return;
        }

        var keyIndices = ActiveVariable.GetKeyIndices().ToArray();
        var lastKeyIndex = keyIndices.Last();
        if (lastKeyIndex <= FrameIndex)
        {
            return;
        }

        // E.g. keys [0,10,20] at frame 15 give 20, and at frame 20 or later nothing happens.
        var indexOfNextKey = keyIndices.First(index => index > FrameIndex);
        UpdateFrameIndexOnPlaybackInterval(indexOfNextKey);
    }

    private void UpdateFrameIndexOnPlaybackInterval(int index)
    {
        var playbackBeginIndex = ProgressProvider.Instance.GetPlaybackBeginIndex();
        var playbackEndIndex = ProgressProvider.Instance.GetPlaybackEndIndex();
        // The frame moves only when the key lies within the playback range, ends included;
        // otherwise the call does nothing.
        if (playbackBeginIndex <= index && index <= playbackEndIndex)
        {
            ProgressProvider.Instance.FrameIndex.Value = index;
        }
    }

    public void DeleteCurrentKeyClicked()
    {
        if (SelectedConnector == null)
        {
            return;
        }

        // Only a sample lying exactly on the current frame is removed, and the variable is then
        // re-evaluated there.
        if (ActiveVariable.SampleExistsAt(FrameIndex))
        {
            ActiveVariable.RemoveSample(FrameIndex);
            ActiveVariable.RefreshCurrentValueAtIndex(FrameIndex);
        }
    }

    public void SplitVariableClicked()
    {
        // The split is skipped when a variable already begins at the current frame; e.g. a
        // variable beginning at 12 with the frame at 12 is left unchanged.
        if (SelectedConnector != null && SelectedConnector.Composite.GetVariableBeginIndex(FrameIndex) != FrameIndex)
        {
            SelectedConnector.Composite.SplitVariableAtIndex(FrameIndex);
        }
    }
}
