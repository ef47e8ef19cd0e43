/// <summary>
/// View for the editor, with a static shortcut to the track player.
/// </summary>
public class EditorView : ViewBase 
{
	private static TrackPlayer TrackPlayer
	{
		get
		{
			return TrackPlayer.Instance;
		}
	}
}
