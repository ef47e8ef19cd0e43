/// <summary>
/// Handles the brushes of one type: create, delete, frame update and depth update.
/// </summary>
public interface IBrushTypeRenderer {
	BrushType GetBrushType();
	void Create(BrushModel brush);
	void Delete(BrushModel brush);
	void FrameUpdate();
	void UpdateDepths();
}
