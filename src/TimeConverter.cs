/*
 * Converts between beats, seconds and sample frame indices at a fixed rate of 30 samples per
 * second. Beats follow the progress provider's current tempo. Conversions from beats to an index
 * floor or ceil with a small tolerance, so a value that float error has pushed a hair off a frame
 * boundary still lands on that frame.
 */
using UnityEngine;

public static class TimeConverter {
    public const float SamplingFrequency = 30f;
    public const float SamplingInterval = 1f / SamplingFrequency;
    public const float DefaultBpm = 60f;

    public static float BeatsPerMinute {
        get { return ProgressProvider.Instance.BeatsPerMinute.Value; }
        set { ProgressProvider.Instance.BeatsPerMinute.Value = value; }
    }

    public static float BeatsToSeconds (float beats) {
        return MathUtility.BeatsToSeconds(beats, BeatsPerMinute);
    }

    public static float SecondsToBeats (float seconds) {
        return MathUtility.SecondsToBeats(seconds, BeatsPerMinute);
    }

    public static float IndexToBeats (int frameIndex) {
        return SecondsToBeats(IndexToSeconds(frameIndex));
    }

    public static int BeatsToIndex (float beats) {
        // Zero goes straight to frame 0.
        if (beats == 0) return 0;

        var seconds = BeatsToSeconds(beats);
        var frames = seconds / SamplingInterval;
        // Example: 14.99998 frames plus the 0.00005 tolerance is 15.00003, which floors to 15
        // rather than 14.
        return Mathf.FloorToInt(frames + 0.00005f);
    }

    /// <summary>
    /// Snaps beats down to the start of the frame that contains them.
    /// </summary>
    public static float GetSampledBeats (float beats) {
        var index = BeatsToIndex(beats);
        return IndexToBeats(index);
    }

    /// <summary>
    /// Gives the start of the frame after the one containing these beats, in beats.
    /// </summary>
    public static float GetNextIndexAsBeats (float beats) {
        var index = BeatsToIndex(beats);
        return IndexToBeats(index + 1);
    }

    public static int BeatsToIndexRoundUp (float beats) {
        if (beats == 0) return 0;
        // The tolerance is subtracted here, so 15.00002 frames ceils to 15 rather than 16.
        return Mathf.CeilToInt(BeatsToSeconds(beats) / SamplingInterval - 0.00005f);
    }

    public static int SecondsToIndex (float seconds) {
        // Rounds to the nearest frame, unlike the beat conversions, which floor or ceil.
        return Mathf.RoundToInt(SamplingFrequency * seconds);
    }

    public static float IndexToSeconds (int frameIndex) {
        return SamplingInterval * frameIndex;
    }
}
