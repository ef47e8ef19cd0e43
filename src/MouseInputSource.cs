/*
 * Turns calls from the UI layer into MouseDown, MouseUp and MouseMoved notifications with
 * positions relative to the full screen resolution. Callers report clicks through MouseClicked and
 * poll for moves with UpdateMousePosition. _buttonsDown records presses so that IsButtonDown and
 * releases stay consistent.
 */
using System.Collections.Generic;
using UnityEngine;

public class MouseInputSource : IndexedSingletonDependency<MouseInputSource, IMouseInputSource>, IMouseInputSource {
	public event Notification<Vector2D> MouseMoved;

	public event Notification<MouseClickData> MouseDown;

	public event Notification<MouseClickData> MouseUp;

	private Vector3 _previousMousePosition;

	private readonly List<MouseButton> _buttonsDown = new List<MouseButton>();

	private bool MouseInputEnabled { get { return true; } }

	public Vector2D GetMousePosition() {
		var resolution = ResolutionUtility.Instance.GetScreenResolution();
		return MathUtility.ScreenToRelativeCoordinates(Input.mousePosition.x, Input.mousePosition.y, resolution.Width, resolution.Height);
	}

	public static MouseButton GetButton() {
		// Touch ID -1 maps to Left and -2 to Right; any other ID, including non-negative ones,
		// maps to None.
		if (UICamera.currentTouchID == -1)
			return MouseButton.Left;
		if (UICamera.currentTouchID == -2)
			return MouseButton.Right;
		return MouseButton.None;
	}

	public void MouseClicked(bool isDown, MouseButton button) {
		if (!MouseInputEnabled) {
			return;
		}
		if (isDown) {
			// A repeated press would add a duplicate entry, and one release then removes only one
			// copy.
			DebugUtility.Assert(!_buttonsDown.Contains(button));
			_buttonsDown.Add(button);
			DelegateUtility.SafeInvoke(MouseDown, new MouseClickData(button, GetMousePosition()));
		} else {
			// A release without a recorded press raises no MouseUp.
			if (_buttonsDown.Contains(button)) {
				_buttonsDown.Remove(button);
				DelegateUtility.SafeInvoke(MouseUp, new MouseClickData(button, GetMousePosition()));
			}
		}
	}

	public void UpdateMousePosition() {
		if (!MouseInputEnabled) {
			return;
		}
		if (Input.mousePosition != _previousMousePosition) {
			DelegateUtility.SafeInvoke(MouseMoved, GetMousePosition());
			_previousMousePosition = Input.mousePosition;
		}
	}

	public bool IsButtonDown(MouseButton button) {
		return _buttonsDown.Contains(button);
	}
}
