using System;

/// <summary>
/// List kept sorted by a comparison as items are added; an item goes after the items it equals.
/// Items are not re-sorted when they change later.
/// </summary>
public class OrderedList<T> : ObservableList<T>
{
	private readonly Comparison<T> _comparison;

	public OrderedList(Comparison<T> comparison)
	{
		_comparison = comparison;
	}

	public override void Add(T item)
	{
		var index = _items.FindIndex(other => _comparison(item, other) < 0);
		InsertItem(index < 0 ? _items.Count : index, item);
	}
}
