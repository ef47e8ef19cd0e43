/// <summary>
/// Base type that MaterialModelMapper's feedback factories cast their results to.
/// </summary>
public abstract class FeedbackMaterialModel : MaterialModel {
}
