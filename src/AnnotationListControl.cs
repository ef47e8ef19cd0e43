/// <summary>
/// Places each added annotation item by its section. Beats 8 to 16 of a 32-beat annotation give
/// begin 0.25 and width 0.25.
/// </summary>
public class AnnotationListControl : NamedListControl
{
	public override void Add(IScrollListItem item)
	{
		base.Add(item);

		var listItem = (AnnotationListItem)item;
		var interval = listItem.Item;
		float width = interval.Length / interval.Owner.Length;
		float proportion = interval.GetBegin() / interval.Owner.Length;
		SetProportional(item, proportion, width);
	}
}
