/// <summary>
/// Editor commands reached from the keyboard and the toolbars. Those that need a track do nothing
/// while none is loaded.
/// </summary>
public static class Commands
{
    private static TrackPlayer TrackPlayer
    {
        get { return TrackPlayer.Instance; }
    }

    private static EditorPlaybackManager PlaybackManager
    {
        get { return EditorPlaybackManager.Instance; }
    }

    public static void TogglePlay()
    {
        TrackPlayer.TogglePlayback();
    }

    /// <summary>
    /// Overwrites the current version on the server, and tells the user if that fails.
    /// </summary>
    public static void SaveChanges()
    {
        if (TrackPlayer.Track == null)
        {
            return;
        }
        RemoteTracksRepository.Instance.OverwriteTrackVersion(TrackPlayer.Track, null, SaveFailed);
    }

    private static void SaveFailed()
    {
        OkDialog.Instance.ShowSaveFailedDialog();
    }

    /// <summary>
    /// Stores the editor state, then loads the saved version of the track again. The loading
    /// dialog restores the state once the reloaded track plays. A track that was never saved has
    /// nothing to go back to.
    /// </summary>
    public static void RevertChanges()
    {
        if (TrackPlayer.Track == null || TrackPlayer.Track.Metadata.GetTrackVersionId() == string.Empty)
        {
            return;
        }
        var metadata = TrackPlayer.Track.Metadata;
        EditorStateManager.Instance.BeginRevert();
        TrackPlayer.Stop();
        TrackLoadingDialog.Instance.ShowLoadingTrack(metadata);
    }

    public static void PlayAll()
    {
        if (TrackPlayer.Track == null)
        {
            return;
        }
        TrackPlayer.SetPlaybackIntervalToTrackLength();
    }

    public static void SelectNextAnnotation()
    {
        PlaybackManager.SelectNextOrFirstAnnotation();
    }

    public static void SelectPreviousAnnotation()
    {
        PlaybackManager.SelectPreviousOrLastAnnotation();
    }
}
