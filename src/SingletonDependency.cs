/// <summary>
/// Dependency singleton reached as its own type and created on first access of Instance.
/// </summary>
public abstract class SingletonDependency<T> : IndexedSingletonDependency<T>
{
}
