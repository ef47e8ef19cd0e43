/// <summary>
/// Marker for objects that carry a name.
/// </summary>
public interface INameable {
}
