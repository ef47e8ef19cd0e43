/*
 * Holds the view state for the looping settings: whether they are shown, the transform type
 * (Linear, which does not loop, Repeat or PingPong) and the loop length, all as observables a view
 * can bind to. Events from the recording state, the edit target manager and the editor manager all
 * lead to UpdateVisibility, which reads the current edit target and copies its values into the
 * observables. Writes go the other way, since changing TransformType or LoopLength sets the value
 * on the edit target. LoopingModeDropdownListMediator lets a dropdown choose the type by name.
 */
using UnityEngine;

public class LoopingModeDropdownListMediator : PopupListMediatorBase<ProgressTransformType>
{
    protected override bool IsEmpty(ProgressTransformType value)
    {
        // No transform type is treated as empty.
        return false;
    }
    
    protected override string ItemToName(ProgressTransformType item)
    {
        // Names and types are converted both ways by the extension methods, and the names listed
        // are the keys of LoopingModes.
        return item.GetTransformName();
    }
    
    protected override ProgressTransformType NameToItem(string name)
    {
        return name.GetTransformType();
    }
    
    public override System.Collections.Generic.IEnumerable<string> GetItemNames()
    {
        // These keys are the only names the dropdown offers, so NameToItem receives one of them.
        return ProgressTransformTypeExtensions.LoopingModes.GetKeys();
    }
}

public class TransformSettingsBinderModel
{
    public readonly LoopingModeDropdownListMediator LoopingModeMediator = new LoopingModeDropdownListMediator();
    public readonly BoolObservable LoopingSettingsVisible = new BoolObservable();
	public readonly Observable<float> LoopLength = new ObservableValue<float>();
	public readonly BoolObservable LoopLengthVisible = new BoolObservable();
	public readonly BoolObservable TransformTypeVisible = new BoolObservable();
	public readonly Observable<ProgressTransformType> TransformType = new ObservableValue<ProgressTransformType>();
    /// <summary>
    /// It gets its validator and observable in the constructor; the view builds its own mediator
    /// for the same LoopLength.
    /// </summary>
    public readonly FloatObservableInputMediator LoopLengthMediator = new FloatObservableInputMediator();
    
    public TransformSettingsBinderModel()
    {
        RecordingState.IsEditingSampled.Changed += IsEditingSampledChanged;
        EditTargetManager.EditTarget.Changed += EditTargetChanged;
        EditTargetManager.ActiveVariablesChanged += ActiveVariablesChanged;
        EditTargetManager.VariablesCleared += VariablesCleared;
        EditTargetManager.TransformsChanged += TransformsChanged;
        VariableEditorManager.Instance.EditingStarted += VariableEditingStarted;
        
        LoopLength.Changed += LoopLengthChanged;
	    LoopLengthMediator.Validator = new LoopLengthValidator();
        LoopLengthMediator.SetObservable(LoopLength);
        

        TransformType.Changed += TransformTypeChanged;
        
		// The dropdown reads and writes TransformType, so a choice made there runs
		// TransformTypeChanged.
		LoopingModeMediator.SetObservable(TransformType);
    }
    
    private static RecordingStateManager RecordingState { get { return RecordingStateManager.Instance; } }
    private static InputEditTarget EditTarget { get { return EditTargetManager.EditTarget.Value; } }
    private static EditTargetManager EditTargetManager { get { return EditTargetManager.Instance; } }

    private void TransformsChanged()
    {
        UpdateVisibility();
    }
    
    private void VariablesCleared()
    {
        UpdateVisibility();
    }
    
    private void IsEditingSampledChanged(bool value)
    {
        UpdateVisibility();
    }

    private void EditTargetChanged(InputEditTarget editTarget)
    {
        UpdateVisibility();
    }
    
    private void ActiveVariablesChanged()
    {
        UpdateVisibility();
    }
    
    private void UpdateVisibility()
    {
        // With no target only the looping panel is hidden, and the other visibility flags keep
        // their last values.
        if (EditTarget == null)
        {
            LoopingSettingsVisible.Value = false;
            return;
        }
        
        bool isSampled = EditTarget.IsSampled();
        // Looping settings are shown for a sampled target, except while sampled values are being
        // recorded.
        LoopingSettingsVisible.Value = isSampled && !RecordingState.IsEditingSampled.Value;
        
        // The type is shown and copied in only when all of the target's variables share the same
        // one.
        bool transformTypeVisible = EditTarget.IdenticalTransformTypes();
        TransformTypeVisible.Value = transformTypeVisible;
        if (transformTypeVisible)
            UpdateTransformType(EditTarget.GetTransformType());
        
        bool isLooping = EditTarget.IsLooping();
        if (isLooping)
        {
            bool identicalLoopLengths = EditTarget.IdenticalLoopLengths();
            
            // This is an assignment inside the condition: LoopLengthVisible takes the result, and
            // the length is copied in only when it is true.
            if(LoopLengthVisible.Value = identicalLoopLengths)
                LoopLength.Value = EditTarget.GetLoopLength();
        }
        else
            LoopLengthVisible.Value = false;
    }
    
    private void VariableEditingStarted()
    {
    }
    
    private void TransformTypeChanged(ProgressTransformType transformType)
    {
        // The looping controls set TransformType too, and they may still be shown after the
        // target became null; there is nothing to set then.
        if (EditTarget == null)
        {
            return;
        }
        EditTarget.SetTransformType(transformType);
        // The loop length applies to every type except Linear, which does not loop, and is shown
        // only when all looping variables have the same length, as in UpdateVisibility.
        LoopLengthVisible.Value = transformType != ProgressTransformType.Linear && EditTarget.IdenticalLoopLengths();
        if (EditTarget.IsLooping() && EditTarget.IdenticalLoopLengths())
    		LoopLength.Value = EditTarget.GetLoopLength();
    }

    private void LoopLengthChanged(float loopLength)
    {
        // This also runs when UpdateVisibility copies the target's own length back in, which
        // writes the same value to the target. Without a target the input may still be shown,
        // since UpdateVisibility then leaves LoopLengthVisible as it was; there is nothing to set.
        if (EditTarget != null)
        {
            EditTarget.SetLoopLength(loopLength);
        }
    }
    
    private void UpdateTransformType(ProgressTransformType transformType)
    {
        // Setting TransformType runs TransformTypeChanged, which writes the same type back to the
        // target.
        TransformType.Value = transformType;
    }

}
