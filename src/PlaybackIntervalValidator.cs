public abstract class PlaybackIntervalValidator : FloatInputValidator {

    protected PlaybackIntervalValidator () { }

    protected static ObservableFloatInterval PlaybackInterval {
        get { return IndexedSingletonDependency<ProgressProvider, ProgressProvider>.Instance.PlaybackInterval; }
    }
}
