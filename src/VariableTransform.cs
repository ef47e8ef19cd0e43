/// <summary>
/// Maps raw connector values to the values shown to the user and to a 0..1 slider range.
/// </summary>
public interface VariableTransform
{
    void SetScale(float min, float max);
    float RelativeToRaw(float relative);
    float RawToRelative(float raw);
    float RawToPresentation(float raw);
    float PresentationToRaw(float presentation);
}
