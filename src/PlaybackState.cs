/// <summary>
/// The three playback states, one of which holds at a time.
/// </summary>
public enum PlaybackState {
	Stopped,
	Playing,
	Paused
}
