/// <summary>
/// Animatable value behind a connector. It belongs to a composite, maps progress through a
/// transform, and can be duplicated or serialized. It reports each added keypoint by index.
/// </summary>
public interface IVariable : IRefreshable
{
    event Notification<int> KeypointAdded;

    IConnector Connector { get; set; }
    IComposite OwnerComposite { get; set; }
    IProgressTransform ProgressTransform { get; set; }

    IVariable Duplicate();
    float GetCompositeOffset();
    int GetCompositeOffsetIndex();
    bool IsConstant();
    void SetLoopLength(float loopLength);
    void SetTransformType(ProgressTransformType transformType);
    VariableDto Serialize();
}
