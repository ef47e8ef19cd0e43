/// <summary>
/// Holds a brush's name and type as plain fields and recreates that brush in a track's brush list.
/// </summary>
public class BrushDto
{
    public string Name;

    public BrushType Type;

    public BrushDto()
    {        
    }

    public BrushDto(BrushModel brush)
    {
        Name = brush.Name;
        Type = brush.Type;
    }

    public void CreateBrush(TrackModel track)
    {
        track.Brushes.CreateBrush(Type, Name);
    }
}
