/*
 * Converts raw values on an exponential scale between min and max. An exponent e gives raw = min +
 * m·(ratio^e − 1), where ratio = max/min and m = (max − min)/(ratio − 1), so e = 0 gives min and e
 * = 1 gives max. For example, with min 1 and max 100, m is 1 and raw 10 gives log(10)/log(100) =
 * 0.5. SetScale stores the exponents of the current range, and relative values interpolate between
 * those exponents. Presentation is the same as raw.
 */
using System;

public class ZoomTransform : VariableTransform
{
   private readonly float _min;
   private readonly float _multiplier;
   private readonly float _ratio;
   private readonly float _logRatio;
   /// <summary>
   /// These stay NaN until SetScale is called, so the relative conversions return NaN before that.
   /// </summary>
   private float _minRelative = float.NaN;
   private float _maxRelative = float.NaN;

   public ZoomTransform(float min, float max)
   {
      // The asserts require 0 < min < max, which keeps ratio above 1 and the divisor ratio − 1
      // away from zero.
      DebugUtility.Assert(min > 0);
      DebugUtility.Assert(min < max);
      _min = min;
      _ratio = max/min;
      float difference = max - min;
      _multiplier = difference/(_ratio - 1);
      _logRatio = (float)Math.Log(_ratio);
   }

   public void SetScale(float currentMin, float currentMax)
   {
      _minRelative = GetExponent(currentMin);
      _maxRelative = GetExponent(currentMax);
   }

   public float RelativeToRaw(float relative)
   {
      float exponent = MathUtility.InterpolateLinear(relative, _minRelative, _maxRelative);
      return _min + _multiplier*((float)Math.Pow(_ratio, exponent) - 1);
   }

   public float RawToRelative(float raw)
   {
      float exponent = GetExponent(raw);
      return MathUtility.Normalize(exponent, _minRelative, _maxRelative);
   }

   private float GetExponent(float raw)
   {
      return (float)(Math.Log(1 + (raw - _min)/_multiplier)/_logRatio);
   }

   public float RawToPresentation(float raw)
   {
      return raw;
   }

   public float PresentationToRaw(float presentation)
   {
      return presentation;
   }
}
