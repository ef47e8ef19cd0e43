/// <summary>
/// Shared recorder controls: a constant-mode switch and a way to stop recording.
/// </summary>
public interface IVariableRecorderBase
{
    bool ConstantMode { get; set; }

    void StopRecording();
}
