/// <summary>
/// Immutable record of the button involved and the position, sent with MouseDown and MouseUp.
/// </summary>
public class MouseClickData {
	public MouseButton Button { get; private set; }

	public Vector2D Position { get; private set; }

	public MouseClickData(MouseButton button, Vector2D position) {
		Button = button;
		Position = position;
	}
}
