using System;
using UnityEngine;

/// <summary>
/// Keeps the audio player in step with the track player: the track's soundtrack plays from the
/// picture's position while the track plays, and pauses otherwise.
/// </summary>
public class AudioController : SingletonDependency<AudioController>
{
    /// <summary>
    /// A larger gap between the audio and the picture counts as a jump (a seek, a wrap or a
    /// restart), and the clip starts again at the picture's position.
    /// </summary>
    private const float MaxDriftSeconds = 0.1f;

    public AudioController()
    {
        TrackPlayer.State.Changed += StateChanged;
        TrackPlayer.Loaded += TrackLoaded;
        TrackPlayer.Unloading += TrackUnloading;
        ProgressProvider.ProgressChanged += ProgressChanged;
    }

    private static TrackPlayer TrackPlayer
    {
        get { return TrackPlayer.Instance; }
    }

    private static ProgressProvider ProgressProvider
    {
        get { return ProgressProvider.Instance; }
    }

    private static AudioPlayer AudioPlayer
    {
        get { return AudioPlayer.Instance; }
    }

    private void StateChanged(PlaybackState state)
    {
        Synchronize();
    }

    private void TrackLoaded(TrackModel track)
    {
        Synchronize();
    }

    private void TrackUnloading(TrackModel track)
    {
        if (AudioPlayer.Exists)
        {
            AudioPlayer.Stop();
        }
    }

    private void ProgressChanged()
    {
        if (TrackPlayer.IsPlaying() && GetSoundtrackClip() != null &&
            Math.Abs(AudioPlayer.Seconds - ProgressProvider.GetSeconds()) > MaxDriftSeconds)
        {
            Synchronize();
        }
    }

    private void Synchronize()
    {
        var clip = GetSoundtrackClip();
        if (TrackPlayer.IsPlaying() && clip != null)
        {
            AudioPlayer.Play(clip, ProgressProvider.GetSeconds());
        }
        else if (AudioPlayer.Exists)
        {
            AudioPlayer.Pause();
        }
    }

    /// <summary>
    /// Null without a track, without a soundtrack, without an audio player or before the clip is
    /// downloaded.
    /// </summary>
    private static AudioClip GetSoundtrackClip()
    {
        var track = TrackPlayer.Track;
        if (track == null || track.Soundtrack == null || !AudioPlayer.Exists)
        {
            return null;
        }
        return AudioPlayer.ClipCache.GetClip(track.Soundtrack.ShortCode);
    }
}
