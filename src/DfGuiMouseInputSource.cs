/*
 * Turns mouse events from one dfGUI preview panel into MouseDown, MouseUp and MouseMoved
 * notifications. Positions are relative to the rendered image inside that panel. Awake wires the
 * panel's events to the two handlers, which keep _buttonsDown in step with the events they raise.
 * Update polls Input.mousePosition each frame to detect moves. Only the left button is tracked:
 * other buttons neither fill _buttonsDown nor raise events.
 */
using System.Collections.Generic;
using UnityEngine;

public class DfGuiMouseInputSource : MonoBehaviour, IMouseInputSource {
	public event Notification<Vector2D> MouseMoved;

	public event Notification<MouseClickData> MouseDown;

	public event Notification<MouseClickData> MouseUp;

	public dfPanel PreviewPanel;

	private Vector3 _previousMousePosition;

	private readonly List<MouseButton> _buttonsDown = new List<MouseButton>();

	public void Awake() {
		PreviewPanel.MouseDown += PreviewMouseDown;
		PreviewPanel.MouseUp += PreviewMouseUp;
	}

	private void PreviewMouseDown(dfControl control, dfMouseEventArgs mouseEvent) {
		// Skips events that another control already consumed or whose source is not the panel
		// itself.
		if (!CheckProcessEvent(mouseEvent)) {
			return;
		}
		var isLeftButton = ((mouseEvent.Buttons & dfMouseButtons.Left) == dfMouseButtons.Left);
		var button = isLeftButton ? MouseButton.Left : MouseButton.None;
		// A second left press with no release in between first raises a MouseUp, so listeners see
		// left down and up in pairs.
		if (isLeftButton) {
			if (_buttonsDown.Contains(MouseButton.Left)) {
				DebugUtility.LogDebug("mouse down while up");
				InvokeMouseUp();
			}
			_buttonsDown.Add(button);
			DelegateUtility.SafeInvoke(MouseDown, new MouseClickData(MouseButton.Left, GetMousePosition()));
		}
	}

	private bool CheckProcessEvent(dfMouseEventArgs mouseEvent) {
		return !mouseEvent.Used && mouseEvent.Source == PreviewPanel;
	}

	private void PreviewMouseUp(dfControl control, dfMouseEventArgs mouseEvent) {
		// No Used or source check here, so any release the panel reports counts, but only if a
		// left press was recorded.
		var isLeftButton = ((mouseEvent.Buttons & dfMouseButtons.Left) == dfMouseButtons.Left);
		if (isLeftButton && _buttonsDown.Contains(MouseButton.Left)) {
			InvokeMouseUp();
		}
	}

	private void InvokeMouseUp() {
		_buttonsDown.Remove(MouseButton.Left);
		DelegateUtility.SafeInvoke(MouseUp, new MouseClickData(MouseButton.Left, GetMousePosition()));
	}

	public Vector2D GetMousePosition() {
		// The render is fitted to the track aspect ratio and centred, leaving equal blank bars;
		// e.g. an 800-wide panel with a 600-wide render gives xBlank 100, so the render's left
		// edge lies 100 px in from the panel's edge.
		var rectangle = PreviewPanel.GetScreenRect();
		float renderWidth, renderHeight;
		MathUtility.FitRectangle(rectangle.width, rectangle.height, CameraController.TrackAspectRatio, out renderWidth, out renderHeight);
		var xBlank = (rectangle.width - renderWidth) / 2;
		var yBlank = (rectangle.height - renderHeight) / 2;

		// The panel rect's y counts from the top while Input.mousePosition counts from the bottom,
		// so this is the panel's bottom edge in mouse coordinates; e.g. screen height 1080, y 100,
		// height 600 gives 380.
		var convertedYOrigin = Screen.height - rectangle.y - rectangle.height;
		var fromOriginX = Input.mousePosition.x - rectangle.x - xBlank;
		var fromOriginY = Input.mousePosition.y - convertedYOrigin - yBlank;

		return MathUtility.ScreenToRelativeCoordinates(fromOriginX, fromOriginY, renderWidth, renderHeight);
	}

	public void Update() {
		// _previousMousePosition starts at zero, so the first frame with the cursor anywhere else
		// raises a move.
		if (Input.mousePosition != _previousMousePosition) {
			DelegateUtility.SafeInvoke(MouseMoved, GetMousePosition());
			_previousMousePosition = Input.mousePosition;
		}
	}

	public bool IsButtonDown(MouseButton button) {
		return _buttonsDown.Contains(button);
	}
}
