/// <summary>
/// Nova coloring material published under the name "Ducky".
/// </summary>
public class DuckyMaterialModel : NovaMaterialModelBase {
	public const string Name = "Ducky";

	public override string GetName() {
		return Name;
	}
}
