/// <summary>
/// Coordinates three recording modes held as observables: editing a constant, editing sampled
/// values, and animating. Changing a flag runs its handler, which switches the other modes off and
/// tells the active editor to begin or end editing. For sampled editing the handler also stores the
/// playback interval, restarts playback, and restores the interval afterwards. Outside events, such
/// as playback wrapping, a new active editor, changed variables or a changed playback interval, end
/// editing; UpdateRecordingState then goes back to constant mode when the edit target is constant.
/// </summary>
public class RecordingStateManager : SingletonDependency<RecordingStateManager>
{
    public readonly BoolObservable IsEditingConstant = new BoolObservable();
    public readonly BoolObservable IsEditingSampled = new BoolObservable();
    public readonly BoolObservable IsAnimating = new BoolObservable();
    /// <summary>
    /// Set only while the editor begins sampled editing, so an ActiveVariablesChanged raised during
    /// that step is ignored.
    /// </summary>
    private bool _suppressEndEditing;
    
    public RecordingStateManager()
    {
        ProgressProvider.ProgressWrapping += ProgressWrapping;
        ProgressProvider.PlaybackInterval.Changed += PlaybackIntervalChanged;
        EditorManager.ActiveEditor.Changed += ActiveEditorChanged;
        EditTargetManager.VariablesCleared += VariablesCleared;
        IsEditingConstant.Changed += ConstantEditingModeChanged;
        IsEditingSampled.Changed += SampledEditingModeChanged;
        IsAnimating.Changed += AnimatingModeChanged;
        EditTargetManager.ActiveVariablesChanged += ActiveVariablesChanged;
    }
    
    private static InputEditTarget EditTarget { get { return EditTargetManager.EditTarget.Value; } }
    private static EditTargetManager EditTargetManager { get { return EditTargetManager.Instance; } }
    private static VariableEditorManager EditorManager { get { return VariableEditorManager.Instance; } }
    private static IVariableEditor ActiveEditor { get { return EditorManager.ActiveEditor.Value; } }
    private static EditorPlaybackManager PlaybackManager { get { return EditorPlaybackManager.Instance; } }
    private static EditorStateManager StateManager { get { return EditorStateManager.Instance; } }
    private static ProgressProvider ProgressProvider { get { return ProgressProvider.Instance; } }

    private void VariablesCleared()
    {
        UpdateRecordingState();
    }
    
    private void ProgressWrapping()
    {
        // When playback wraps, sampled editing is turned off; its handler also clears IsAnimating
        // and restores the stored playback interval.
        IsEditingSampled.Value = false;
    }
    
    private void EditTargetChanging(InputEditTarget value)
    {
        EnsureEndEditing();
    }
    
    private void EditTargetChanged(InputEditTarget editTarget)
    {
        UpdateRecordingState();
    }
    
    private void ActiveEditorChanged(IVariableEditor value)
    {
        EnsureEndEditing();
        UpdateRecordingState();
    }
    
    private void ActiveEditorChanging(IVariableEditor value)
    {
        EnsureEndEditing();
    }
    
    /// <summary>
    /// Clears the three flags in this order; their Changed handlers end the editor's edit and
    /// restore the playback state.
    /// </summary>
    public void EnsureEndEditing()
    {
        IsEditingConstant.Value = false;
        IsEditingSampled.Value = false;
        IsAnimating.Value = false;
    }

    private void UpdateRecordingState()
    {
        // Returns without change during sampled editing. Otherwise a constant target with an
        // active editor turns constant mode on.
        if (IsEditingSampled.Value)
            return;
        if (ActiveEditor != null && EditTarget != null && EditTarget.IsConstant())
            IsEditingConstant.Value = true;
    }
    
    private void ConstantEditingModeChanged(bool isEditing)
    {
        if (isEditing)
        {
            // Sampled mode is turned off before the editor switches to constant editing.
            IsEditingSampled.Value = false;
            BeginConstantMode();
        }
        else
            EndEditing();
    }
    
    private void SampledEditingModeChanged(bool isEditing)
    {
        if (isEditing)
        {
            // Without an editor the only effect is a warning, and the flag keeps the value it was
            // just given.
            if (ActiveEditor == null)
            {
                DebugUtility.LogWarning("Attempted to begin animating without active editor");
                return;
            }
            
            IsEditingConstant.Value = false;
            // The interval is stored before editing begins, so that the off branch can restore it.
            StateManager.StorePlaybackInterval();
            // The flag covers only BeginSampledMode, during which variable changes must not end
            // editing.
            _suppressEndEditing = true;
            BeginSampledMode();
            _suppressEndEditing = false;
            // Playback is restarted once sampled editing has begun.
            ResetPlayback();
        }
        else
        {
            // Ending sampled mode also stops animating, ends the edit, restores the stored
            // interval and may go back to constant mode.
            IsAnimating.Value = false;
            EndEditing();
            StateManager.TryRestorePlaybackInterval();
            UpdateRecordingState();
        }
    }
    
    private void AnimatingModeChanged(bool isAnimating)
    {
        // Before sampled editing starts, animating first has the target clear or create its
        // variables; this flag then sets IsEditingSampled directly.
        if (isAnimating)
            EditTarget.ClearOrCreateVariables();
        IsEditingSampled.Value = isAnimating;
    }
    
    private void ActiveVariablesChanged()
    {
        // Ignored while sampled editing is starting, and also when there is no editor.
        if (_suppressEndEditing)
            return;
        if (ActiveEditor == null)
            return;
        EnsureEndEditing();
        UpdateRecordingState();
    }
    
    private static void ResetPlayback()
    {
        ProgressProvider.RestartPlayback();
    }
    
    private void PlaybackIntervalChanged()
    {
        // This handler is attached only while sampled mode runs, so a change to the interval ends
        // the recording.
        if (IsEditingSampled.Value)  
            EnsureEndEditing();
    }
    
    public void ToggleConstant()
    {
        IsEditingConstant.Toggle();
    }

    public void ToggleSampled()
    {
        IsEditingSampled.Toggle();
    }
    
    private void EndEditing()
    {
        // The detach here pairs with the attach in BeginSampledMode, and both use
        // PlaybackManager's interval.
        PlaybackManager.PlaybackInterval.Changed -= PlaybackIntervalChanged;

        if (ActiveEditor != null && ActiveEditor.IsEditing)
            ActiveEditor.EndEdit();
    }
    
    private void BeginConstantMode()
    {
        // The C key can toggle constant mode while no editor is active.
        if (ActiveEditor != null)
            ActiveEditor.EditConstant();
    }
    
    private void BeginSampledMode()
    {
        // ActiveEditor is never null here, because SampledEditingModeChanged returns earlier when
        // it is.
        ActiveEditor.EditSampled();
        
        PlaybackManager.PlaybackInterval.Changed += PlaybackIntervalChanged;
    }
}
