/// <summary>
/// Plain-class singleton held by Dependencies, created on first access of Instance and reached as
/// TIndex.
/// </summary>
public abstract class IndexedSingletonDependency<TSingleton, TIndex> where TSingleton : TIndex
{
	public static TIndex Instance
	{
		get { return Dependencies.Get<TSingleton>(); }
	}
}

/// <summary>
/// Shorthand for a dependency reached as its own type.
/// </summary>
public abstract class IndexedSingletonDependency<T> : IndexedSingletonDependency<T, T>
{
}
