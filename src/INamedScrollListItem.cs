/// <summary>
/// A scroll list item whose label can change and reports each change.
/// </summary>
public interface INamedScrollListItem {
	event Notification<INamedScrollListItem> LabelChanged;

	string GetLabel();
}
