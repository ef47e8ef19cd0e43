/*
 * Converts raw values linearly. Presentation is raw multiplied by a fixed scale, and relative is
 * where the presentation value falls in the range that SetScale sets. For example, with a scale of
 * 100, raw 0.25 is presented as 25, and PresentationToRaw(25) gives back 0.25.
 */
using System;

public class ScaleTransform : VariableTransform
{
   private readonly float _rawToPresentationScale;
   /// <summary>
   /// Both range ends stay zero until SetScale is called.
   /// </summary>
   private float _maxPresentation;
   private float _minPresentation;

   public ScaleTransform(float rawToPresentationScale)
   {
      _rawToPresentationScale = rawToPresentationScale;
   }

   public void SetScale(float minPresentation, float maxPresentation)
   {
      _minPresentation = minPresentation;
      _maxPresentation = maxPresentation;
   }

   public float RelativeToRaw(float relative)
   {
      float presentation = MathUtility.InterpolateLinear(relative, _minPresentation, _maxPresentation);
      return PresentationToRaw(presentation);
   }

   public float RawToRelative(float raw)
   {
      float presentation = RawToPresentation(raw);
      return MathUtility.Normalize(presentation, _minPresentation, _maxPresentation);
   }

   public float RawToPresentation(float raw)
   {
      return _rawToPresentationScale * raw;
   }

   public float PresentationToRaw(float presentation)
   {
      // With a zero scale this float division gives infinity or NaN instead of throwing.
      return presentation / _rawToPresentationScale;
   }
}
