/// <summary>
/// Volume control only; AudioPlayer implements it and is returned by Dependencies.
/// </summary>
public interface IAudioPlayer
{
    float Volume { get; set; }
}
