/// <summary>
/// Marker for binders that can be shown and hidden.
/// </summary>
public interface IViewable {
}
