/// <summary>
/// Brush model for SmoothAirbrush, adding a Smoothing connector.
/// </summary>
public class SmoothAirbrushModel : BrushModel
{
    public readonly FloatConnector Smoothing = new FloatConnector("Smoothing", 0.95f, 0, 1);
}
