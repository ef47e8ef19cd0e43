/// <summary>
/// Base type for output materials, which MaterialModelMapper casts its output models to.
/// </summary>
public abstract class ColoringMaterialModel : MaterialModel {
}
