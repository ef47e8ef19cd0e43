/*
 * Drives a particle brush from a ParticleBrushModel. The constructor subscribes to each model
 * value's change event and either forwards the value to a ParticleFactory at once (size, count,
 * sharpness, visibility, color) or caches it for the per-frame call. FrameUpdate then scatters the
 * particles around the cached position, using the cached brush size and distance. The color is
 * rebuilt from four cached channels whenever any one of them changes.
 */
using UnityEngine;

public class ParticleBrushRenderer : IBrushRenderer
{
    readonly ParticleFactory _particleFactory;

    /// <summary>
    /// These values are cached from model events for FrameUpdate and UpdateColor, and they stay 0
    /// until their event first fires.
    /// </summary>
    float _distance;
    float _colorOffset;
    float _paletteInterpolation;
    float _iterations;
    float _opacity;
    float _brushSize;
    float _xPosition;
    float _yPosition;
    ParticleBrushModel _brush;


    public ParticleBrushRenderer(ParticleBrushModel brush, ParticleFactory particleFactory)
    {
        _brush = brush;
        _particleFactory = particleFactory;

        brush.X.ValueChanged += UpdatePositionX;
        brush.Y.ValueChanged += UpdatePositionY;

        brush.Visible.ValueChanged += UpdateBrushVisible;

        brush.Size.ValueChanged += UpdateBrushSize;

        brush.Sharpness.ValueChanged += UpdateBrushSharpness;

        brush.ColorOffset.ValueChanged += ColorOffsetChanged;
        brush.PaletteInterpolation.ValueChanged += PaletteInerpolationChanged;
        brush.Iterations.ValueChanged += IterationsChanged;
        brush.Opacity.ValueChanged += OpacityChanged;

        brush.Distance.ValueChanged += DistanceChanged;

        brush.ParticleSize.ValueChanged += ParticleSizeChanged;

        brush.ParticleCount.ValueChanged += UpdateParticleCount;

        // Applies the starting particle count and depth at construction; the other values arrive only
        // through their change events.
        UpdateParticleCount(brush.ParticleCount.CurrentValue);
        UpdateDepth();
    }

    /// <summary>
    /// Copies the model's Depth into the particle material that all particles share; the
    /// constructor calls this once.
    /// </summary>
    public void UpdateDepth()
    {
        MaterialUtility.UpdateMaterialDepth(_particleFactory.ParticleMaterial, _brush.Depth);
    }

    void DistanceChanged(float value)
    {
        _distance = value;
    }

    void UpdatePositionX(float value)
    {
        _xPosition = value;
    }

    void UpdatePositionY(float value)
    {
        _yPosition = value;
    }

    void ParticleSizeChanged(float size)
    {
        _particleFactory.SetParticleSize(size);
    }

    void UpdateParticleCount(float value)
    {
        _particleFactory.UpdateParticlesCount(value);
    }

    void OpacityChanged(float value)
    {
        _opacity = value;
        UpdateColor();
    }

    void IterationsChanged(float value)
    {
        _iterations = value;
        UpdateColor();
    }

    void PaletteInerpolationChanged(float value)
    {
        _paletteInterpolation = value;
        UpdateColor();
    }

    void ColorOffsetChanged(float value)
    {
        _colorOffset = value;
        UpdateColor();
    }

    void UpdateColor()
    {
        // The four cached values are passed in this order, so a change to any one resends all
        // four: offset 0.2, interpolation 0.5, iterations 3 and opacity 1 give RgbaColor(0.2, 0.5,
        // 3, 1).
        var color = new RgbaColor(_colorOffset, _paletteInterpolation, _iterations, _opacity);
        _particleFactory.SetColor(color);
    }

    void UpdateBrushSharpness(float sharpness)
    {
        _particleFactory.SetSharpness(sharpness);
    }

    void UpdateBrushSize(float value)
    {
        _brushSize = value;
    }

    void UpdateBrushVisible(bool isVisible)
    {
        _particleFactory.UpdateVisible(isVisible);
    }


    /// <summary>
    /// Positions are drawn anew from random values on every call, so the particles spread around
    /// the brush center differently each frame.
    /// </summary>
    public void FrameUpdate()
    {
        _particleFactory.UpdateParticlePositions(_brushSize, _xPosition, _yPosition, _distance);
    }

    public void Dispose()
    {
        _particleFactory.Dispose();
    }
}
