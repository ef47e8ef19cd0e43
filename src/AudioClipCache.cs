using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloaded soundtrack clips by short code, so a soundtrack is fetched only once per run.
/// </summary>
public class AudioClipCache
{
    private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

    public bool Contains(string shortCode)
    {
        return _clips.ContainsKey(shortCode);
    }

    public void AddClip(string shortCode, AudioClip clip)
    {
        _clips[shortCode] = clip;
    }

    /// <summary>
    /// Null when no clip is cached under the short code.
    /// </summary>
    public AudioClip GetClip(string shortCode)
    {
        AudioClip clip;
        _clips.TryGetValue(shortCode, out clip);
        return clip;
    }
}
