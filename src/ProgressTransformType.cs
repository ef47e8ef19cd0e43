/// <summary>
/// How progress is mapped: straight through, repeating, or back and forth.
/// </summary>
public enum ProgressTransformType
{
    Linear,
    Repeat,
    PingPong
}
