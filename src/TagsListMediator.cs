/// <summary>
/// Scroll list mediator that wraps each tag string in a TagScrollListItem.
/// </summary>
public class TagsListMediator : ScrollListMediator<string> {

	protected override IScrollListItem CreateScrollListItem(string item) {
		return new TagScrollListItem(item);
	}

}
