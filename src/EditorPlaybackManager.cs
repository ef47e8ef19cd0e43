/*
 * Keeps the editor's playback interval in step with the selected annotation, the loaded track's
 * length and a composite's variables. The constructor hooks track loading and unloading and
 * changes to SelectedAnnotation. Picking an annotation writes its begin and end into the shared
 * interval that ProgressProvider holds. A change to a loaded track's beat length asks the track
 * player to reset the interval to the track length. Next and previous selection walk the current
 * soundtrack's annotation and do nothing when no track or soundtrack is loaded.
 */
using System;

public class PlaybackModelState
{
    public FloatInterval PlaybackInterval { get; set; }
}

public class EditorPlaybackManager : SingletonDependency<EditorPlaybackManager>
{
    public readonly Observable<AnnotationInterval> SelectedAnnotation = new ObservableReference<AnnotationInterval>();

    public EditorPlaybackManager()
    {
        TrackPlayer.Loading += TrackLoading;
        TrackPlayer.Unloading += TrackUnloading;
        SelectedAnnotation.Changed += AnnotationIntervalChanged;
    }

    private static ProgressProvider ProgressProvider
    {
        get { return ProgressProvider.Instance; }
    }

    public ObservableFloatInterval PlaybackInterval
    {
        get { return ProgressProvider.PlaybackInterval; }
    }

    private static TrackPlayer TrackPlayer
    {
        get { return TrackPlayer.Instance; }
    }

    private void AnnotationIntervalChanged(AnnotationInterval interval)
    {
        PlaybackInterval.Update(interval.GetBegin(), interval.End);
    }

    public void UpdateRecordingPlaybackInterval(IComposite composite)
    {
        PlaybackInterval.Update(GetRecordingPlaybackInterval(composite));
    }

    /// <summary>
    /// Shortens the end so that recording stops where the variable from GetNextVariable(begin)
    /// begins. For example, an interval of 2 to 10 with that variable beginning at 6 gives 2 to 6,
    /// and one beginning at 12 leaves 2 to 10. With no such variable the interval is returned
    /// unchanged.
    /// </summary>
    public IFloatInterval GetRecordingPlaybackInterval(IComposite composite)
    {
        var begin = PlaybackInterval.Begin.Value;
        var end = PlaybackInterval.End.Value;
        var nextVariable = composite.GetNextVariable(begin);
        if (nextVariable != null)
        {
            var variableBeginTime = composite.GetVariableBeginPosition(nextVariable);
            end = Math.Min(end, variableBeginTime);
        }
        return new FloatInterval(begin, end);
    }

    void TrackLoading(TrackModel track)
    {
        track.Metadata.LengthBeats.Changed += TrackLengthChanged;
    }

    void TrackUnloading(TrackModel track)
    {
        // Removing the handler on unload keeps a track that is no longer loaded from resetting the
        // playback interval.
        track.Metadata.LengthBeats.Changed -= TrackLengthChanged;
    }

    void TrackLengthChanged(float length)
    {
        TrackPlayer.SetPlaybackIntervalToTrackLength();
    }

    private static SoundtrackAnnotation Annotation
    {
        get
        {
            if (TrackPlayer.Track != null && TrackPlayer.Track.Soundtrack != null)
            {
                return TrackPlayer.Track.Soundtrack.Annotation;
            }
            return null;
        }
    }

    public void SelectNextOrFirstAnnotation()
    {
        if (Annotation == null)
        {
            return;
        }

        // With nothing selected this starts at interval 0; otherwise GetNextInterval decides which
        // interval follows the current one.
        SelectedAnnotation.Value = SelectedAnnotation.Value == null
            ? Annotation.GetInterval(0)
            : Annotation.GetNextInterval(SelectedAnnotation.Value);
    }

    public void SelectPreviousOrLastAnnotation()
    {
        if (Annotation == null)
        {
            return;
        }

        var lastInterval = Annotation.GetInterval(Annotation.IntervalsCount - 1);
        SelectedAnnotation.Value = SelectedAnnotation.Value == null
            ? lastInterval
            : Annotation.GetPreviousInterval(SelectedAnnotation.Value);
    }
}
