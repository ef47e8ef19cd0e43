/*
 * Lays out interval items along the track as fractions of its length in beats. Each item is placed
 * when added and placed again whenever its interval changes.
 */
using UnityEngine;

public class IntervalsListControl : ListControl
{
	private static float PlaybackLength { get { return TrackPlayer.Instance.Track.Metadata.LengthBeats.Value; } }

	public override void Add(IScrollListItem item)
	{
		base.Add(item);

		var intervalItem = (IntervalListItem)item;
		var interval = intervalItem.Item;

		interval.Changed += () => { UpdateIntervalControl(item, interval); };
		UpdateIntervalControl(item, interval);
		Panel.MakePixelPerfect(true);
    }

	private void UpdateIntervalControl(IScrollListItem item, ObservableFloatInterval interval)
	{
		// For example, an interval from 16 to 24 in a 64-beat track gives begin 0.25 and length
		// 0.125.
		float relativeLength = interval.Length / PlaybackLength;
		float relativeBegin = interval.Begin.Value / PlaybackLength;
		SetProportional(item, relativeBegin, relativeLength);
	}
}
