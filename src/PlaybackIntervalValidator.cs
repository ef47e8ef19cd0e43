/// <summary>
/// Base for float validators that check a value against the progress provider's shared playback
/// interval.
/// </summary>
public abstract class PlaybackIntervalValidator : FloatInputValidator {

    protected PlaybackIntervalValidator () { }

    protected static ObservableFloatInterval PlaybackInterval {
        get { return ProgressProvider.Instance.PlaybackInterval; }
    }
}
