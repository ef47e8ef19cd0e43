/// <summary>
/// Identifies a mouse button, with None meaning no button.
/// </summary>
public enum MouseButton {
	None,
	Left,
	Right
}
