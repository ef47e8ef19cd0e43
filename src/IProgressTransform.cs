/// <summary>
/// Maps playback progress to transformed progress, can loop, and can be duplicated or serialized to
/// a DTO.
/// </summary>
public interface IProgressTransform
{
    ProgressTransformType TransformType { get; }
    bool IsLooping { get; }

    float TransformProgress(float progress);
    float GetLoopLength();
    IProgressTransform Duplicate();
    bool IsDefault();
    ProgressTransformDto Serialize();
}
