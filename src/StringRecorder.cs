/// <summary>
/// Records StringVariable instances holding string values, using the generic recorder exactly as it
/// is.
/// </summary>
public class StringRecorder : VariableRecorder<StringVariable, string>
{    
}
