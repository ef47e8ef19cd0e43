using UnityEngine;

/// <summary>
/// Binds a 0 to 1 slider to the player volume and picks an icon from the level.
/// </summary>
public class VolumeControl : MonoBehaviour {
    public SliderControl VolumeSlider;
    public IconButton VolumeIcon;

    private readonly IObservable<float> _volumeObservable = new ObservableValue<float>();

    public void Start() {
        // Seeded before the subscription, so the starting value does not set the volume again;
        // the icon is set from it.
        _volumeObservable.Value = AudioPlayer.Instance.Volume;
        VolumeIcon.IconCode = GetVolumeIcon(_volumeObservable.Value);
        _volumeObservable.Changed += VolumeChanged;
        VolumeSlider.Initialize(_volumeObservable, new ObservableFloatInterval(0f, 1f));
    }

    private void VolumeChanged(float volume) {
        VolumeIcon.IconCode = GetVolumeIcon(volume);
        AudioPlayer.Instance.Volume = volume;
    }

    private static string GetVolumeIcon(float volume) {
        // Three bands: below 0.33, below 0.667, and the rest. For example 0.5 gets the middle icon
        // and 1.0 the last.
        if (volume < 0.33f) return "f026";
        if (volume < 0.667f) return "f027";
        return "f028";
    }
}
