using System;

/// <summary>
/// Drives playback of the current track and renders one feedback frame per active index so visuals
/// stay in step with progress.
/// </summary>
public class TrackPlayer : SingletonDependency<TrackPlayer>
{
    /// <summary>
    /// Feedback frames are spaced at roughly one thirtieth of a second.
    /// </summary>
    public const float FeedbackUpdateInterval = 0.0333333351f;
    private TrackModel _track;
    private readonly Observable<TrackModel> _trackObservable;
    private float _playbackLoopLengthBeats;
    private int _previousFeedbackFrameIndex;
    public Notification RenderingFeedbackFrame;
    public readonly ObservableValue<PlaybackState> State = new ObservableValue<PlaybackState>();
    private readonly TrackStateController _trackStateController = new TrackStateController();
    public TrackPlayer()
    {
        this.ClearFeedbackOnRestart = true;
        TrackPlayer.ProgressProvider.ActiveIndex.Changed += this.ActiveIndexChanged;
        this._trackObservable = new ObservableReference<TrackModel>(false, null, this.SetCurrentTrack);
    }
    public event Notification<TrackModel> Loading;
    public event Notification<TrackModel> Loaded;
    public event Notification<TrackModel> Unloading;
    private static ProgressProvider ProgressProvider
    {
        get
        {
            return IndexedSingletonDependency<ProgressProvider, ProgressProvider>.Instance;
        }
    }
    private void SetCurrentTrack(TrackModel track)
    {
        this.Track = track;
    }
    public Observable<TrackModel> GetTrackObservable()
    {
        return this._trackObservable;
    }
    /// <summary>
    /// Setting the same track is a no-op. A new track first unloads the old one, then pushes its
    /// tempo and length into the progress provider before Loading and Loaded fire, so handlers see
    /// the new timing. Setting null unloads without raising any load event or updating the
    /// observable.
    /// </summary>
    public TrackModel Track
    {
        get
        {
            return this._track;
        }
        set
        {
            if (value == this._track)
            {
                return;
            }
            if (this.IsActive())
            {
                // Connector subscriptions belong to the outgoing track and must be dropped before
                // Unloading so it stops driving materials.
                this.ClearConnectorSubscriptions();
                DelegateUtility.SafeInvoke(this.Unloading, this._track);
            }
            this._track = value;
            this._trackStateController.Track = this._track;
            if (this._track != null)
            {
                TrackPlayer.ProgressProvider.BeatsPerMinute.Value = this._track.Metadata.BeatsPerMinute;
                TrackPlayer.ProgressProvider.MaxLengthBeats = this.Track.Metadata.LengthBeats.Value;
                this.SetPlaybackIntervalToTrackLength();
                DelegateUtility.SafeInvoke(this.Loading, this._track);
                DelegateUtility.SafeInvoke(this.Loaded, this._track);
                this._trackObservable.Value = this._track;
            }
        }
    }
    private void ClearConnectorSubscriptions()
    {
        foreach (VariableGroup current in this._track.VariableGroups)
        {
            current.ClearSubscriptions();
        }
    }
    public TrackStateModel TrackState
    {
        get
        {
            return (!this.IsActive()) ? null : this.Track.CurrentState;
        }
    }
    private bool IsActive()
    {
        return this.Track != null;
    }
    public bool IsPlaying()
    {
        return this.IsActive() && this.State.Value == PlaybackState.Playing;
    }
    public void Play(TrackModel track)
    {
        this.Track = track;
        this.Play();
    }
    public void Play()
    {
        // Resetting the frame index lets SynchronizeFeedback start again from frame 1 after the
        // restart.
        this._previousFeedbackFrameIndex = 0;
        TrackPlayer.ProgressProvider.ProgressBeats = 0f;
        // Frame 0 is rendered, the feedback cleared, then frame 0 rendered again, so the first
        // visible frame is drawn on top of the cleared background.
        this.RenderFeedbackFrame(0);
        this.ClearFeedback();
        this.RenderFeedbackFrame(0);
        this.State.Value = PlaybackState.Playing;
    }
    public void SetPlaybackIntervalToTrackLength()
    {
        TrackPlayer.ProgressProvider.PlaybackInterval.Update(0f, this.Track.GetLengthBeats());
    }
    public void Stop()
    {
        this.State.Value = PlaybackState.Paused;
    }
    public void TogglePlayback()
    {
        if (this.State.Value == PlaybackState.Paused)
        {
            this.State.Value = PlaybackState.Playing;
        }
        else
        {
            this.Stop();
        }
    }
    /// <summary>
    /// Runs on every progress index change; while no track is loaded it does nothing.
    /// </summary>
    private void ActiveIndexChanged(int index)
    {
        if (this.IsActive())
        {
            this.SynchronizeFeedback(index);
            this._trackStateController.UpdateActiveIndex(index);
            // Reaching index 0 means playback looped or restarted, so the accumulated feedback is
            // wiped.
            if (index == 0)
            {
                this.ClearFeedback();
            }
        }
    }
    public bool ClearFeedbackOnRestart { get; set; }
    private void ClearFeedback()
    {
        // Clearing needs a camera and can be turned off through ClearFeedbackOnRestart.
        if (this.FeedbackCamera == null || !this.ClearFeedbackOnRestart)
        {
            return;
        }
        RgbaColor backgroundColor = this.Track.FeedbackGroup.GetBackgroundColor();
        this.FeedbackCamera.Clear(backgroundColor);
    }
    private void SynchronizeFeedback(int currentFrame)
    {
        // Going backwards only resets variables and renders nothing, since feedback frames cannot
        // be undone.
        if (currentFrame < this._previousFeedbackFrameIndex)
        {
            this._previousFeedbackFrameIndex = currentFrame;
            this.UpdateFeedbackVariables(currentFrame);
            return;
        }
        // At most 21 frames are rendered per call. For example, jumping from frame 10 to 100
        // renders frames 80 to 100 only.
        int num = Math.Max(this._previousFeedbackFrameIndex + 1, currentFrame - 20);
        this._previousFeedbackFrameIndex = currentFrame;
        for (int i = num; i <= currentFrame; i++)
        {
            this.RenderFeedbackFrame(i);
        }
    }
    private void RenderFeedbackFrame(int index)
    {
        this.UpdateFeedbackVariables(index);
        DelegateUtility.SafeInvoke(this.RenderingFeedbackFrame);
        if (this.FeedbackCamera != null)
        {
            this.FeedbackCamera.UpdateShaderRandom(index);
            this.FeedbackCamera.Render();
        }
    }
    private void UpdateFeedbackVariables(int index)
    {
        // Requires a loaded track; TrackState is null otherwise.
        DebugUtility.Assert(this.IsActive());
        this.Track.FeedbackMaterialComposite.UpdateCurrentValueAtIndex(index);
        this.TrackState.FeedbackMaterial.Value.Group.UpdateCurrentValues(index);
        this.Track.FeedbackGroup.UpdateCurrentValues(index);
        foreach (BrushModel current in this.Track.Brushes)
        {
            current.Group.UpdateCurrentValues(index);
        }
    }
    public IFeedbackCamera FeedbackCamera { get; set; }
    public void IncrementTimeDuringPlayback(float incrementSeconds)
    {
        if (this.IsActive() && this.State.Value == PlaybackState.Playing)
        {
            TrackPlayer.ProgressProvider.IncrementSeconds(incrementSeconds);
        }
    }
}
