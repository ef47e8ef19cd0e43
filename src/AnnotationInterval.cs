/// <summary>
/// One named section of a soundtrack, from its begin to its end in beats.
/// </summary>
public class AnnotationInterval : INamed
{
    private readonly int _index;
    private readonly string _name;
    private readonly float _begin;

    public AnnotationInterval(SoundtrackAnnotation owner, int index, string name, float begin, float end)
    {
        Owner = owner;
        _index = index;
        _name = name;
        _begin = begin;
        End = end;
    }

    public SoundtrackAnnotation Owner { get; private set; }

    public float End { get; private set; }

    public float Length
    {
        get { return End - _begin; }
    }

    public float GetBegin()
    {
        return _begin;
    }

    /// <summary>
    /// The position of the section in its annotation, from 0.
    /// </summary>
    public int GetIntervalIndex()
    {
        return _index;
    }

    public string GetName()
    {
        return _name;
    }
}
