/// <summary>
/// Accepts a new playback begin only when it is strictly before the current interval's end.
/// </summary>
public class PlaybackIntervalBeginValidator : PlaybackIntervalValidator {

    public PlaybackIntervalBeginValidator () { }

	public override bool Validate (float playbackBegin) {
		return playbackBegin < PlaybackInterval.GetEnd();
	}
}
