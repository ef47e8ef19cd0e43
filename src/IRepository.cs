/// <summary>
/// Marker for repositories of items of type T.
/// </summary>
public interface IRepository<T> {
}
