/*
 * Applies airbrush color and sharpness to the instance's material, and applies size to its
 * transform scale.
 */
using UnityEngine;

public class AirbrushRenderer : PrefabBrushRenderer
{
    protected readonly Material _brushMaterial;

    public AirbrushRenderer(BrushModel brush, GameObject brushInstance) : base(brush, brushInstance)
    {
    	// Reading renderer.material gives this instance its own material copy, so color and
    	// sharpness set here affect only this brush.
    	_brushMaterial = brushInstance.renderer.material;
    }

    protected override void UpdateBrushColor(RgbaColor color)
    {
        SetColor(_brushMaterial, color);
    }

    protected override void UpdateBrushSize(float size)
    {
        _brushInstance.transform.localScale = new Vector3(size, size);
    }

    protected override void UpdateBrushSharpness(float sharpness)
    {
        SetSharpness(_brushMaterial, sharpness);
    }
}
