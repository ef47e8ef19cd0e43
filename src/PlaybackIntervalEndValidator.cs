/// <summary>
/// Accepts a new playback end only when it is strictly after the current interval's begin.
/// </summary>
public class PlaybackIntervalEndValidator : PlaybackIntervalValidator {

    public PlaybackIntervalEndValidator () { }

    public override bool Validate (float playbackEnd) {
		return PlaybackInterval.GetBegin() < playbackEnd;
	}
}
