using UnityEngine;

/// <summary>
/// Plays soundtrack clips through the AudioSource on the same object and keeps the downloaded
/// clips.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : SingletonBehaviour<AudioPlayer>, IAudioPlayer
{
    private readonly AudioClipCache _clipCache = new AudioClipCache();

    private AudioSource Source
    {
        get { return GetComponent<AudioSource>(); }
    }

    public AudioClipCache ClipCache
    {
        get { return _clipCache; }
    }

    /// <summary>
    /// From 0 (silent) to 1.
    /// </summary>
    public float Volume
    {
        get { return Source.volume; }
        set { Source.volume = value; }
    }

    /// <summary>
    /// The position of the clip being played, in seconds.
    /// </summary>
    public float Seconds
    {
        get { return Source.time; }
    }

    public void Play(AudioClip clip, float seconds)
    {
        Source.clip = clip;
        Source.time = seconds;
        Source.Play();
    }

    public void Pause()
    {
        Source.Pause();
    }

    public void Stop()
    {
        Source.Stop();
    }
}
