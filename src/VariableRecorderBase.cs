/*
 * Tracks whether a recording is running and lets recorders write values into a single variable.
 * Start and stop must alternate, which the asserts on IsRecording check. VariableRecorder binds
 * the variable to edit when recording starts, then writes each value either at the variable's
 * begin index in constant mode or at the current frame index reported by the shared
 * ProgressProvider.
 */
using System;
using Ninject;

public abstract class VariableRecorderBase : IVariableRecorderBase {

    public bool IsRecording { get; private set; }
    public virtual bool ConstantMode { get; set; }

    protected VariableRecorderBase() {
        
    }

    public virtual void StopRecording() {
        DebugUtility.Assert(IsRecording);
        IsRecording = false;
    }

    protected void PrepareStartRecording() {
        DebugUtility.Assert(!IsRecording);
        IsRecording = true;
    }

    protected static ProgressProvider ProgressProvider {
        get {
            return ProgressProvider.Instance;
        }
    }

    protected static TrackStateModel Track {
        get {
            return TrackPlayer.Instance.TrackState;
        }
    }
}

public abstract class VariableRecorder<VariableType, DataType> : VariableRecorderBase, ISingleVariableRecorder
    where VariableType : ITypedVariable<DataType> 
    where DataType : IEquatable<DataType> {

    public VariableType EditVariable { get; private set; }
    public int VariableBeginIndex { get; set; }

    protected VariableRecorder() {
    }

    protected int GetSampleIndex() {
        // Constant mode keeps rewriting one sample at VariableBeginIndex, while live mode writes
        // at the frame currently being played.
        return ConstantMode ? VariableBeginIndex : ProgressProvider.GetFrameIndex();
    }

    public void SetCurrentValue(DataType value) {
        EditVariable.SetValueAtIndex(GetSampleIndex(), value);
    }

    public virtual void StartRecording(IVariable variable) {
        // If the assert does not stop execution, the cast below still throws for a variable of the
        // wrong type.
        DebugUtility.Assert(variable is VariableType, "Variable is " + variable.GetType().Name + " but expected " + typeof(VariableType).Name);

        EditVariable = (VariableType)variable;
        
        PrepareStartRecording();
    }
    
}
