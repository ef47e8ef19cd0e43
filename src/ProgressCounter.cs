/// <summary>
/// Counts down from 1 to 0 until progress reaches the next multiple of a loop length.
/// </summary>
public class ProgressCounter
{
    private readonly ObservableValue<float> _counterProgress;
    /// <summary>
    /// Beat at which counting ends: the next multiple of the loop length from the start.
    /// </summary>
    private float _endProgress;
    private float _length;

    public ProgressCounter(ObservableValue<float> counterProgressObservable)
    {
        _counterProgress = counterProgressObservable;
    }

    public event Notification Completed;

    private static ProgressProvider ProgressProvider
    {
        get { return Dependencies.Get<ProgressProvider>(); }
    }

    private static float CurrentProgress
    {
        get { return ProgressProvider.ProgressBeats; }
    }

    public bool IsCounting { get; private set; }

    public void BeginCounting(float loopLength)
    {
        ProgressProvider.ProgressChanged += ProgressChanged;
        ProgressProvider.ProgressWrapped += ProgressWrapped;

        _endProgress = MathUtility.GetNextMultiple(CurrentProgress, loopLength);
        // Beats remaining at the start, used as the divisor that maps the remaining beats onto
        // 1..0; e.g. progress 5 with loop length 4 gives end 8 and length 3.
        _length = _endProgress - CurrentProgress;

        IsCounting = true;
    }

    public void EndCounting()
    {
        ProgressProvider.ProgressChanged -= ProgressChanged;
        ProgressProvider.ProgressWrapped -= ProgressWrapped;

        IsCounting = false;
    }

    private void ProgressChanged()
    {
        // Fraction still remaining; e.g. at beat 6.5 with end 8 and length 3 this is 0.5.
        var progress = (_endProgress - CurrentProgress) / _length;
        // Above 1 progress has jumped back, as at a wrap, whose change comes before the wrap event.
        if (progress <= 0f || progress > 1f)
        {
            CompleteCounting();
        }
        else
        {
            _counterProgress.Value = progress;
        }
    }

    private void ProgressWrapped()
    {
        CompleteCounting();
    }

    private void CompleteCounting()
    {
        // Unsubscribes before raising Completed, so a handler can call BeginCounting again without
        // subscribing twice.
        EndCounting();
        DelegateUtility.SafeInvoke(Completed);
    }
}
