/// <summary>
/// Nova coloring material published under the name "2nd Order Nova".
/// </summary>
public class NovaMaterialModel : NovaMaterialModelBase {
	public const string Name = "2nd Order Nova";

	public override string GetName() {
		return Name;
	}
}
