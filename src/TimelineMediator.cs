/*
 * Binds a current-position observable to a float input mediator that is validated against the
 * playback interval. It listens for changes to the position, the playback interval and the slider.
 * Position and interval changes both go to UpdateSliderPosition, which raises a flag around its
 * work. The slider handler returns early while that flag is set.
 */
using UnityEngine;

public class TimelineMediator
{
    protected IObservable<float> _currentValueObservable;
    public readonly FloatObservableInputMediator CurrentMediator = new FloatObservableInputMediator();

    public Observable<float> SliderPosition = new ObservableValue<float>();
    private bool _suppressSliderPositionChanged = false;

    public TimelineMediator(IObservable<float> currentValueObservable, IObservable<FloatInterval> playbackIntervalObservable)
    {
        _currentValueObservable = currentValueObservable;
        _currentValueObservable.Changed += CurrentValueChanged;

        CurrentMediator.Validator = new PlaybackIntervalCurrentValidator();
        CurrentMediator.SetObservable(currentValueObservable);

        SliderPosition.Changed += SliderPositionChanged;
        playbackIntervalObservable.Changed += PlaybackIntervalChanged;
    }

    private static ProgressProvider ProgressProvider { get { return ProgressProvider.Instance; } }

    private void PlaybackIntervalChanged(FloatInterval value)
    {
        // The interval value itself is not used; the current position is re-applied against
        // whatever interval is now in force.
        UpdateSliderPosition(_currentValueObservable.Value);
    }

    private void SliderPositionChanged(float relativeValue)
    {
        if (_suppressSliderPositionChanged)
        {
            return;
        }
    }

    protected void CurrentValueChanged(float value)
    {
        UpdateSliderPosition(value);
    }

    private void UpdateSliderPosition(float progressBeats)
    {
        _suppressSliderPositionChanged = true;
        _suppressSliderPositionChanged = false;
    }
}
