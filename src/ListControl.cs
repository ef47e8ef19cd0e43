using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A generic list that fills itself according to a certain pattern.
/// Mediator is specified with SetMediator after construction.
/// </summary>
public class ListControl : MonoBehaviour, IScrollListControl
{
	/// <summary>
	/// The prefab that a single item instantiates.
	/// </summary>
	public GameObject ListItemPrefab;

	/// <summary>
	/// Scrollable panel in which the list item are instantiated.
	/// </summary>
	public dfScrollPanel Panel;

	/// <summary>
	/// The empty item.
	/// </summary>
	private GameObject _emptySelection;

	/// <summary>
	/// Mediator of this list.
	/// </summary>
	private IScrollListMediator _mediator;

	/// <summary>
	/// Currently selected item.
	/// </summary>
	private ListItemBinder _selectedItem;

	/// <summary>
	/// List item binders by their item.
	/// </summary>
	protected readonly Map<IScrollListItem, ListItemBinder> _itemBindersMap = new Map<IScrollListItem, ListItemBinder>();

	/// <summary>
	/// Empty item binder.
	/// </summary>
	private ListItemBinder _emptySelectionBinder;

	/// <summary>
	/// True only after AddEmptySelection has been called.
	/// </summary>
	private bool EmptyItemAdded { get { return _emptySelection != null; } }

	/// <summary>
	/// Adds an empty element to the list represented by only "None".
	/// </summary>
	public void AddEmptySelection()
	{
		// The empty item is built with a null item and kept out of _itemBindersMap. Clicking it
		// reports null to the mediator.
		_emptySelection = CreateListItem(null);
		GetLabel(_emptySelection).Text = "None";

		_emptySelectionBinder = GetItemBinder(_emptySelection);

		// The new "None" entry is highlighted right away.
		SelectItem(null);
	}

	/// <summary>
	/// Add the specified item.
	/// </summary>
	/// <param name="item">Item.</param>
	public virtual void Add(IScrollListItem item)
	{
		AddAndInitializeItem(item);
		Panel.MakePixelPerfect();
	}

	/// <summary>
	/// Based upon the sorting in the mediator, reorders the stored items according to their sorting.
	/// </summary>
	public void UpdateSorting(List<IScrollListItem> sortedItems)
	{
		foreach (var item in sortedItems)
		{
			DebugUtility.Assert(_itemBindersMap.Contains(item));
			ListItemBinder binder = _itemBindersMap[item];

			// The item's index in sortedItems becomes its ZOrder, so the first sorted item gets 0.
			int newZOrder = sortedItems.IndexOf(item);
			binder.SetZOrder(newZOrder);

		}
	}

	/// <summary>
	/// Adds and initializes a list item.
	/// </summary>
	/// <returns>The and initialize item.</returns>
	/// <param name="item">Item.</param>
	protected GameObject AddAndInitializeItem(IScrollListItem item)
	{
		var listItem = CreateListItem(item);
		var binder = GetItemBinder(listItem);
		
		// Map is bidirectional, so both the item and its binder must be unique in it.
		_itemBindersMap.Add(item, binder);

		return listItem;
	}

	/// <summary>
	/// Gets the item binder.
	/// </summary>
	private static ListItemBinder GetItemBinder(GameObject listItem)
	{
		return listItem.GetComponent<ListItemBinder>();
	}

	/// <summary>
	/// Gets the first label within a list item.
	/// </summary>
	/// <remarks>Implementation is copied from <see cref="NamedListControl"/>.</remarks>
	/// <returns>The label.</returns>
	/// <param name="listItem">List item.</param>
	private static dfLabel GetLabel(GameObject listItem)
	{
		return listItem.GetComponentsInChildren<dfLabel>(true).First();
	}

	/// <summary>
	/// Creates the list item.
	/// </summary>
	/// <returns>The list item.</returns>
	private GameObject CreateListItem(IScrollListItem item)
	{
		var listItem = (GameObject)Instantiate(ListItemPrefab);
		listItem.transform.parent = Panel.transform;

		DebugUtility.Assert(listItem.transform.localScale == Vector3.one);

		var itemBinder = GetItemBinder(listItem);
		DebugUtility.Assert(itemBinder != null, "No item binder found from " + listItem.name + " for list " + name);

		// The mediator is captured per binder at creation. SetMediator must therefore run before
		// items are added.
		itemBinder.Initialize(item, _mediator);
		return listItem;
	}

	private void UpdateGrid()
	{
		// Turned off, since it turns the items into a modification bomb (always).
		
	}

	/// <summary>
	/// Removes the item.
	/// </summary>
	/// <param name="item">Item.</param>
	public virtual void Remove(IScrollListItem item)
	{
		DebugUtility.Assert(_itemBindersMap.Contains(item));
		var binder = _itemBindersMap[item];
		// Destroy is deferred to the end of the frame. The map entry is removed by binder value.
		Destroy(binder.gameObject);
		_itemBindersMap.Remove(binder);

		UpdateGrid();
	}

	/// <summary>
	/// Sets the mediator, which mediates the interaction with this scroll list.
	/// </summary>
	public void SetMediator(IScrollListMediator mediator)
	{
		_mediator = mediator;
		// _mediator is assigned first because SetScrollList adds the source items back through
		// this list, and their binders need it.
		_mediator.SetScrollList(this);
	}

	public void SelectItem(IScrollListItem item)
	{
		// Deselect currently selected item if any
		if (_selectedItem != null)
		{
			_selectedItem.Deselect();
		}

		if (item != null)
		{
			// The item must already be in the map; the indexer asserts this.
			_selectedItem = _itemBindersMap[item];
			_selectedItem.Select();
		}
		else if (EmptyItemAdded)
		{
			// With null and no empty item, the previous binder stays referenced but is shown
			// deselected.
			_selectedItem = _emptySelectionBinder;
			_selectedItem.Select();
		}
	}

	/// <summary>
	/// Set proportional position and width in relation to the Panel.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="relativeBegin">Relative begin position, [0..1] of the Panel width.</param>
	/// <param name="relativeLength">Relative length, [0..1] of the Panel width.</param>
	protected void SetProportional(IScrollListItem item, float relativeBegin, float relativeLength)
	{
		var parentWidth = Panel.Width;

		var x = parentWidth * relativeBegin;
		// The width is at least one pixel. Example: panel 300, begin 0.25, length 0.001 gives x 75
		// and width 1.
		var width = Mathf.Max(1, parentWidth * relativeLength);

		var itemBinder = _itemBindersMap[item];
		itemBinder.Control.Position = new Vector3(Mathf.Round(x), 0);
		itemBinder.Control.Width = Mathf.Round(width);

		Panel.MakePixelPerfect(true);
	}

}
