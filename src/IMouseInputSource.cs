/// <summary>
/// Mouse position and button state, with events for moves, presses and releases.
/// </summary>
public interface IMouseInputSource {
	event Notification<Vector2D> MouseMoved;
	event Notification<MouseClickData> MouseDown;
	event Notification<MouseClickData> MouseUp;

	Vector2D GetMousePosition();
	bool IsButtonDown(MouseButton button);
}
