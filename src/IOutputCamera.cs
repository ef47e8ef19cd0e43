/// <summary>
/// Begins and ends rendering the output to a texture of a given resolution, and resizes that
/// output.
/// </summary>
public interface IOutputCamera {
	void BeginRenderOutputToTexture(Resolution resolution, float aspectRatio);
	void EndRenderOutputToTexture();
	void ResizeOutput(Resolution resolution);
}
