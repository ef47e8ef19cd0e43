/// <summary>
/// Feedback camera operations: clearing to a colour, rendering, aspect ratio and the shader seed.
/// </summary>
public interface IFeedbackCamera {
	void Clear(RgbaColor color);
	void Render();
	void SetAspectRatio(float aspectRatio);
	void SetScreenAspectRatio();
	void UpdateShaderRandom(int seed);
}
