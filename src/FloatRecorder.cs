/// <summary>
/// Recorder specialised for float variables, with no members of its own.
/// </summary>
public class FloatRecorder : VariableRecorder<FloatVariable, float>
{

}
