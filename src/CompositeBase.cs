/*
 * Splits a timeline into consecutive variables, each covering the indices from its own begin index
 * up to the next variable's begin, kept as keypoints in a Sampler<IVariable> sorted by index.
 * Queries find the covering variable through the floor keypoint, then ask that variable for its
 * value. Adding or splitting seeds the new variable with the value the composite already had at
 * that point, so values stay continuous across boundaries, and the variable at index 0 can never
 * be removed. While attached, each variable gets this composite as owner, inherits its connector,
 * and has its Changed and KeypointAdded events relayed through the composite's own notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;

public abstract class CompositeBase<VariableType, DataType, CompositeVariableType> : VariableBase<DataType>, IComposite, IRefreshable, ITypedComposite<DataType> 
    where VariableType : SampledVariable<DataType, VariableType>, new()
    where DataType : IEquatable<DataType> 
    where CompositeVariableType : CompositeBase<VariableType, DataType, CompositeVariableType>, new() {
    public event Notification<IVariable> VariableAdded;
    public event Notification<IVariable, float> VariableRemoved;

    /// <summary>
    /// Keypoint index is the variable's begin index; the list order is what makes floor lookups
    /// pick the covering variable.
    /// </summary>
    private readonly Sampler<IVariable> _variableSampler = new Sampler<IVariable>();


    /// <summary>
    /// Leaves the composite empty; Duplicate relies on this so it can add copied variables without
    /// an extra one at 0.
    /// </summary>
    protected CompositeBase() { }

    /// <summary>
    /// Puts a constant variable at index 0, establishing the first-variable invariant that
    /// RemoveVariable protects.
    /// </summary>
    protected CompositeBase(DataType constantValue) {
        AddVariableToIndex(0, CreateVariable(constantValue));
        Value = constantValue;
    }

    private static VariableType CreateVariable(DataType constantValue) {
        var variable = new VariableType();
        variable.SetConstant(constantValue);
        return variable;
    }

    public Keypoint<IVariable>[] GetKeypoints() {
        return _variableSampler.Keypoints.ToArray();
    }

    private Keypoint<IVariable> GetVariableKeypointAtIndex(int index) {
        return _variableSampler.GetKeypointAt(index);
    }

    public IVariable GetFirstVariable() {
        return GetVariableAtIndex(0);
    }

    public IVariable GetVariableAt(float beats) {
        // Floor lookup: with variables beginning at 0 and 96, index 50 resolves to the first and
        // index 120 to the second. The composite needs at least one variable, otherwise there is
        // no keypoint to read.
        return GetVariableKeypointAtIndex(TimeConverter.BeatsToIndex(beats)).Value;
    }

    public IVariable GetVariableAtIndex(int index) {
        return GetVariableKeypointAtIndex(index).Value;
    }

    public IVariable GetNextVariable(float progressBeats) {
        // Position in the ordered variable list decides "next"; the variable covering the last
        // range yields null.
        var variables = GetVariables().ToList();
        var variable = GetVariableAt(progressBeats);
        int index = variables.IndexOf(variable);
        int nextIndex = index + 1;
        return nextIndex < variables.Count ? variables[nextIndex] : null;
    }

    public int GetVariableBeginIndex(float beats) {
        return GetVariableBeginIndex(BeatsToIndex(beats));
    }

    public int GetVariableBeginIndex(int index) {
        return GetVariableKeypointAtIndex(index).Index;
    }

    public float GetVariableBeginPosition(IVariable variable) {
        return TimeConverter.IndexToBeats(GetVariableBeginIndex(variable));
    }

    public int GetVariableBeginIndex(IVariable variable) {
        // First throws InvalidOperationException when the variable does not belong to this
        // composite.
        return _variableSampler.Keypoints.First(keypoint => keypoint.Value == variable).Index;
    }

    public IEnumerable<float> GetVariablePositions() {
        return _variableSampler.GetIndices().Select(index => TimeConverter.IndexToBeats(index));
    }

    /// <summary>
    /// Only the removed variable's keypoint goes, so the previous variable's range grows to cover
    /// the freed indices.
    /// </summary>
    public void RemoveVariable(IVariable variable) {
        // We must not remove the first variable ever, because composites rely on the invariance
        // that a composite always has a variable before any sample and thus nothing can be undefined
        if (GetVariableBeginIndex(variable) == 0) {
            throw new InvalidOperationException("Cannot remove the first variable of a composite");
        }

        variable.OwnerComposite = null;

        // The begin-index check above already threw for a foreign variable, so a keypoint is found
        // here.
        var variableKeypoint = GetVariableKeypoint(variable);
        _variableSampler.Keypoints.Remove(variableKeypoint);

        // Handlers are detached so a removed variable's later edits no longer reach this
        // composite.
        var typedVariable = (VariableType)variable;
        typedVariable.Changed -= InvokeValueChanged;
        typedVariable.KeypointAdded -= InvokeKeypointAdded;

        // The keypoint object keeps its index after removal, so listeners still receive the former
        // begin position in beats.
        DelegateUtility.SafeInvoke(VariableRemoved, variable, TimeConverter.IndexToBeats(variableKeypoint.Index));
    }

    private Keypoint<IVariable> GetVariableKeypoint(IVariable variable) {
        return _variableSampler.Keypoints.FirstOrDefault(keypoint => keypoint.Value == variable);
    }

    public void RemoveVariableAtIndex(int index) {
        var variable = GetVariableAtIndex(index);
        RemoveVariable(variable);
    }

    public void RemoveVariable(float beats) {
        RemoveVariableAtIndex(BeatsToIndex(beats));
    }


    public IVariable AddVariableToIndex(int index) {
        // Adding at an existing begin returns that variable, so repeated calls never stack
        // variables on one index.
        if (VariableExistsAtIndex(index)) {
            return GetVariableAtIndex(index);
        }

        // Without a covering variable there is no value to copy, so a default-constructed variable
        // is used.
        if (_variableSampler.Keypoints.Count == 0) {
            // composite is empty, create new variable with default value
            var variable = new VariableType();
            AddVariableToIndex(index, variable);
            return variable;
        }
        
        // Copy last value of previous variable so that the new variable starts with the corresponding value 
        // This is part of the composite invariance

        DataType previousValue = GetValueAtIndex(index);
        // With a ramp covering indices 0 to 96 that reads 0.4 at index 50, a variable added at 50
        // starts as constant 0.4.
        var newVariable = CreateVariable(previousValue);
        AddVariableToIndex(index, newVariable);

        return newVariable;
    }

    public IVariable AddVariable(float beats) {
        int index = BeatsToIndex(beats);
        return AddVariableToIndex(index);
    }

    public void AddVariable(float beats, IVariable variable) {
        AddVariableToIndex(BeatsToIndex(beats), variable);
    }

    /// <summary>
    /// AddKeypoint replaces a keypoint already at this index. VariableAdded fires before the change
    /// handlers are attached, and the cast throws InvalidCastException for a variable of another
    /// concrete type.
    /// </summary>
    public void AddVariableToIndex(int index, IVariable variable) {
        variable.OwnerComposite = this;

        if (Connector != null) {
            variable.Connector = Connector;
        }

        _variableSampler.AddKeypoint(index, variable);

        DelegateUtility.SafeInvoke(VariableAdded, variable);

        var typedVariable = (VariableType)variable;
        typedVariable.Changed += InvokeValueChanged;
        typedVariable.KeypointAdded += InvokeKeypointAdded;

        // Announces the new boundary as a keypoint at the variable's begin index.
        InvokeKeypointAdded(index);
    }

    private static int BeatsToIndex(float beats) {
        return TimeConverter.BeatsToIndex(beats);
    }

    /// <summary>
    /// Only the keypoint index changes; no add or remove events fire and the variable's own samples
    /// are untouched.
    /// </summary>
    public void MoveVariable(IVariable variable, float beginBeats) {
        var variableKeypoint = GetVariableKeypoint(variable);

        int beginIndex = BeatsToIndex(beginBeats);
        // Any existing keypoint blocks the move, including the variable's own current begin, and
        // the call only logs.
        if (_variableSampler.KeypointExistsAt(beginIndex)) {
            IEnumerable<float> begins = _variableSampler.Keypoints.Select(point => TimeConverter.IndexToBeats(point.Index));
            string listString = begins.Aggregate(String.Empty, (current, begin) => current + begin + ", ");
            DebugUtility.LogError("Attempted to move variable to " + beginBeats + " but variable already exists in the index position. Begin beats: " + listString);
            return;
        }

        // Re-adding and sorting restores the index order that floor lookups depend on.
        _variableSampler.Keypoints.Remove(variableKeypoint);
        variableKeypoint.Index = beginIndex;

        _variableSampler.Keypoints.Add(variableKeypoint);
        _variableSampler.SortSamples();
    }

    public bool VariableExistsAtIndex(int index) {
        if (_variableSampler.Keypoints.Count == 0) {
            return false;
        }

        // With variables at 0 and 96, index 96 gives true while 100 floors to begin 96 and gives
        // false.
        return GetVariableBeginIndex(index) == index;
    }

    public bool VariableExistsAt(float beats) {
        if (_variableSampler.Keypoints.Count == 0) {
            return false;
        }

        return VariableExistsAtIndex(BeatsToIndex(beats));
    }

    /// <summary>
    /// Toggles: creates a variable beginning at beats, or, if one already begins there, clears its
    /// samples after the begin.
    /// </summary>
    public void CreateOrClearVariableAt(float beats) {
        if (!VariableExistsAt(beats)) {
            AddVariable(beats);
        }
        else {
            ClearVariableAt(beats);
        }
    }

    public void ClearVariableAt(float beats) {
        var variable = GetVariableAt(beats);
        ((ISampledVariable)variable).ClearSamplesAfterBegin();
    }

    public IEnumerable<IVariable> GetVariables() {
        return _variableSampler.GetValues();
    }

    /// <summary>
    ///  composite: [begin0]-var0s0-var0s1--diff0---split0--[begin1]-var1s0s1--[end]
    /// </summary>
    public void SplitVariableAtIndex(int splitIndex) {
        // The variable covering splitIndex is cut in two; the assert requires the split to fall
        // strictly after its begin.
        var splitVariable = (SampledVariable<DataType, VariableType>)GetVariableAtIndex(splitIndex);
        int beginIndex = GetVariableBeginIndex(splitVariable);

        DebugUtility.Assert(beginIndex < splitIndex);

        // Read before any samples are moved or cleared, so it is the composite's value at the
        // split as it was before the split.
        DataType splitValue = GetValueAtIndex(splitIndex);
        var newVariable = new VariableType();

        int relativeSplitIndex = splitIndex - beginIndex;

        // move every sample that comes after the split (including the one exactly at the split) into the new variable
        foreach (Keypoint<DataType> point in splitVariable.Values.GetKeypoints()) {
            // Example: begin 10 and split 25 give relative split 15, so a sample at relative index
            // 20 lands at 5 in the new variable.
            if (point.Index >= relativeSplitIndex) {
                int newIndex = point.Index - relativeSplitIndex;
                newVariable.SetValueAtIndex(newIndex, point.Value);
            }
        }

        // The old variable ends holding the split value and drops its later samples, which now
        // live in the new variable.
        splitVariable.SetValueAtIndex(splitIndex, splitValue);
        splitVariable.Values.ClearSamplesAfter(splitIndex);

        // the following method call adds the required split value at the 0th position of the new variable
        newVariable.SetValueAtIndex(0, splitValue);

        AddVariableToIndex(splitIndex, newVariable);
    }

    public override IConnector Connector {
        get {
            return base.Connector;
        }
        set {
            base.Connector = value;
            // Every attached variable follows the composite's connector.
            foreach (IVariable variable in _variableSampler.GetValues()) {
                variable.Connector = value;
            }
        }
    }

    public IComposite Duplicate() {
        // The parameterless constructor gives an empty composite; each variable is duplicated and
        // re-added at the same begin index, so owner, connector and event wiring come from
        // AddVariableToIndex.
        var composite = new CompositeVariableType();
        foreach (var keypoint in _variableSampler.Keypoints) {
            composite.AddVariableToIndex(keypoint.Index, keypoint.Value.Duplicate());
        }
        return composite;
    }

    public override DataType GetValueAt(float beats) {
        // Beats are passed unchanged; the covering variable resolves them itself.
        return ((VariableType)GetVariableAt(beats)).GetValueAt(beats);
    }

    public override DataType GetValueAtIndex(int index) {
        return ((VariableType)GetVariableAtIndex(index)).GetValueAtIndex(index);
    }

    /// <summary>
    /// variableIndex only selects the covering variable; sampleIndex is handed to that variable
    /// unchanged.
    /// </summary>
    public DataType GetValueAtIndex(int variableIndex, int sampleIndex) {
        var variable = (VariableType)GetVariableAtIndex(variableIndex);
        return variable.GetValueAtIndex(sampleIndex);
    }

    public abstract CompositeDto Serialize();

    public void RefreshCurrentValue(int variableIndex, int sampleIndex) {
        // Always notifies, whereas UpdateCurrentValue notifies only when the value differs from
        // Value.
        InvokeValueChanged(GetValueAtIndex(variableIndex, sampleIndex));
    }

    public void UpdateCurrentValue(int variableIndex, int sampleIndex) {
        var oldValue = Value;
        var newValue = GetValueAtIndex(variableIndex, sampleIndex);
        if (!newValue.Equals(oldValue)) {
            InvokeValueChanged(newValue);
        }
    }

    /// <summary>
    /// These explicit members route interface calls to the inherited single-argument overloads of
    /// the same names.
    /// </summary>
    void IRefreshable.UpdateCurrentValue(float beats) {
        UpdateCurrentValue(beats);
    }

    void IRefreshable.UpdateCurrentValueAtIndex(int index) {
        UpdateCurrentValueAtIndex(index);
    }

    void IRefreshable.RefreshCurrentValue(float beats) {
        RefreshCurrentValue(beats);
    }

    void IRefreshable.RefreshCurrentValueAtIndex(int index) {
        RefreshCurrentValueAtIndex(index);
    }

    DataType ITypedComposite<DataType>.Value {
        get {
            return Value;
        }
    }

}
