/// <summary>
/// List item for one tag string, sorted by the tag itself.
/// </summary>
public class TagScrollListItem : ScrollListItem<string> {

	public TagScrollListItem(string item) : base(item) {
	}

	public override string GetSortKey() {
		return Item;
	}

}
