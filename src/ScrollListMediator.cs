using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Mediator that mediates between a dynamic item list and a ListControl.
/// </summary>
/// <typeparam name="ItemType">Type of item in the list.</typeparam>
public abstract class ScrollListMediator<ItemType> : IScrollListMediator
	where ItemType : class
{
	/// <summary>
	/// Observable to which the consumer subscribes.
	/// </summary>
	protected IObservable<ItemType> _observable;

	/// <summary>
	/// List that visualizes the items.
	/// </summary>
	private IScrollListControl _scrollList;

	/// <summary>
	/// Subclass need to specify how their list item should be created.
	/// </summary>
	/// <param name="item">Item.</param>
	protected abstract IScrollListItem CreateScrollListItem(ItemType item);

	/// <summary>
	/// Items by their wrapper in the scoll list.
	/// </summary>
	private readonly Map<IScrollListItem, ItemType> _itemsMap = new Map<IScrollListItem, ItemType>();

	/// <summary>
	/// Items sorted in the same order as the GUI scroll list.
	/// </summary>
	private readonly List<IScrollListItem> _sortedItems = new List<IScrollListItem>();

	/// <summary>
	/// Called when selection has changed (internally or programmatically).
	/// </summary>
	protected virtual void SelectionChanged(ItemType item)
	{
		// GetListItem returns null for unknown or null items, which selects the empty entry if one
		// exists.
		_scrollList.SelectItem(GetListItem(item));
	}

	/// <summary>
	/// Shares the selection with an observable in both directions, replacing any observable set
	/// before. The current value is shown at once if the scroll list is already set.
	/// </summary>
	public void SetSelectionObservable(IObservable<ItemType> observable)
	{
		if (_observable != null)
		{
			_observable.Changed -= SelectionChanged;
		}
		_observable = observable;
		_observable.Changed += SelectionChanged;
		if (_scrollList != null)
		{
			SelectionChanged(_observable.Value);
		}
	}

	/// <summary>
	/// Gets the items.
	/// Use this to stay decoupled from the concrete source of items.
	/// </summary>
	public IObservableList<ItemType> SourceCollection { get; private set; }

	/// <summary>
	/// Sets the source collection.
	/// </summary>
	public virtual void SetSourceCollection(IObservableList<ItemType> items)
	{
		// Items are added now only if the scroll list is already set. Otherwise SetScrollList adds
		// them later.
		SourceCollection = items;
		TryAddItems();

		items.ItemAdded += AddItem;
		items.ItemRemoved += RemoveItem;
	}

	/// <summary>
	/// Tries to add item if both scroll list and items are specified.
	/// </summary>
	private void TryAddItems()
	{
		if (SourceCollection != null)
		{
			AddItems(SourceCollection);
		}
	}

	/// <summary>
	/// Adds items to the list if available.
	/// </summary>
	public void AddItems(IEnumerable<ItemType> items)
	{
		foreach (ItemType item in items)
		{
			AddItem(item);
		}
	}

	/// <summary>
	/// Adds a single item if possible (dependent on whether control is current specified).
	/// </summary>
	public void AddItem(ItemType item)
	{
		// Items arriving before the scroll list are skipped here. TryAddItems in SetScrollList
		// adds the whole SourceCollection afterwards.
		if (_scrollList == null)
		{
			return;
		}

		var scrollListItem = CreateScrollListItem(item);

		// The key is the list item and the value is the source item. Lookups by source item use
		// the reverse direction.
		_itemsMap.Add(scrollListItem, item);

		_sortedItems.Add(scrollListItem);
		_scrollList.Add(scrollListItem);
		// The list is re-sorted after every single add, so AddItems with n items sorts n times.
		UpdateSorting();
	}

	/// <summary>
	/// Update the sorting of the scroll list item wrappers.
	/// </summary>
	/// <remarks>
	/// Must only be called if a new item is added, if an item is removed or the items change it's sort key.
	/// Sorting does NOT need to be updated each update. 
	/// </remarks>
	protected void UpdateSorting()
	{
		_sortedItems.Sort(ScrollListItemComparison);
		_scrollList.UpdateSorting(_sortedItems);
	}

	/// <summary>
	/// Comparison for two IScrollListItems.
	/// </summary>
	private int ScrollListItemComparison(IScrollListItem first, IScrollListItem second)
	{
		// Ordinal comparison is case sensitive and ordered by character code, so "B" sorts before
		// "a".
		return string.Compare(first.GetSortKey(), second.GetSortKey(), StringComparison.Ordinal);
	}

	/// <summary>
	/// Removes a single item if possible (dependent on whether control is current specified).
	/// </summary>
	public void RemoveItem(ItemType item)
	{
		// Items are only added once the scroll list is set, so before that there is nothing to
		// remove. The reverse lookup throws KeyNotFoundException for an item never added.
		if (_scrollList == null)
		{
			return;
		}

		_scrollList.Remove(_itemsMap[item]);
		var scrollListItem = _itemsMap[item];
		_sortedItems.Remove(scrollListItem);
		_itemsMap.Remove(item);
	}

	/// <summary>
	/// Clears the list items if available, but keep track of them.
	/// </summary>
	public void ClearSourceCollection()
	{
		DebugUtility.Assert(SourceCollection != null);
		// Every item of the source collection must still be in the map.
		ClearItems(SourceCollection);

		SourceCollection.ItemAdded -= AddItem;
		SourceCollection.ItemRemoved -= RemoveItem;
		SourceCollection = null;
	}

	/// <summary>
	/// Clears all items added by this mediator to the currently specified list control.
	/// </summary>
	public void ClearItems()
	{
		// This is a snapshot, because RemoveItem changes the map during the loop.
		ClearItems(_itemsMap.GetValues().ToArray());
	}

	/// <summary>
	/// Clears the list items if available, but keep track of them.
	/// </summary>
	public void ClearItems(IEnumerable<ItemType> items)
	{
		foreach (ItemType item in items)
		{
			RemoveItem(item);
		}
	}

	/// <summary>
	/// Gets the ListItem that represents an object from the scroll list.
	/// </summary>
	public IScrollListItem GetListItem(ItemType item)
	{
		if (_itemsMap.Contains(item))
		{
			return _itemsMap[item];
		}

		return null;
	}

	/// <summary>
	/// Sets the control side of the connection.
	/// Makes it possible to lazy load a scroll list and specify items first afterwards.
	/// </summary>
	public void SetScrollList(IScrollListControl scrollList)
	{
		DebugUtility.Assert(scrollList != null);
		_scrollList = scrollList;
		TryAddItems();
	}

	/// <summary>
	/// Selects the next item, wrapping around.
	/// </summary>
	public void SelectNext()
	{
		OffsetSelect(1);
	}

	/// <summary>
	/// Selects the previous item, wrapping around.
	/// </summary>
	public void SelectPrevious()
	{
		OffsetSelect(-1);
	}

	/// <summary>
	/// Select the item to the right or left of the current item, wrapping around.
	/// </summary>
	/// <param name="delta">+1 or -1</param>
	private void OffsetSelect(int delta)
	{
		// Example: 5 items, index 0, delta -1 gives (0 - 1 + 5) % 5 = 4. With nothing selected the
		// index sits before the first item for next and after the last for previous.
		var currentItem = GetListItem(_observable.Value);
		DebugUtility.Assert(currentItem == null || _sortedItems.Contains(currentItem));
		var itemCount = _sortedItems.Count;
		var currentIndex = currentItem != null ? _sortedItems.IndexOf(currentItem) : (delta > 0 ? -1 : itemCount);
		// An empty list has nothing to select.
		if (itemCount == 0)
		{
			return;
		}
		var nextIndex = (currentIndex + delta + itemCount) % itemCount;

		var nextItem = _sortedItems[nextIndex];
		ItemSelected(nextItem);
	}

	public void ItemSelected(IScrollListItem item)
	{
		// Null clears the selection; the empty item reports null.
		_observable.Value = item != null ? _itemsMap[item] : null;
	}
}
