using System.Collections;
using System.Collections.Generic;

/// <summary>
/// List that reports every item added or removed, one notification per item.
/// </summary>
public class ObservableList<T> : IObservableList<T>
{
	protected readonly List<T> _items = new List<T>();

	public event Notification<T> ItemAdded;
	public event Notification<T> ItemRemoved;

	public int Count
	{
		get { return _items.Count; }
	}

	public T this[int index]
	{
		get { return _items[index]; }
	}

	public int IndexOf(T item)
	{
		return _items.IndexOf(item);
	}

	public bool Contains(T item)
	{
		return _items.Contains(item);
	}

	public virtual void Add(T item)
	{
		InsertItem(_items.Count, item);
	}

	public void AddRange(IEnumerable<T> items)
	{
		foreach (var item in items)
		{
			Add(item);
		}
	}

	protected void InsertItem(int index, T item)
	{
		_items.Insert(index, item);
		ItemAdded.SafeInvoke(item);
	}

	/// <summary>
	/// Returns false, and raises nothing, when the item is not in the list.
	/// </summary>
	public bool Remove(T item)
	{
		if (!_items.Remove(item))
		{
			return false;
		}
		ItemRemoved.SafeInvoke(item);
		return true;
	}

	/// <summary>
	/// Removes the items one by one, so ItemRemoved is raised for each.
	/// </summary>
	public void Clear()
	{
		foreach (var item in _items.ToArray())
		{
			Remove(item);
		}
	}

	public IEnumerator<T> GetEnumerator()
	{
		return _items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
