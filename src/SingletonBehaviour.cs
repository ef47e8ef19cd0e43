/// <summary>
/// Scene singleton reached as its own type; derived classes that override Awake call base.Awake.
/// </summary>
public abstract class SingletonBehaviour<T> : IndexedSingletonBehaviour<T>
{
}
