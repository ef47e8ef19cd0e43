/// <summary>
/// Is handed the scroll list control to drive and is told when an item is selected.
/// </summary>
public interface IScrollListMediator {
	void ItemSelected(IScrollListItem item);
	void SetScrollList(IScrollListControl scrollList);
}
