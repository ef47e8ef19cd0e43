/*
 * Keeps the timeline sliders and annotation list in step with the track. Each load binds the
 * playback interval slider and refills the list from the soundtrack's annotation intervals;
 * unloading resets that slider.
 */
using UnityEngine;

public class TimelineBinder : EditorBinder
{
	public IntervalSliderControl PlaybackIntervalSlider;
	public IntervalSliderControl VariableIntervalSlider;

	public SliderControl PlaybackFillerSlider;

	public AnnotationListControl AnnotationsList;

	private static EditorPlaybackManager PlaybackManager { get { return EditorPlaybackManager.Instance; } }

	private AnnotationsListMediator _mediator;

	public override void Initialize()
	{
		base.Initialize();

		TrackPlayer.Loaded += TrackLoaded;
		TrackPlayer.Unloading += TrackUnloading;

		// Initialize annotations list
		_mediator = new AnnotationsListMediator();
		_mediator.SetSelectionObservable(PlaybackManager.SelectedAnnotation);        // send the selection from the list to the manager
		AnnotationsList.SetMediator(_mediator);

		// The filler slider follows beat progress within the playback interval from the start,
		// independent of track loads.
		PlaybackFillerSlider.Initialize(new ProgressBeatsObservable(), ProgressProvider.Instance.PlaybackInterval);

	}

	private void TrackLoaded(TrackModel track)
	{
		PlaybackIntervalSlider.SetInterval(EditorBinder.ProgressProvider.PlaybackInterval);

		// update annotations list
		_mediator.ClearItems();
		if (track.Soundtrack != null)
		{
			var annotation = track.Soundtrack.Annotation;
			if (annotation != null)
			{
				_mediator.AddItems(annotation.GetIntervals());
			}
		}
	}

	private void TrackUnloading(TrackModel value)
	{
		PlaybackIntervalSlider.ResetInterval();
	}
}
