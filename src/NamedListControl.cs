using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// List that adds the ListItem name next to the item. This duplicates functionality from ListItemBinder.
/// </summary>
public class NamedListControl : ListControl
{
	/// <summary>
	/// The item labels by item.
	/// </summary>
	private readonly Dictionary<INamedScrollListItem, dfLabel> _itemLabels = new Dictionary<INamedScrollListItem, dfLabel>();

	/// <summary>
	/// Add the specified item.
	/// </summary>
	/// <param name="item">Item.</param>
	public override void Add(IScrollListItem item)
	{
		var listItem = AddAndInitializeItem(item);

		// Every item added to this list must implement INamedScrollListItem, or the cast throws
		// InvalidCastException.
		var namedItem = (INamedScrollListItem)item;
		var label = GetLabel(listItem);
		// The label is registered before UpdateItemLabel, which asserts it is present.
		_itemLabels[namedItem] = label;
		UpdateItemLabel(namedItem);

		// This subscription is undone only in Remove.
		namedItem.LabelChanged += UpdateItemLabel;
	}

	/// <summary>
	/// Gets the label.
	/// </summary>
	/// <returns>The label.</returns>
	/// <param name="listItem">List item.</param>
	private static dfLabel GetLabel(GameObject listItem)
	{
		return listItem.GetComponentsInChildren<dfLabel>(true).First();
	}

	/// <summary>
	/// Updates the item label.
	/// </summary>
	/// <param name="item">Item.</param>
	private void UpdateItemLabel(INamedScrollListItem item)
	{
		DebugUtility.Assert(_itemLabels.ContainsKey(item));

		_itemLabels[item].Text = item.GetLabel();
	}



	/// <summary>
	/// Removes the item.
	/// </summary>
	/// <param name="item">Item.</param>
	public override void Remove(IScrollListItem item)
	{
		// The binder is removed by the base first, then the label bookkeeping is dropped.
		base.Remove(item);

		var namedItem = (INamedScrollListItem)item;
		namedItem.LabelChanged -= UpdateItemLabel;
		_itemLabels.Remove(namedItem);
	}
}
