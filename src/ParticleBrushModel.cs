/// <summary>
/// Brush model created for the Particle type, adding particle count, particle size and distance
/// connectors to the base inputs.
/// </summary>
public class ParticleBrushModel : BrushModel
{
    public readonly FloatConnector ParticleCount = new FloatConnector("Particle Count", 50f, new FloatInterval(1, 3000), new FloatInterval(1, 500));
    public readonly FloatConnector ParticleSize = new FloatConnector("Particle Size", 1, 0, 10);
	public readonly FloatConnector Distance = new FloatConnector ("Distance", 0, new FloatInterval (-10, 10), new FloatInterval (0, 2));
}
