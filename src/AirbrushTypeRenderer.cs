/*
 * Registers the prefab-based renderer for brushes of the airbrush type.
 */
using UnityEngine;

public class AirbrushTypeRenderer : PrefabBrushTypeRenderer
{
    public override BrushType GetBrushType()
    {
        return BrushType.Airbrush;
    }
}
