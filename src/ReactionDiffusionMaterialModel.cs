/// <summary>
/// Feedback material with four float connectors for noise, diffusion and blur, each built with a
/// plain minimum and maximum instead of interval pairs. Its name is the literal
/// "Reaction-Diffusion" rather than a Name constant.
/// </summary>
public class ReactionDiffusionMaterialModel : FeedbackMaterialModel {
	public readonly FloatConnector NoiseWeight = new FloatConnector("Noise Weight", 1.133826f, 0, 5, "_noiseWeight");
	public readonly FloatConnector DiffusionWeight = new FloatConnector("Diffusion Weight", 0.57f, 0, 5, "_diffusionWeight");
	public readonly FloatConnector BlurLevel = new FloatConnector("Blur Level", 1, 0, 4, "_blurLevel");
	public readonly FloatConnector BlurOffsetWeight = new FloatConnector("Blur Offset Weight", 0.0f, 0f, 1f, "_blurOffsetWeight");

	public override string GetName() {
		return "Reaction-Diffusion";
	}
}
