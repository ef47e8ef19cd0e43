using System;
using UnityEngine;

/// <summary>
/// Represents an interval slider with movable thumbs for setting an interval between two values.
/// The intervals are yoked by the beat-level, i.e. it is impossible not to position the interval on
/// beat-boundaries.
/// The control works with Coordinate Systems:
/// - Absolute: used by dfGUI to specify position, e.g. the output of GetAbsolutePosition().
/// 
/// The interval has start and end thumbs, which together with the background are children of the interval control.
/// XIntervalMin represents the x position of the interval minimum, i.e. XIntervalMin is the 
/// center of the beginning thumb. Same for XIntervalMax.
/// 
/// There's also a Filler which fills up the space from XIntervalMin to XIntervalMax.
/// </summary>
public class IntervalSliderControl : MonoBehaviour
{

	/// <summary>
	/// The minimum width of the interval, in beats.
	/// </summary>
	private const float IntervalMinWidthBeats = 1;

	/// <summary>
	/// The left thumb, responsible for the interval beginning.
	/// </summary>
	public dfButton LeftThumb;

	/// <summary>
	/// The right thumb, responsible for the interval ending.
	/// </summary>
	public dfButton RightThumb;

	/// <summary>
	/// The background on which the interval is illustrated.
	/// </summary>
	public dfControl Background;

	/// <summary>
	/// The filler filling up the gap between the thumbs.
	/// </summary>
	public dfControl Filler;

	/// <summary>
	/// Distance from the absolute x-axis of the parent control to this control.
	/// Each control has a local position which is relative to their parent, and an absolute position which is the
	/// sum of the parent's and the local position.
	/// </summary>
	private float _absoluteToLocalOffset;

	/// <summary>
	/// The size of the thumbs.
	/// Both thumbs have the same width.
	/// </summary>
	private float _thumbWidth;

	/// <summary>
	/// The distance from the mouse click to the position of the left thumb.
	/// </summary>
	private float _leftThumbClickOffset;

	/// <summary>
	/// The distance from the mouse click to the position of the right thumb.
	/// </summary>
	private float _rightThumbClickOffset;

	/// <summary>
	/// The size of the interval, in beats.
	/// </summary>
	private float _intervalMax;

	/// <summary>
	/// The interval that is currently referenced.
	/// </summary>
	private ObservableFloatInterval _interval;

	/// <summary>
	/// Is the left thumb currently moving?
	/// </summary>
	private bool _movingLeftThumb;

	/// <summary>
	/// Is the right thumb currently moving?
	/// </summary>
	private bool _movingRightThumb;

	/// <summary>
	/// Limit move on x-axis.
	/// </summary>
	private float _leftMoveBoundary;

	/// <summary>
	/// Limit move on x-axis.
	/// </summary>
	private float _rightMoveBoundary;

	/// <summary>
	/// Should the thumbs be hidden when the interval reaches the track boundaries?
	/// </summary>
	public bool HideBeginEndThumbs { get; set; }

	/// <summary>
	/// Should dragging to interval boundaries be disabled?
	/// </summary>
	public bool DisableDragToEdges { get; set; }

	/// <summary>
	/// Only press and release are subscribed here. MouseMove is attached on mouse down and detached
	/// on mouse up, so moves are handled only while a drag is active.
	/// </summary>
	public void Awake()
	{
		LeftThumb.MouseDown += LeftThumbMouseDown;
		LeftThumb.MouseUp += LeftThumbMouseUp;

		RightThumb.MouseDown += RightThumbMouseDown;
		RightThumb.MouseUp += RightThumbMouseUp;
	}

	/// <summary>
	/// Position on x-axis where the interval begins. Use the absolute interval here.
	/// </summary>
	private float XIntervalMin
	{
		// The usable track is inset by one thumb width on each side of the background. Example:
		// background at x 100 and thumbs 10 wide give XIntervalMin 110.
		get { return Background.GetAbsolutePosition().x + _thumbWidth; }
	}

	/// <summary>
	/// Position on x-axis where the interval end. Use the absolute interval here.
	/// </summary>
	private float XIntervalMax
	{
		get { return XIntervalMin + IntervalWidth; }
	}

	private float IntervalWidth
	{
		// Example: a background 220 wide with thumbs 10 wide gives 200, so XIntervalMax is 110 +
		// 200 = 310.
		get { return Background.Width - 2 * _thumbWidth; }
	}

