/*
 * Builds smooth airbrushes; SmoothAirbrushRenderer casts the model to SmoothAirbrushModel, so any
 * other model type throws.
 */
using UnityEngine;

public class SmoothAirbrushTypeRenderer : PrefabBrushTypeRenderer 
{
    public override BrushType GetBrushType()
    {
        return BrushType.SmoothAirbrush;
    }

    protected override IBrushRenderer CreateBrush(BrushModel brush)
    {
        return new SmoothAirbrushRenderer(brush, CreateBrushInstance(brush.Name));
    }
}
