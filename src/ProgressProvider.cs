/*
 * Holds the playback position in beats and keeps frame indices in step with it. Setting
 * ProgressBeats records the step, recomputes FrameIndex and ActiveIndex and raises
 * ProgressChanged. An outside write to FrameIndex converts the index back to beats, while a
 * suppression flag stops the provider's own index updates from looping back. Stepping past the
 * playback interval's end wraps the position and raises events around the jump.
 */
using UnityEngine;

public class ProgressProvider : SingletonDependency<ProgressProvider>
{
	public const float SamplingFrequency = 30;
	/// <summary>
	/// 1/30 s, about 0.0333 s, the fixed step of offline rendering.
	/// </summary>
	public const float SamplingInterval = 1 / SamplingFrequency;
	private float _progressBeats;
	private bool _suppressIndexChanged;

	public readonly ObservableFloatInterval PlaybackInterval = new ObservableFloatInterval(0, 4);
	public readonly Observable<float> BeatsPerMinute = new ObservableValue<float>(60);
	public readonly Observable<int> ActiveIndex = new ObservableValue<int>();
	public readonly Observable<int> FrameIndex = new ObservableValue<int>();

	public ProgressProvider()
	{
		PlaybackInterval.Update(0, 4);
		PlaybackInterval.Changed += PlaybackIntervalChanged;
		FrameIndex.Changed += FrameIndexChanged;
	}

	public event Notification ProgressChanged;
	/// <summary>
	/// Invoked after wrapping.
	/// </summary>
	public event Notification ProgressWrapped;
	/// <summary>
	/// Invoked before wrapping.
	/// </summary>
	public event Notification ProgressWrapping;

	private void PlaybackIntervalChanged()
	{
		// A position that ContainsBeforeEnd rejects jumps to the new begin; indices are recomputed
		// either way, since the end index may have changed.
		if (!PlaybackInterval.ContainsBeforeEnd(ProgressBeats))
		{
			ProgressBeats = PlaybackInterval.Begin.Value;
		}
		UpdateIndices();
	}

	public float MaxLengthBeats { get; set; }

	public float GetBeatsPerMinute()
	{
		return BeatsPerMinute.Value;
	}

	public float ProgressStepBeats { get; private set; }

	public float BeatsToSeconds(float beats)
	{
		return TimeConverter.BeatsToSeconds(beats);
	}

	public float SecondsToBeats(float seconds)
	{
		return TimeConverter.SecondsToBeats(seconds);
	}

	public void RestartPlayback()
	{
		ProgressBeats = PlaybackInterval.GetBegin();
	}

	public float ProgressBeats
	{
		get { return _progressBeats; }
		set
		{
			DebugUtility.Assert(value >= 0, "Beats must be nonnegative");
			// An equal value returns early, so no event fires and ProgressStepBeats keeps the
			// previous step.
			if (_progressBeats == value)
			{
				return;
			}
			ProgressStepBeats = value - _progressBeats;
			_progressBeats = value;
			UpdateIndices();

			ProgressChanged.SafeInvoke();
		}
	}

	private void UpdateIndices()
	{
		_suppressIndexChanged = true;
		var newFrameIndex = TimeConverter.BeatsToIndex(_progressBeats);
		FrameIndex.Value = newFrameIndex;
		// At the playback end the active index is the previous frame, e.g. with end index 120 a
		// position on frame 120 reports 119.
		ActiveIndex.Value = GetPlaybackEndIndex() == newFrameIndex ? newFrameIndex - 1 : newFrameIndex;
		_suppressIndexChanged = false;
	}

	private void FrameIndexChanged(int index)
	{
		if (_suppressIndexChanged)
		{
			return;
		}
		ProgressBeats = TimeConverter.IndexToBeats(index);
	}

	public int GetActiveIndex()
	{
		return ActiveIndex.Value;
	}

	public int GetFrameIndex()
	{
		return FrameIndex.Value;
	}

	public float GetSeconds()
	{
		return BeatsToSeconds(ProgressBeats);
	}

	public float GetBeats()
	{
		return ProgressBeats;
	}

	private void WrapPlayback(float remainderBeats)
	{
		ProgressWrapping.SafeInvoke();
		ProgressBeats = remainderBeats;
		ProgressWrapped.SafeInvoke();
	}

	public void IncrementSeconds(float incrementSeconds)
	{
		DebugUtility.Assert(incrementSeconds >= 0);
		IncrementBeats(SecondsToBeats(incrementSeconds));
	}

	public void IncrementBeats(float incrementBeats)
	{
		// Only a step beyond the end wraps, e.g. interval 0 to 4 at 3.9 beats plus 0.2 wraps,
		// while plus exactly 0.1 lands on 4 without wrapping.
		var timeToEnd = PlaybackInterval.GetEnd() - ProgressBeats;
		if (incrementBeats > timeToEnd)
		{
			var wrappedBeats = PlaybackInterval.WrapToRange(ProgressBeats + incrementBeats);
			WrapPlayback(wrappedBeats);
		}
		else
		{
			ProgressBeats += incrementBeats;
		}
	}

	public bool IsAtBeginOfInterval()
	{
		return GetActiveIndex() == GetPlaybackBeginIndex();
	}

	public int GetPlaybackBeginIndex()
	{
		return TimeConverter.BeatsToIndex(PlaybackInterval.GetBegin());
	}

	public int GetPlaybackEndIndex()
	{
		return TimeConverter.BeatsToIndex(PlaybackInterval.GetEnd());
	}
}
