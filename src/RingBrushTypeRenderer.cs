/*
 * Builds ring brushes; the model must be a RingBrushModel, since the cast throws otherwise.
 */
using UnityEngine;

public class RingBrushTypeRenderer : PrefabBrushTypeRenderer 
{
    public override BrushType GetBrushType()
    {
        return BrushType.Ring;
    }

    protected override IBrushRenderer CreateBrush(BrushModel brush)
    {
        return new RingBrushRenderer((RingBrushModel) brush, CreateBrushInstance(brush.Name));
    }
}
