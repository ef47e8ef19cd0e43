/// <summary>
/// Curly feedback material: the shared curly density and speed connectors plus diffusion and
/// differential weights.
/// </summary>
public class CurlyMaterialModel : CurlyMaterialModelBase {
	public const string Name = "Curly";

	public readonly FloatConnector DiffusionWeight = new FloatConnector("Diffusion", 0.0002f, -0.001f, 0.005f, "_diffusionWeight");

	public readonly FloatConnector Differential = new FloatConnector("Differential", 0.005f, -0.05f, 0.05f, "_delta");

	public override string GetName() {
		return Name;
	}
}
