/*
 * Holds the current TrackModel and turns ProgressProvider's active-index steps into rendered
 * feedback frames. Setting Track unhooks the old track and raises Unloading. It then hands the new
 * track to TrackStateController, pushes tempo and length into ProgressProvider, raises Loading and
 * Loaded, and publishes the track through its observable. Each index change renders the frames
 * passed since the last one through FeedbackCamera, then advances the track state. Playback only
 * advances time while State is Playing.
 */
using System;

public class TrackPlayer : SingletonDependency<TrackPlayer>
{
    public const float FeedbackUpdateInterval = ProgressProvider.SamplingInterval;
    private TrackModel _track;
    private readonly Observable<TrackModel> _trackObservable;
    private float _playbackLoopLengthBeats;
    /// <summary>
    /// Last frame index whose feedback was rendered; SynchronizeFeedback continues from the frame
    /// after it.
    /// </summary>
    private int _previousFeedbackFrameIndex;
    public Notification RenderingFeedbackFrame;
    public readonly ObservableValue<PlaybackState> State = new ObservableValue<PlaybackState>();
    private readonly TrackStateController _trackStateController = new TrackStateController();
    public TrackPlayer()
    {
        ClearFeedbackOnRestart = true;
        ProgressProvider.ActiveIndex.Changed += ActiveIndexChanged;
        // SetCurrentTrack is handed to the observable, and when it runs it goes through the Track
        // setter like any other assignment.
        _trackObservable = new ObservableReference<TrackModel>(false, null, SetCurrentTrack);
    }
    public event Notification<TrackModel> Loading;
    public event Notification<TrackModel> Loaded;
    public event Notification<TrackModel> Unloading;
    private static ProgressProvider ProgressProvider
    {
        get
        {
            return ProgressProvider.Instance;
        }
    }
    private void SetCurrentTrack(TrackModel track)
    {
        Track = track;
    }
    public Observable<TrackModel> GetTrackObservable()
    {
        return _trackObservable;
    }
    public TrackModel Track
    {
        get
        {
            return _track;
        }
        set
        {
            // Assigning the track already held does nothing, so Unloading, Loading and Loaded are
            // not raised again for it.
            if (value == _track)
            {
                return;
            }
            // Clearing connector subscriptions and raising Unloading both use the outgoing track,
            // so they must run before _track is replaced.
            if (IsActive())
            {
                ClearConnectorSubscriptions();
                DelegateUtility.SafeInvoke(Unloading, _track);
            }
            _track = value;
            _trackStateController.Track = _track;
            // Assigning null only unloads: ProgressProvider settings and the observable keep their
            // previous values, and no Loading or Loaded is raised.
            if (_track != null)
            {
                ProgressProvider.BeatsPerMinute.Value = _track.Metadata.BeatsPerMinute;
                ProgressProvider.MaxLengthBeats = Track.Metadata.LengthBeats.Value;
                // Runs after _track is assigned because it reads the new Track's length.
                SetPlaybackIntervalToTrackLength();
                DelegateUtility.SafeInvoke(Loading, _track);
                DelegateUtility.SafeInvoke(Loaded, _track);
                _trackObservable.Value = _track;
            }
        }
    }
    private void ClearConnectorSubscriptions()
    {
        foreach (VariableGroup group in _track.VariableGroups)
        {
            group.ClearSubscriptions();
        }
    }
    public TrackStateModel TrackState
    {
        get
        {
            // Null whenever no track is loaded.
            return (!IsActive()) ? null : Track.CurrentState;
        }
    }
    private bool IsActive()
    {
        return Track != null;
    }
    public bool IsPlaying()
    {
        return IsActive() && State.Value == PlaybackState.Playing;
    }
    public void Play(TrackModel track)
    {
        Track = track;
        Play();
    }
    public void Play()
    {
        // Restarts progress at frame 0 and resets the catch-up position to match.
        _previousFeedbackFrameIndex = 0;
        ProgressProvider.ProgressBeats = 0f;
        // The first render moves FeedbackGroup and the other variables to index 0 before
        // ClearFeedback reads the background colour from FeedbackGroup. The second render draws
        // frame 0 onto the cleared target.
        RenderFeedbackFrame(0);
        ClearFeedback();
        RenderFeedbackFrame(0);
        State.Value = PlaybackState.Playing;
    }
    public void SetPlaybackIntervalToTrackLength()
    {
        ProgressProvider.PlaybackInterval.Update(0f, Track.GetLengthBeats());
    }
    public void Stop()
    {
        State.Value = PlaybackState.Paused;
    }
    public void TogglePlayback()
    {
        // Resumes from the current position without resetting progress, unlike Play; any state
        // other than Paused becomes Paused.
        if (State.Value == PlaybackState.Paused)
        {
            State.Value = PlaybackState.Playing;
        }
        else
        {
            Stop();
        }
    }
    private void ActiveIndexChanged(int index)
    {
        if (IsActive())
        {
            SynchronizeFeedback(index);
            _trackStateController.UpdateActiveIndex(index);
            // Reaching index 0 again clears the feedback, but only when ClearFeedbackOnRestart is
            // set and a camera is attached.
            if (index == 0)
            {
                ClearFeedback();
            }
        }
    }
    public bool ClearFeedbackOnRestart { get; set; }
    private void ClearFeedback()
    {
        if (FeedbackCamera == null || !ClearFeedbackOnRestart)
        {
            return;
        }
        RgbaColor backgroundColor = Track.FeedbackGroup.GetBackgroundColor();
        FeedbackCamera.Clear(backgroundColor);
    }
    private void SynchronizeFeedback(int currentFrame)
    {
        // Moving backwards, as on a jump to an earlier frame, renders nothing: it only sets the
        // variables for the new frame and resets the catch-up position.
        if (currentFrame < _previousFeedbackFrameIndex)
        {
            _previousFeedbackFrameIndex = currentFrame;
            UpdateFeedbackVariables(currentFrame);
            return;
        }
        // Catch-up renders at most the last 21 frames. For example, previous 5 and current 40 give
        // first = max(6, 20) = 20, so frames 20 to 40 are rendered. If current equals previous,
        // first exceeds current and nothing is rendered.
        int firstFrame = Math.Max(_previousFeedbackFrameIndex + 1, currentFrame - 20);
        _previousFeedbackFrameIndex = currentFrame;
        for (int i = firstFrame; i <= currentFrame; i++)
        {
            RenderFeedbackFrame(i);
        }
    }
    private void RenderFeedbackFrame(int index)
    {
        UpdateFeedbackVariables(index);
        // Listeners are notified after the variables hold this frame's values and before the
        // camera renders.
        DelegateUtility.SafeInvoke(RenderingFeedbackFrame);
        if (FeedbackCamera != null)
        {
            FeedbackCamera.UpdateShaderRandom(index);
            FeedbackCamera.Render();
        }
    }
    private void UpdateFeedbackVariables(int index)
    {
        DebugUtility.Assert(IsActive());
        Track.FeedbackMaterialComposite.UpdateCurrentValueAtIndex(index);
        // Uses the feedback material currently held in TrackState, which TrackStateController
        // replaces whenever the feedback composite changes.
        TrackState.FeedbackMaterial.Value.Group.UpdateCurrentValues(index);
        Track.FeedbackGroup.UpdateCurrentValues(index);
        foreach (BrushModel brush in Track.Brushes)
        {
            brush.Group.UpdateCurrentValues(index);
        }
    }
    public IFeedbackCamera FeedbackCamera { get; set; }
    public void IncrementTimeDuringPlayback(float incrementSeconds)
    {
        if (IsActive() && State.Value == PlaybackState.Playing)
        {
            ProgressProvider.IncrementSeconds(incrementSeconds);
        }
    }
}