	public void Start()
	{
		// Both thumbs share _thumbWidth, so they must be equally wide.
		DebugUtility.Assert(LeftThumb.Width == RightThumb.Width);

		_thumbWidth = LeftThumb.Width;
		// The offset is captured once here. Absolute to local conversion assumes the background
		// does not move afterwards.
		_absoluteToLocalOffset = Background.GetAbsolutePosition().x;

		// These defaults hold until SetMoveInterval narrows them. That call overwrites them only
		// if it runs after Start.
		_leftMoveBoundary = XIntervalMin - _thumbWidth;
		_rightMoveBoundary = XIntervalMax;
	}


	/// <summary>
	/// Sets the interval.
	/// Use null to reset.
	/// </summary>
	/// <param name="interval">Interval.</param>
	public void SetInterval(ObservableFloatInterval interval)
	{
		// A drag in progress is cancelled first so it cannot write into the newly set interval.
		CancelDrag();

		if (_interval != null)
		{
			// The old interval is unsubscribed so its later changes no longer move the thumbs.
			_interval.Changed -= UpdateInterval;
		}

		_interval = interval;

		if (_interval != null)
		{
			_interval.Changed += UpdateInterval;
			// Thumbs are synced to the new values immediately. With null they stay where they
			// were.
			UpdateInterval();
		}
	}

	/// <summary>
	/// Reset the interval.
	/// </summary>
	public void ResetInterval()
	{
		SetInterval(null);
	}

	private void UpdateInterval()
	{
		// Visibility is only touched when hiding is enabled. Otherwise thumbs keep whatever
		// visibility they had.
		if (HideBeginEndThumbs)
		{
			UpdateThumbsEnabled();
		}

		UpdateInterval(_interval.Begin.Value, _interval.End.Value);
	}

	private void UpdateThumbsEnabled()
	{
		// The left thumb hides at beat 0. The right thumb hides once the end index reaches the
		// track length index. The end is compared as an index from TimeConverter.BeatsToIndex, not
		// as raw beats.
		SetThumbVisible(LeftThumb, _interval.Begin.Value > 0);

		var trackLengthIndex = TimeConverter.BeatsToIndex(GetIntervalMax());
		var endIndex = TimeConverter.BeatsToIndex(_interval.End.Value);
		SetThumbVisible(RightThumb, endIndex < trackLengthIndex);
	}

	private static void SetThumbVisible(dfButton button, bool isVisible)
	{
		button.IsVisible = isVisible;
	}

	private float GetIntervalMax()
	{
		// Every beat and pixel conversion divides by this track length, so it must be above zero.
		var track = TrackPlayer.Instance.Track;
		return track.Metadata.LengthBeats.Value;
	}

	private float GetIntervalMinWidthPixels()
	{
		// Pixels spanned by IntervalMinWidthBeats. Example: 200 pixels over 50 beats with a 1 beat
		// minimum gives 4 pixels.
		var pixels = (XIntervalMax - XIntervalMin) * IntervalMinWidthBeats;
		return pixels / GetIntervalMax();
	}

	private void CancelDrag()
	{
		// Cancel uncompleted drag operations:
		// 1) To avoid complicated update hassle
		// 2) If the interval/beatmap is change, drag operation might be illegal after the change 

		if (_movingLeftThumb)
		{
			// The handlers ignore their arguments, so null is passed.
			LeftThumbMouseUp(null, null);
		}

		if (_movingRightThumb)
		{
			RightThumbMouseUp(null, null);
		}
	}

	private void LeftThumbMouseDown(dfControl control, dfMouseEventArgs mouseEvent)
	{
		// The left thumb's indicating x is its absolute x plus one thumb width. The right thumb's
		// is its absolute x.
		var xThumbCenter = LeftThumb.GetAbsolutePosition().x + _thumbWidth;
		// The stored offset is subtracted on every move, so the thumb keeps its grip point instead
		// of jumping to the cursor.
		_leftThumbClickOffset = GetLeftThumbMouseIndicateX(mouseEvent) - xThumbCenter;

		LeftThumb.MouseMove += LeftThumbMouseMove;
		_movingLeftThumb = true;
	}

