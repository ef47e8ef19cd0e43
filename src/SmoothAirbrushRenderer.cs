/*
 * An airbrush whose position and opacity ease toward their targets. Events only set the inputs of
 * three FirstOrderSystem filters, and FrameUpdate steps the filters and applies their current
 * values to the instance and its material. Hiding drives alpha toward 0 and showing drives it back
 * to the color's alpha, and the first position after showing snaps the filters instead of sliding
 * from the old spot. Smoothing sets the attenuation of all three filters.
 */
using UnityEngine;

public class SmoothAirbrushRenderer : AirbrushRenderer
{
    float _xPosition;
    float _yPosition;
    /// <summary>
    /// Set when the brush becomes visible; the next position then resets the filters instead of
    /// feeding them.
    /// </summary>
    bool _resetPosition;

    readonly FirstOrderSystem _alphaFilter = new FirstOrderSystem();
    readonly FirstOrderSystem _xFilter = new FirstOrderSystem();
    readonly FirstOrderSystem _yFilter = new FirstOrderSystem();
    RgbaColor _color = RgbaColor.TransparentWhite;

    public SmoothAirbrushRenderer(BrushModel brush, GameObject brushInstance)
        : base(brush, brushInstance)
    {
        SmoothAirbrushModel smoothAirbrush = (SmoothAirbrushModel)brush;
        smoothAirbrush.Smoothing.ValueChanged += SmoothingChanged;
    }

    void SmoothingChanged(float attenuation)
    {
        _alphaFilter.Attenuation = attenuation;
        _xFilter.Attenuation = _yFilter.Attenuation = attenuation;
    }

    protected override void UpdateBrushPosition(Vector2D position)
    {
        _xPosition = position.X;
        _yPosition = position.Y;

        if (_resetPosition)
        {
            _xFilter.Reset(_xPosition);
            _yFilter.Reset(_yPosition);
            _resetPosition = false;
        }
        else
        {
            _xFilter.Input = _xPosition;
            _yFilter.Input = _yPosition;
        }
    }

    void UpdateSmoothBrushPosition()
    {
        _brushInstance.transform.localPosition = new Vector3(_xFilter.CurrentValue, _yFilter.CurrentValue, BrushZ);
    }

    protected override void UpdateBrushVisible(bool visible)
    {
        DebugUtility.Assert(_color != null);
        _alphaFilter.Input = visible ? _color.Alpha : 0;

        if (visible)
        {
            _resetPosition = true;
        }

        base.UpdateBrushVisible(visible);
    }

    protected override void UpdateBrushColor(RgbaColor color)
    {
        DebugUtility.Assert(color != null);
        DebugUtility.Assert(null != color);

        _color = color;
        // The color is stored so each frame keeps its RGB and blends only alpha: a color with
        // alpha 0.8 moves the filter's target to 0.8, even while the brush is hidden.
        _alphaFilter.Input = _color.Alpha;
    }

    void UpdateSmoothBrushColor()
    {
        SetColor(_brushMaterial, _color.ChangeAlpha(_alphaFilter.CurrentValue));
    }

    public override void FrameUpdate()
    {
        // Each frame steps every filter once and writes its current value to the material or the
        // transform.
        _alphaFilter.UpdateValue();
        UpdateSmoothBrushColor();

        _xFilter.UpdateValue();
        _yFilter.UpdateValue();
        UpdateSmoothBrushPosition();
    }
}
