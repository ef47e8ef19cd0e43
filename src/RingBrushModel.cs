/// <summary>
/// Brush model for the Ring type, adding a Thickness connector.
/// </summary>
public class RingBrushModel : BrushModel
{
	public readonly FloatConnector Thickness = new FloatConnector ("Thickness", 0.4f, 0, 1);
}