	/// <summary>
	/// Get the mouse indicate x position for drags to the left thumb.
	/// The center of the left thumb is used as base for x position calculations.
	/// </summary>
	private float GetLeftThumbMouseIndicateX(dfMouseEventArgs mouseEvent)
	{
		// The thumb width is added here and in xThumbCenter, so it cancels out in the offset.
		return mouseEvent.Position.x + _thumbWidth;
	}

	private void RightThumbMouseDown(dfControl control, dfMouseEventArgs mouseEvent)
	{
		var xThumbCenter = RightThumb.GetAbsolutePosition().x;
		_rightThumbClickOffset = mouseEvent.Position.x - xThumbCenter;

		RightThumb.MouseMove += RightThumbMouseMove;
		_movingRightThumb = true;
	}

	private void LeftThumbMouseUp(dfControl control, dfMouseEventArgs mouseEvent)
	{
		LeftThumb.MouseMove -= LeftThumbMouseMove;
		_movingLeftThumb = false;
	}

	private void RightThumbMouseUp(dfControl control, dfMouseEventArgs mouseEvent)
	{
		RightThumb.MouseMove -= RightThumbMouseMove;
		_movingRightThumb = false;
	}

	private void LeftThumbMouseMove(dfControl control, dfMouseEventArgs mouseEvent)
	{
		// With DisableDragToEdges the begin stays one minimum width from the track start. beginMax
		// always keeps one minimum width before the right thumb.
		var minWidthAddition = DisableDragToEdges ? GetIntervalMinWidthPixels() : 0;
		var beginMin = XIntervalMin + minWidthAddition;

		var xRightThumb = RightThumb.GetAbsolutePosition().x;
		var beginMax = xRightThumb - GetIntervalMinWidthPixels();

		var x = GetLeftThumbMouseIndicateX(mouseEvent) - _leftThumbClickOffset;

		UpdateThumb(LeftThumb, x, beginMin, beginMax);
	}

	private void RightThumbMouseMove(dfControl control, dfMouseEventArgs mouseEvent)
	{
		var xLeftThumb = GetLeftThumbIndicateX();
		// The end must stay at least one minimum width after the begin.
		var endMin = xLeftThumb + GetIntervalMinWidthPixels();

		var x = mouseEvent.Position.x - _rightThumbClickOffset;
		var minWidthAddition = DisableDragToEdges ? GetIntervalMinWidthPixels() : 0;
		var endMax = XIntervalMax - minWidthAddition;

		UpdateThumb(RightThumb, x, endMin, endMax);
	}

	/// <summary>
	/// Snaps to the nearest whole beat. Example: XIntervalMin 110, width 200, 50 beats: x 123 is
	/// 0.065, i.e. 3.25 beats. That rounds to 3 beats, so 0.06 and pixel 122.
	/// </summary>
	private float RoundToBeatPixels(float x)
	{
		var relative = PixelsToRelative(x);
		var exactBeats = GetIntervalMax() * relative;
		var roundedBeats = Mathf.Round(exactBeats);
		var roundedRelative = roundedBeats / GetIntervalMax();
		return RelativeToPixels(roundedRelative);
	}



	private void UpdateThumb(dfControl thumb, float offsetPosition, float min, float max)
	{
		// The bounds from SetMoveInterval narrow min and max further. If lower exceeds upper, the
		// first branch wins and the thumb goes to lower.
		var lower = Math.Max(min, _leftMoveBoundary);
		var upper = Math.Min(max, _rightMoveBoundary);

		if (offsetPosition < lower)
		{
			SetThumbPosition(thumb, lower);
		}
		else if (offsetPosition > upper)
		{
			SetThumbPosition(thumb, upper);
		}
		else
		{
			SetThumbPosition(thumb, offsetPosition);
		}

		UpdateObservableInterval();
		UpdateFiller();
	}

	/// <summary>
	/// Sets the position of a thumb, snapped to beat boundaries.
	/// </summary>
	/// <param name="xIndicate">X indicate.</param>
	private void SetThumbPosition(dfControl thumb, float xIndicate)
	{
		// The position is snapped to a beat, then to a whole pixel. The right thumb's left edge
		// lands on it. The left thumb is shifted left a width so its right edge lands there.
		var xAbsolute = Mathf.Round(RoundToBeatPixels(xIndicate));
		var xLocalCenter = xAbsolute - _absoluteToLocalOffset;
		var thumbShift = (thumb == LeftThumb) ? _thumbWidth : 0;
		thumb.Position = new Vector3(xLocalCenter - thumbShift, thumb.Position.y);
	}

