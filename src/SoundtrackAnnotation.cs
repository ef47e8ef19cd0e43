using System.Collections.Generic;

/// <summary>
/// The named sections of a soundtrack in beats, in order. Next and previous wrap around at the
/// ends.
/// </summary>
public class SoundtrackAnnotation
{
    private readonly List<AnnotationInterval> _intervals = new List<AnnotationInterval>();

    public SoundtrackAnnotation(float length)
    {
        Length = length;
    }

    /// <summary>
    /// The soundtrack's length in beats.
    /// </summary>
    public float Length { get; private set; }

    public int IntervalsCount
    {
        get { return _intervals.Count; }
    }

    public void AddInterval(string name, float begin, float end)
    {
        _intervals.Add(new AnnotationInterval(this, _intervals.Count, name, begin, end));
    }

    public AnnotationInterval GetInterval(int index)
    {
        return _intervals[index];
    }

    public AnnotationInterval GetNextInterval(AnnotationInterval interval)
    {
        return _intervals[(interval.GetIntervalIndex() + 1) % _intervals.Count];
    }

    public AnnotationInterval GetPreviousInterval(AnnotationInterval interval)
    {
        return _intervals[(interval.GetIntervalIndex() + _intervals.Count - 1) % _intervals.Count];
    }

    public IEnumerable<AnnotationInterval> GetIntervals()
    {
        return _intervals;
    }
}
