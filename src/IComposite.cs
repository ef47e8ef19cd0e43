/*
 * The contract for a connector's value timeline: variables placed by beats or by index, with
 * lookup, moving, splitting, removal and serialization. ConnectorBase assigns itself as Connector
 * whenever it takes a composite.
 */
using System.Collections.Generic;

/// <summary>
/// A chain of variables, each covering the indices from its begin index up to the next one.
/// </summary>
public interface IComposite : IRefreshable
{
    event Notification<IVariable> VariableAdded;
    event Notification<IVariable, float> VariableRemoved;

    /// <summary>
    /// ConnectorBase sets this on every composite it is given.
    /// </summary>
    IConnector Connector { get; set; }

    IVariable AddVariable(float beats);
    void AddVariable(float beats, IVariable variable);
    void AddVariableToIndex(int index, IVariable variable);
    void ClearVariableAt(float beats);
    void CreateOrClearVariableAt(float beats);
    IComposite Duplicate();
    Keypoint<IVariable>[] GetKeypoints();
    IVariable GetFirstVariable();
    IVariable GetNextVariable(float progressBeats);
    IVariable GetVariableAt(float beats);
    IVariable GetVariableAtIndex(int index);
    int GetVariableBeginIndex(int index);
    int GetVariableBeginIndex(IVariable variable);
    float GetVariableBeginPosition(IVariable variable);
    IEnumerable<float> GetVariablePositions();
    void MoveVariable(IVariable variable, float beginBeats);
    void RefreshCurrentValue(int variableIndex, int sampleIndex);
    void RemoveVariableAtIndex(int index);
    /// <summary>
    /// ConnectorBase.UsesDefault compares this output, as unindented JSON, with the output of a
    /// fresh default composite.
    /// </summary>
    CompositeDto Serialize();
    void SplitVariableAtIndex(int splitIndex);
}
