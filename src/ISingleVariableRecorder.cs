/// <summary>
/// Recorder that captures input into one variable, starting at VariableBeginIndex.
/// </summary>
public interface ISingleVariableRecorder : IVariableRecorderBase
{
    int VariableBeginIndex { get; set; }

    void StartRecording(IVariable variable);
}
