/// <summary>
/// Accepts a playback position only when the current playback interval contains it.
/// </summary>
public class PlaybackIntervalCurrentValidator : PlaybackIntervalValidator {

    public PlaybackIntervalCurrentValidator () { }

    public override bool Validate (float playbackCurrent) {
		return PlaybackInterval.Contains(playbackCurrent);
	}
}
