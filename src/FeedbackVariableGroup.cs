/// <summary>
/// The track's built-in feedback settings: the width of the edge drawn around the feedback image
/// and the background colour, packed like a brush colour (colour offset, palette, iterations).
/// </summary>
public class FeedbackVariableGroup : StaticVariableGroup
{
   public const string FeedbackGroupName = "Feedback";

   /// <summary>
   /// Brushes are scaled by 1 minus this, so it stays well below 1.
   /// </summary>
   public readonly FloatConnector EdgeDistance =
      new FloatConnector("Edge Distance", 0.1f, 0, 0.5f, "_edgeDistance");

   public readonly FloatConnector BackgroundColorOffset =
      new FloatConnector("Background Color Offset", 0, 0, 1, "_backgroundColorOffset");

   /// <summary>
   /// Blends between the primary (0) and secondary (1) palette, like a brush's Palette.
   /// </summary>
   public readonly FloatConnector BackgroundPalette =
      new FloatConnector("Background Palette", 0, 0, 1, "_backgroundPalette");

   public readonly FloatConnector BackgroundIterations =
      new FloatConnector("Background Iterations", 0, 0, 1, "_backgroundIterations");

   public FeedbackVariableGroup(TrackModel owner)
      : base(owner)
   {
   }

   /// <summary>
   /// The colour at the start of the track, used when the feedback is cleared on restart.
   /// </summary>
   public RgbaColor GetBackgroundColor()
   {
      return GetBackgroundColor(0);
   }

   public RgbaColor GetBackgroundColor(int index)
   {
      return new RgbaColor(GetValue(BackgroundColorOffset, index), GetValue(BackgroundPalette, index),
         GetValue(BackgroundIterations, index), 1);
   }

   private static float GetValue(FloatConnector connector, int index)
   {
      return ((FloatComposite)connector.Composite).GetValueAtIndex(index);
   }

   protected override InputEditTarget[] GetCustomEditingTargets()
   {
      return null;
   }

   protected override string GetGroupName()
   {
      return FeedbackGroupName;
   }

   protected override IConnector[] GetConnectors()
   {
      return new IConnector[] { EdgeDistance, BackgroundColorOffset, BackgroundPalette, BackgroundIterations };
   }
}
