/*
 * Connects the timeline slider to beat progress and the playback interval before the base binder
 * initializes.
 */
using UnityEngine;

public class PlaybackTimelineBinder : EditorBinder
{
	public LabeledSliderControl TimelineSlider;

	public override void Initialize()
	{
		TimelineSlider.Initialize(new ProgressBeatsObservable(), ProgressProvider.PlaybackInterval);
		base.Initialize();
    }
}
