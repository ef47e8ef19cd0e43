/// <summary>
/// Adds a visibility track for a brush to position recording. StartRecording starts the Visible
/// recorder first and then the X and Y recording. A press marks the brush visible. A release hides
/// it only when constant mode is off and the track player is playing, so a stroke drawn while
/// playback is paused stays visible.
/// </summary>
public class StrokeRecorder : PositionRecorder
{
   private BoolConnector _visibleConnector;
   private readonly BoolRecorder _visibleRecorder = new BoolRecorder();

   public override bool ConstantMode
   {
      get { return base.ConstantMode; }
      set
      {
         base.ConstantMode = value;
         _visibleRecorder.ConstantMode = value;
      }
   }

   private BoolVariable VisibleEditVariable
   {
      get { return (BoolVariable)_visibleConnector.Composite.GetVariableAtIndex(ActiveIndex); }
   }

   public void StartRecording(BrushModel brush)
   {
      _visibleConnector = brush.Visible;
      _visibleRecorder.VariableBeginIndex = GetBeginIndex(_visibleConnector);
      _visibleRecorder.StartRecording(VisibleEditVariable);
      // Called last because the base may replay a press for a held button, and that press calls
      // SetVisible, which needs the visibility recorder to be running already.
      StartRecording(brush.X, brush.Y);
   }

   public override void StopRecording()
   {
      _visibleRecorder.StopRecording();
      base.StopRecording();
   }

   public void SetVisible(bool visible)
   {
      _visibleRecorder.SetCurrentValue(visible);
   }

   private static bool IsPlaying
   {
      get { return TrackPlayer.Instance.IsPlaying(); }
   }

   protected override void MouseDown(Vector2D position)
   {
      base.MouseDown(position);
      SetVisible(true);
   }

   protected override void MouseUp(Vector2D position, bool recordingEnded)
   {
      base.MouseUp(position, recordingEnded);
      if (!ConstantMode && IsPlaying)
      {
         SetVisible(false);
      }
   }
}
