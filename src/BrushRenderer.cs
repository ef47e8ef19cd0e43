/*
 * Base for per-brush renderers. Its constructor subscribes to the brush's connectors and routes
 * each change to an abstract update, which subclasses apply to Unity objects. X and Y changes are
 * merged into one position, and the four color inputs are cached and packed into one RgbaColor on
 * each change. Protected helpers write shader properties, render queue depth and transforms, and
 * tear down prefab objects.
 */
using UnityEngine;

public abstract class BrushRenderer : IBrushRenderer
{
    protected readonly BrushModel _brush;

    private float _colorOffset;
    private float _paletteInterpolation;
    private float _iterations;
    private float _opacity;

    private bool _previousVisible;

    protected abstract void UpdateBrushColor(RgbaColor color);

    public abstract void UpdateDepth();

    protected abstract void UpdateBrushSize(float size);

    protected abstract void UpdateBrushVisible(bool visible);

	protected abstract void UpdateBrushPosition(Vector2D position);

    protected abstract void UpdateBrushSharpness(float sharpness);

    protected BrushRenderer(BrushModel brush)
    {
        _brush = brush;

        brush.X.ValueChanged += PositionChanged;
        brush.Y.ValueChanged += PositionChanged;
        brush.Visible.ValueChanged += UpdateBrushVisible;
        brush.Size.ValueChanged += UpdateBrushSize;
        brush.Sharpness.ValueChanged += UpdateBrushSharpness;

        brush.ColorOffset.ValueChanged += ColorOffsetChanged;
        brush.PaletteInterpolation.ValueChanged += PaletteInerpolationChanged;
        brush.Iterations.ValueChanged += IterationsChanged;
        brush.Opacity.ValueChanged += OpacityChanged;
    }

	/// <summary>
	/// A change on either axis rereads both current values, so the full position is always sent.
	/// </summary>
	private void PositionChanged(float dummy)
	{
		UpdateBrushPosition (new Vector2D (_brush.X.CurrentValue, _brush.Y.CurrentValue));
    }

    private void OpacityChanged(float value)
    {
        _opacity = value;
        UpdateColor ();
    }

    private void IterationsChanged(float value)
    {
        _iterations = value;
        UpdateColor ();
    }

    private void PaletteInerpolationChanged(float value)
    {
        _paletteInterpolation = value;
        UpdateColor ();
    }

    private void ColorOffsetChanged(float value)
    {
        _colorOffset = value;
        UpdateColor ();
    }

    /// <summary>
    /// Packs offset, palette, iterations and opacity into the four channels in that order. If only
    /// Opacity has changed so far, to 1, the color sent is (0, 0, 0, 1), because the other fields
    /// still hold their initial 0.
    /// </summary>
    private void UpdateColor ()
    {
        RgbaColor color = new RgbaColor(_colorOffset, _paletteInterpolation, _iterations, _opacity);
        UpdateBrushColor (color);
    }

    public virtual void Dispose()
    {
    }
    
    public virtual void FrameUpdate ()
    {
    }

    protected void UpdateMaterialDepth(Material material)
    {
        // The render queue comes from the brush's current list index via MaterialUtility.
        MaterialUtility.UpdateMaterialDepth(material, _brush.Depth);
    }

    protected void DisposePrefab(GameObject gameObject)
    {
        // Deactivating first hides the object at once, because Object.Destroy takes effect only at
        // the end of the frame.
        gameObject.SetActive(false);
        Object.Destroy(gameObject);
    }

    protected void SetColor(GameObject gameObject, RgbaColor color)
    {
        SetColor(gameObject.renderer.material, color);
    }

    protected void SetColor(Material material, RgbaColor color)
    {
        // Brush shaders must expose a _color property for this call to have any effect.
        material.SetColor("_color", UnityUtility.ToColor(color));
    }

    protected void SetMaterialFloat(Material material, string propertyName, float value)
    {
        material.SetFloat(propertyName, value);
    }

    protected void SetSharpness(GameObject gameObject, float sharpness)
    {
        SetSharpness(gameObject.renderer.material, sharpness);
    }

    protected void SetSharpness(Material material, float sharpness)
    {
        SetMaterialFloat(material, "_sharpness", sharpness);
    }

	protected void SetPosition(GameObject item, Vector2D position)
	{
		item.transform.localPosition = new Vector3 (position.X, position.Y, 0);
    }
}
