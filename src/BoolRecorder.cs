/// <summary>
/// Records BoolVariable instances holding bool values, using the generic recorder exactly as it is.
/// </summary>
public class BoolRecorder : VariableRecorder<BoolVariable, bool>
{
}
