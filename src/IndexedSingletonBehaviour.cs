using UnityEngine;

/// <summary>
/// Scene singleton: the component registers itself in Awake and is then reached through the static
/// Instance, typed as TIndex.
/// </summary>
public abstract class IndexedSingletonBehaviour<TSingleton, TIndex> : MonoBehaviour where TSingleton : TIndex
{
	public static TIndex Instance { get; private set; }

	public static bool Exists
	{
		get { return Instance != null; }
	}

	/// <summary>
	/// A later instance replaces the earlier one.
	/// </summary>
	public virtual void Awake()
	{
		Instance = (TIndex)(object)this;
	}
}

/// <summary>
/// Shorthand for a singleton reached as its own type.
/// </summary>
public abstract class IndexedSingletonBehaviour<T> : IndexedSingletonBehaviour<T, T>
{
}