	/// <summary>
	/// Update the filler to represent the actual interval.
	/// </summary>
	private void UpdateFiller()
	{
		// The filler spans the gap between the left thumb's right edge and the right thumb's left
		// edge.
		var x = GetLeftThumbIndicateX() - _absoluteToLocalOffset;
		Filler.Position = new Vector3(x, Filler.Position.y);
		Filler.Width = RightThumb.Position.x - LeftThumb.Position.x - _thumbWidth;
	}

	/// <summary>
	/// Updates the interval according to the current position of the thumbs.
	/// </summary>
	private void UpdateObservableInterval()
	{
		if (_interval != null)
		{
			// Both ends are rounded to whole beats before TimeConverter.GetSampledBeats.
			var roundedBegin = Mathf.Round(GetIntervalMax() * GetBeginRelative());
			var roundedEnd = Mathf.Round(GetIntervalMax() * GetEndRelative());
			var begin = TimeConverter.GetSampledBeats(roundedBegin);
			var end = TimeConverter.GetSampledBeats(roundedEnd);

			_interval.Begin.Value = begin;
			_interval.End.Value = end;
		}
	}

	/// <summary>
	/// Updates the interval (begin and end) and the filler to represent it.
	/// </summary>
	private void UpdateInterval(float begin, float end)
	{
		// Beats become [0, 1] by dividing by the track length.
		DebugUtility.Assert(GetIntervalMax() > 0);
		SetLeftFromUnit(begin / GetIntervalMax());
		SetRightFromUnit(end / GetIntervalMax());
		UpdateFiller();
	}

	/// <summary>
	/// Gets the beginning of the interval [0, 1] according to the current thumb position.
	/// </summary>
	private float GetBeginRelative()
	{
		return PixelsToRelative(GetLeftThumbIndicateX());
	}

	private float GetLeftThumbIndicateX()
	{
		return LeftThumb.GetAbsolutePosition().x + _thumbWidth;
	}

	/// <summary>
	/// Sets the beginning of the interval.
	/// Calling this updates the position of the left thumb.
	/// </summary>
	/// <param name="relative">Relative, between [0, 1].</param>
	private void SetLeftFromUnit(float relative)
	{
		var pixels = RelativeToPixels(relative);
		SetThumbPosition(LeftThumb, pixels);
	}

	/// <summary>
	/// Gets the end of the interval [0, 1] according to the current thumb position.
	/// </summary>
	private float GetEndRelative()
	{
		return PixelsToRelative(RightThumb.GetAbsolutePosition().x);
	}

	/// <summary>
	/// Sets the end of the interval.
	/// Calling this updates the position of the end thumb.
	/// </summary>
	/// <param name="relative">Relative, between [0, 1].</param>
	private void SetRightFromUnit(float relative)
	{
		var pixels = RelativeToPixels(relative);
		SetThumbPosition(RightThumb, pixels);
	}

	/// <summary>
	/// Converts pixels to a relative [0, 1] representation. Use absolute pixel coordinates.
	/// </summary>
	private float PixelsToRelative(float pixels)
	{
		return MathUtility.Normalize(pixels, XIntervalMin, XIntervalMax);
	}

	/// <summary>
	/// Converts a relative [0,1] position to a pixel value. Use absolute pixel coordinates.
	/// </summary>
	private float RelativeToPixels(float relative)
	{
		return MathUtility.InterpolateLinear(relative, XIntervalMin, XIntervalMax);
	}


	/// <summary>
	/// Set the boundary for thumb movements. this give users to a more direct feedback that
	/// their drag operations, especially for constraints that will not snap to other structures.
	/// Drag operations will be cut off if they attempt to pass the boundary. 
	/// </summary>
	/// <param name="moveInterval">The interval to limit movement by.</param>
	public void SetMoveInterval(IFloatInterval moveInterval)
	{
		// Converts beat bounds to absolute pixels using the current layout. Example: begin 10 of
		// 50 beats with XIntervalMin 110 and width 200 gives 150.
		var leftRelative = (moveInterval.GetBegin() / GetIntervalMax());
		var rightRelative = (moveInterval.GetEnd() / GetIntervalMax());

		_leftMoveBoundary = RelativeToPixels(leftRelative);
		_rightMoveBoundary = RelativeToPixels(rightRelative);
	}
}
