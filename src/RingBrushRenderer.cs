/*
 * An airbrush that also sends the model's Thickness changes to the brush material's _thickness
 * property.
 */
using UnityEngine;

public class RingBrushRenderer : AirbrushRenderer
{
    public RingBrushRenderer(RingBrushModel brush, GameObject brushInstance)
        : base(brush, brushInstance)
    {
        brush.Thickness.ValueChanged += ThicknessChanged;
    }

    void ThicknessChanged(float value)
    {
        SetMaterialFloat(_brushMaterial, "_thickness", value);
    }
}
