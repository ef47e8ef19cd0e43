/// <summary>
/// Records TextureVariable instances by their string values, using the generic recorder exactly as
/// it is.
/// </summary>
public class TextureRecorder : VariableRecorder<TextureVariable, string>
{
}
