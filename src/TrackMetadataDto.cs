/// <summary>
/// Flat serialized form of track metadata; DateModified is a number that TrackMetadata parses into
/// a DateTime.
/// </summary>
public class TrackMetadataDto
{
	public int FormatVersion;
	public string DerivedFromId;
	public string CreatorId;
	public string Name;
	public int TrackVersion;
	public string Soundtrack;
	public long DateModified;
	public float LengthBeats;
	public float Bpm;
	public string[] SharedTo;
	public string Comments;
}
