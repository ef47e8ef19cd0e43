/*
 * Stores a variable's data in a SamplerChannel and builds the typed value access on top of it. The
 * constructor links the channel back to the variable and relays the channel's Changed event as the
 * variable's value change. Methods that take composite-wide indices subtract the composite offset
 * before touching the channel, and GetKeyIndices adds it back. When the channel is empty, reads
 * fall back to the connector's default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;

/// <summary>
/// A SampledVariable is a typed variable that provides an implementation for accessing and setting sampled data.
/// </summary>
public abstract class SampledVariable<DataType, VariableType> : Variable<DataType>, ISampledVariable, ITypedSampledVariable<DataType> 
    where VariableType : SampledVariable<DataType, VariableType>, new()
    where DataType : IEquatable<DataType> {

    protected SampledVariable() {
        // The channel must exist before the back-reference and the Changed relay are set, and
        // before any value is written.
        Values = CreateSamplerChannel();
        Values.Variable = this;
        Values.Changed += InvokeValueChanged;
    }

    /// <summary>
    /// Chains to the parameterless constructor so the channel is ready before the initial value is
    /// stored.
    /// </summary>
    protected SampledVariable(DataType initialValue) : this() {
        SetInitialValue(initialValue);
    }

    protected void SetInitialValue(DataType initialValue) {
        Values.SetConstant(initialValue);
        Value = initialValue;
    }

    public override void SetConstant(DataType value) {
        Values.SetConstant(value);
        RefreshDefaultValue();
    }

    public override DataType GetConstant() {
        return Values.GetConstant();
    }

    /// <summary>
    /// Every write raises KeypointAdded with the same index, which is what an owning composite
    /// listens to.
    /// </summary>
    protected sealed override void SetValueWithoutValueUpdate(int index, DataType value) {
        Values.SetValueAtIndex(index, value);
        InvokeKeypointAdded(index);
    }

    public DataType GetInitialValue() {
        return GetValueAtIndex(0);
    }

    public SamplerChannel<DataType> Values { get; protected set; }
    protected virtual SamplerChannel<DataType> CreateSamplerChannel () {
        return new SamplerChannel<DataType>();
    }

    /// <summary>
    /// Besides clearing the samples, resets the transform to Linear, so a cleared variable no
    /// longer loops.
    /// </summary>
    public void ClearSamplesAfterBegin() {
        Values.ClearSamplesAfterBegin();
        SetTransformType(ProgressTransformType.Linear);
    }

    public IEnumerable<int> GetKeyIndices() {
        // Example: offset 96 and normalized key 4 give composite index 100; SampleExistsAt and
        // RemoveSample subtract it again.
        int compositeOffset = GetCompositeOffsetIndex();
        return Values.GetNormalizedKeyIndices().Select(index => index + compositeOffset);
    }

    public bool SampleExistsAt(int index) {
        return Values.SampleExistsAt(index - GetCompositeOffsetIndex());
    }

    public void RemoveSample(int index) {
        Values.RemoveSampleAt(index - GetCompositeOffsetIndex());
    }

    /// <summary>
    /// Unlike the parameterless overload, this one leaves the progress transform unchanged.
    /// </summary>
    public void ClearSamplesAfterBegin(IFloatInterval interval) {
        Values.ClearSamplesAfterBegin(interval);
    }

    public override IVariable Duplicate() {
        // Copies only the transform and the samples; owner and connector are assigned once a
        // composite adds the copy.
        var duplicate = new VariableType {
            // we have to wrap transform in transform dto, because transforms are currently only value objects.
            // in the future, we may consider making them reference objects and simplify the code here
            ProgressTransform = ProgressTransform.Duplicate()
        };

        duplicate.Values.CopySamplesFrom(Values);

        return duplicate;
    }

    protected override void SetChannelDefaults() {
        // The cast throws unless the connector's type matches DataType.
        var connector = (Connector<DataType>)Connector;
        Values.DefaultValue = connector.DefaultValue;
    }
    

    protected bool IsEmpty() {
        return Values.IsEmpty();
    }

    public sealed override bool IsConstant() {
        return Values.IsConstant();
    }
	
	public override DataType GetValueAt(float beats) {
		return GetValueAtIndex(TimeConverter.BeatsToIndex(beats));
	}

    public override DataType GetValueAtIndex(int index) {
        // With no samples, the connector's default is returned instead of asking the channel.
        if (IsEmpty()) {
            return GetDefault();
        }

        return Values.GetValueAtIndex(index);
    }

    protected virtual DataType GetDefault() {
        var connector = (ITypedConnector<DataType>)Connector;
        return connector.DefaultValue;
    }

    public override bool IsSampled() {
        return !IsConstant();
    }

    event Notification<DataType> ITypedSampledVariable<DataType>.Changed {
        add { Changed += value; }
        remove { Changed -= value; }
    }

    DataType ITypedSampledVariable<DataType>.Value {
        get {
            return Value;
        }
    }
}
