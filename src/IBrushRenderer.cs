/// <summary>
/// A single brush's renderer, with frame update, depth update and disposal.
/// </summary>
public interface IBrushRenderer {
	void FrameUpdate();
	void UpdateDepth();
	void Dispose();
}
