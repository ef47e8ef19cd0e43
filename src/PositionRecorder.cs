/// <summary>
/// Records a pointer position into an X and a Y float variable, each through its own FloatRecorder.
/// StartRecording stores the two connectors and hooks MouseDown and MouseUp on Source. It then
/// gives each recorder its begin index and starts it on the variable at the active progress index.
/// A left press subscribes to MouseMoved and a left release unsubscribes again. Every position is
/// clipped to each connector's MaxInterval before it is written. Source must be set before
/// StartRecording is called. StopRecording stops both recorders and unhooks the events; if the
/// button is still held, it also sends a release flagged with recordingEnded.
/// </summary>
public class PositionRecorder : VariableRecorderBase
{
   public IMouseInputSource Source { get; set; }

   protected bool IsButtonDown { get { return Source.IsButtonDown(MouseButton.Left); } }
   /// <summary>
   /// This reads the current pointer position, so it depends on the connectors that StartRecording
   /// stores.
   /// </summary>
   protected Vector2D ClippedPosition { get { return ClipToBounds(Source.GetMousePosition()); } }

   private FloatConnector _xConnector;
   private FloatConnector _yConnector;
   private readonly FloatRecorder _xRecorder = new FloatRecorder();
   private readonly FloatRecorder _yRecorder = new FloatRecorder();

   /// <summary>
   /// This is the variable that the X connector's composite holds at the active index; the cast
   /// throws if that variable is not a FloatVariable.
   /// </summary>
   private FloatVariable XEditVariable
   {
      get { return (FloatVariable)_xConnector.Composite.GetVariableAtIndex(ActiveIndex); }
   }

   private FloatVariable YEditVariable
   {
      get { return (FloatVariable)_yConnector.Composite.GetVariableAtIndex(ActiveIndex); }
   }

   /// <summary>
   /// The mode is pushed down to both axis recorders so that they match the base.
   /// </summary>
   public override bool ConstantMode
   {
      get { return base.ConstantMode; }
      set
      {
         base.ConstantMode = value;
         _xRecorder.ConstantMode = value;
         _yRecorder.ConstantMode = value;
      }
   }

   protected Vector2D ClipToBounds(Vector2D position)
   {
      // Each axis is clipped on its own, against the MaxInterval of its own connector.
      float x = _xConnector.MaxInterval.ClipToInterval(position.X);
      float y = _yConnector.MaxInterval.ClipToInterval(position.Y);
      return new Vector2D(x, y);
   }

   protected static int ActiveIndex
   {
      get { return ProgressProvider.GetActiveIndex(); }
   }

   /// <summary>
   /// Returns where, inside the connector's composite, the variable for the active index begins.
   /// </summary>
   protected int GetBeginIndex(IConnector connector)
   {
      int index = ProgressProvider.GetActiveIndex();
      return connector.Composite.GetVariableBeginIndex(index);
   }

   public virtual void StartRecording(FloatConnector xConnector, FloatConnector yConnector)
   {
      _xConnector = xConnector;
      _yConnector = yConnector;
      PrepareStartRecording();

      Source.MouseDown += MouseDownClicked;
      Source.MouseUp += MouseUpClicked;

      // Each recorder receives its begin index before it starts recording.
      _xRecorder.VariableBeginIndex = GetBeginIndex(_xConnector);
      _xRecorder.StartRecording(XEditVariable);
      _yRecorder.VariableBeginIndex = GetBeginIndex(_yConnector);
      _yRecorder.StartRecording(YEditVariable);

      // No MouseDown event will arrive for a button that is already held, so a press is replayed
      // at the current clipped position to begin the stroke.
      if (IsButtonDown)
      {
         MouseDownClicked(new MouseClickData(MouseButton.Left, ClippedPosition));
      }
   }

   public override void StopRecording()
   {
      _xRecorder.StopRecording();
      _yRecorder.StopRecording();

      Source.MouseDown -= MouseDownClicked;
      Source.MouseUp -= MouseUpClicked;

      // A button still held at stop gets a release with recordingEnded set to true. This also
      // removes the MouseMoved handler.
      if (IsButtonDown)
      {
         LeftMouseUpClicked(new MouseClickData(MouseButton.Left, ClippedPosition), true);
      }
      base.StopRecording();
   }

   private void MouseDownClicked(MouseClickData clickData)
   {
      if (clickData.Button == MouseButton.Left)
      {
         // Moves are recorded only while the left button is down.
         Source.MouseMoved += InvokeMouseMoved;
         InvokeMouseDown(clickData);
      }
   }

   private void MouseUpClicked(MouseClickData clickData)
   {
      if (clickData.Button == MouseButton.Left)
      {
         LeftMouseUpClicked(clickData, false);
      }
   }

   private void LeftMouseUpClicked(MouseClickData clickData, bool recordingEnded)
   {
      InvokeMouseUp(clickData, recordingEnded);
      Source.MouseMoved -= InvokeMouseMoved;
   }

   private void InvokeMouseMoved(Vector2D position)
   {
      MouseMoved(ClipToBounds(position));
   }

   private void InvokeMouseDown(MouseClickData data)
   {
      MouseDown(ClipToBounds(data.Position));
   }

   private void InvokeMouseUp(MouseClickData data, bool recordingEnded)
   {
      MouseUp(ClipToBounds(data.Position), recordingEnded);
   }

   private void SetPosition(Vector2D position)
   {
      SetPositionX(position.X);
      SetPositionY(position.Y);
   }

   public void SetPositionX(float x)
   {
      _xRecorder.SetCurrentValue(x);
   }

   public void SetPositionY(float y)
   {
      _yRecorder.SetCurrentValue(y);
   }

   /// <summary>
   /// These hooks are virtual so that subclasses can add to them; MouseMoved itself is not virtual.
   /// </summary>
   protected virtual void MouseDown(Vector2D position)
   {
      SetPosition(position);
   }

   protected virtual void MouseUp(Vector2D position, bool recordingEnded)
   {
      SetPosition(position);
   }

   protected void MouseMoved(Vector2D position)
   {
      SetPosition(position);
   }
}
