/// <summary>
/// Recorder for palette variables, whose values are strings.
/// </summary>
public class PaletteRecorder : VariableRecorder<PaletteVariable, string>
{
}
