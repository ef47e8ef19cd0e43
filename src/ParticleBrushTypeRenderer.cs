/*
 * Builds particle brushes. Each brush gets its own ParticleFactory made from Prefab, and the model
 * is cast to ParticleBrushModel, so any other model type throws.
 */
using UnityEngine;

public class ParticleBrushTypeRenderer: BrushTypeRenderer
{
    public GameObject Prefab;

    public override BrushType GetBrushType()
    {
        return BrushType.Particle;
    }

    protected override IBrushRenderer CreateBrush(BrushModel brush)
    {
        var particleFactory = new ParticleFactory(Prefab);
        return new ParticleBrushRenderer((ParticleBrushModel)brush, particleFactory);
    }
}
