/// <summary>
/// List whose order the user chooses: items can be inserted at an index and moved by one place.
/// </summary>
public class OrderableList<T> : ObservableList<T>
{
	public event Notification ItemMoved;

	/// <summary>
	/// Note the argument order: item first, then index.
	/// </summary>
	public void Insert(T item, int index)
	{
		InsertItem(index, item);
	}

	/// <summary>
	/// Moves the item one place toward the end; the last item stays.
	/// </summary>
	public void MoveForward(T item)
	{
		Move(item, 1);
	}

	/// <summary>
	/// Moves the item one place toward the start; the first item stays.
	/// </summary>
	public void MoveBackward(T item)
	{
		Move(item, -1);
	}

	private void Move(T item, int offset)
	{
		var index = _items.IndexOf(item);
		var newIndex = index + offset;
		if (newIndex < 0 || newIndex >= _items.Count)
		{
			return;
		}
		_items[index] = _items[newIndex];
		_items[newIndex] = item;
		ItemMoved.SafeInvoke();
	}
}
