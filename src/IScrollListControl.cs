/*
 * Scroll list widget that holds items, selects one, and shows them in a given order.
 */
using System.Collections.Generic;

public interface IScrollListControl {
	void Add(IScrollListItem item);
	void Remove(IScrollListItem item);
	void SelectItem(IScrollListItem item);
	void UpdateSorting(List<IScrollListItem> sortedItems);
}
