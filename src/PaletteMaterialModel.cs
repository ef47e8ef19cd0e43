/// <summary>
/// Palette coloring material with no fields of its own, published under "Palette".
/// </summary>
public class PaletteMaterialModel : ColoringMaterialModel {
	public const string Name = "Palette";

	public override string GetName() {
		return Name;
	}
}
