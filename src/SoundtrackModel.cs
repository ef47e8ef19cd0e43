/// <summary>
/// A soundtrack on the server; its short code is its asset id and names its audio file.
/// </summary>
public class SoundtrackModel : INamed, IAsset
{
    public SoundtrackModel(string shortCode, string name, float bpm, float lengthBeats, SoundtrackAnnotation annotation)
    {
        ShortCode = shortCode;
        Name = name;
        Bpm = bpm;
        LengthBeats = lengthBeats;
        Annotation = annotation;
    }

    public string ShortCode { get; private set; }

    public string Name { get; private set; }

    public float Bpm { get; private set; }

    public float LengthBeats { get; private set; }

    /// <summary>
    /// The sections of the soundtrack; null when it has none.
    /// </summary>
    public SoundtrackAnnotation Annotation { get; private set; }

    public string GetName()
    {
        return Name;
    }

    public string GetAssetId()
    {
        return ShortCode;
    }
}
