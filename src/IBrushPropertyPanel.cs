/// <summary>
/// A panel tied to one brush type that can be shown or hidden.
/// </summary>
public interface IBrushPropertyPanel {
	BrushType GetTargetBrushType();
	void SetVisible(bool isVisible);
}
