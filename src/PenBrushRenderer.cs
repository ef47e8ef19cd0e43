/*
 * Draws a pen stroke segment from three pieces: a begin cap at the current position, a middle bar
 * stretched between the previous and current positions, and an end cap at the previous position.
 * Position and size events only set _refresh. FrameUpdate does the layout, turning the pieces to
 * the segment's direction, and then moves the previous position up to the current one. Becoming
 * visible resets the previous position to the current one, so a stroke does not bridge from where
 * the brush was hidden.
 */
using UnityEngine;

public class PenBrushRenderer : BrushRenderer
{
    readonly GameObject _begin;
    readonly GameObject _middle;
    readonly GameObject _end;

    bool _visible = false;
    bool _refresh = false;
    /// <summary>
    /// Vector2D.Infinity marks a position that has not been received yet.
    /// </summary>
    Vector2D _previousPosition = Vector2D.Infinity;
    Vector2D _currentPosition = Vector2D.Infinity;

    public PenBrushRenderer(
        BrushModel brush,
        GameObject begin, GameObject middle, GameObject end)
        : base(brush)
    {
        _begin = begin;
        _middle = middle;
        _end = end;
        UpdateDepth();
    }

    public override void UpdateDepth()
    {
        UpdateMaterialDepth(_begin.renderer.material);
        UpdateMaterialDepth(_middle.renderer.material);
        UpdateMaterialDepth(_end.renderer.material);
    }

    protected override void UpdateBrushColor(RgbaColor color)
    {
        SetColor(_begin, color);
        SetColor(_middle, color);
        SetColor(_end, color);
    }

    public override void Dispose()
    {
        base.Dispose();
        DisposePrefab(_begin);
        DisposePrefab(_middle);
        DisposePrefab(_end);

    }

    protected override void UpdateBrushSize(float size)
    {
        _refresh = true;

        float r = 0.5f * size;

        _begin.transform.localScale = new Vector3(r, size);
        // The end cap gets a negative x scale, which mirrors the begin cap's sprite.
        _end.transform.localScale = new Vector3(-r, size);
    }

    protected override void UpdateBrushVisible(bool visible)
    {
        _visible = visible;
        _previousPosition = _currentPosition;

        _begin.SetActive(visible);
        _middle.SetActive(visible);
        _end.SetActive(visible);
    }

    public override void FrameUpdate()
    {
        // Layout runs only when the brush is visible and something has changed. Once the previous
        // position has caught up with the current one, this frame still draws and then _refresh
        // clears, so an idle brush stops updating after one extra frame.
        if (_visible == false || _refresh == false) return;
        if (_refresh && _previousPosition == _currentPosition) _refresh = false;

        if (_currentPosition == Vector2D.Infinity)
        {
            DebugUtility.LogDebug("_currentPosition is inf");
            return;
        }
        // On the first frame with a position, using the current position as the previous one gives
        // a zero-length segment.
        if (_previousPosition == Vector2D.Infinity)
            _previousPosition = _currentPosition;

        DebugUtility.Assert(_currentPosition != Vector2D.Infinity);
        DebugUtility.Assert(_previousPosition != Vector2D.Infinity);

        Vector2D currentPoint = _currentPosition;
        Vector2D previousPoint = _previousPosition;

        _previousPosition = _currentPosition;

        var sizeComposite = (FloatComposite)_brush.Size.Composite;
        float size = sizeComposite.Value;
        float r = 0.5f * size;

        // With previous (0,0), current (2,0), size 1 and angle 0: delta is (2,0) and shift is
        // (0.5,0), so begin sits at (2.5,0), the middle at (1,0) with x scale 1, and end at
        // (-0.5,0).
        Vector2D delta = currentPoint - previousPoint;
        float angle = delta.GetAngle();

        Vector2D shift = RotateVector(new Vector2D(r, 0), angle);
        var currentPivot = new Vector3(currentPoint.X, currentPoint.Y);

        Vector2D pos = currentPoint + shift;
        SetPosition(_begin, pos);
        RotateAround(_begin, currentPivot, angle);

        pos = currentPoint - 0.5f * delta;
        SetPosition(_middle, pos);
        SetRotation(_middle, angle);

        float len = 0.5f * delta.GetLength();
        _middle.transform.localScale = new Vector3(len, size);

        var previousPivot = new Vector3(previousPoint.X, previousPoint.Y);
        pos = previousPoint - shift;
        SetPosition(_end, pos);
        RotateAround(_end, previousPivot, angle);
    }

    /// <summary>
    /// Plain 2D rotation: rotating (r, 0) by angle gives (r·cos, r·sin), a half-width offset along
    /// the segment's direction.
    /// </summary>
    Vector2D RotateVector(Vector2D vector, float angle)
    {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float x = vector.X * cos - vector.Y * sin;
        float y = vector.X * sin + vector.Y * cos;

        return new Vector2D(x, y);
    }

    protected void RotateAround(GameObject item, Vector3 pivot, float angle)
    {
        item.transform.localRotation = Quaternion.Euler(0, 0, 0);
        item.transform.localRotation = Quaternion.Euler(0, 0, MathUtility.RadiansToDegrees(angle));
    }

    protected void SetRotation(GameObject item, float angle)
    {
        item.transform.localRotation = Quaternion.Euler(0, 0, MathUtility.RadiansToDegrees(angle));
    }

    /// <summary>
    /// Only records the position; FrameUpdate lays out the pieces.
    /// </summary>
    protected override void UpdateBrushPosition(Vector2D position)
    {
        _refresh = true;
        _currentPosition = position;
    }

    protected override void UpdateBrushSharpness(float sharpness)
    {
        SetSharpness(_begin, sharpness);
        SetSharpness(_middle, sharpness);
        SetSharpness(_end, sharpness);
    }

}
