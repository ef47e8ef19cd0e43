/*
 * Interpolates float values between two keypoints for sampling. Interpolator chooses between
 * holding the earlier value (Discrete) and blending linearly (Linear). FloatSampler uses it unless
 * a transform has been set; in that case the transform is rescaled to the two keypoint values and
 * maps the progress between them.
 */
using System;

public class Interpolator
{
    public InterpolationMode Interpolation { get; set; }
    
    public float Interpolate(float progress, float begin, float end)
    {
        switch (Interpolation) 
        {
            // Holds the earlier keypoint's value for the whole span, e.g. progress 0.9 between 2
            // and 4 still gives 2.
            case InterpolationMode.Discrete:
                return begin;
            case InterpolationMode.Linear:
                return MathUtility.InterpolateLinear(progress, begin, end);
            default:
                // Any other mode value throws here, on every call.
                throw new Exception("Unknown interpolation enumeration.");
        }
    }
}

public class FloatSampler : Sampler<float>
{
    private ZoomTransform _transform;
    /// <summary>
    /// Linear unless Interpolation is changed.
    /// </summary>
    private readonly Interpolator _interpolator = new Interpolator { Interpolation = InterpolationMode.Linear };
    
    public InterpolationMode Interpolation
    {
        get { return _interpolator.Interpolation; }
        set { _interpolator.Interpolation = value; }
    }

    public bool Exponential { get { return _transform != null; } }
    
    public void SetTransform(VariableTransform transform)
    {
        // Because of the cast, any non-null transform must be a ZoomTransform or an
        // InvalidCastException is thrown; null turns exponential mode off.
        _transform = (ZoomTransform)transform;
    }
    
    protected override float InterpolateValue(Keypoint<float> previous, Keypoint<float> next, float unitProgress)
    {
        if (Exponential)
        {
            // The one transform is rescaled to this pair of keypoints on every call, so its scale
            // only fits the pair from the latest call.
            _transform.SetScale(previous.Value, next.Value);
            return _transform.RelativeToRaw(unitProgress);
        }
        else
            return _interpolator.Interpolate(unitProgress, previous.Value, next.Value);
    }
}
