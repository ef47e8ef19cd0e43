/// <summary>
/// Entry in a scroll list that supplies a string key to sort it by.
/// </summary>
public interface IScrollListItem {
	string GetSortKey();
}
