/// <summary>
/// Feeds interval items to the variable list; each item sorts by its begin beat, formatted by
/// GuiUtility for string ordering.
/// </summary>
public class VariableListMediator : ScrollListMediator<ObservableFloatInterval>
{
	protected override IScrollListItem CreateScrollListItem(ObservableFloatInterval item)
	{
		return new IntervalListItem(item);
	}
}

public class IntervalListItem : ScrollListItem<ObservableFloatInterval>
{
	public IntervalListItem(ObservableFloatInterval item)
		: base(item)
	{ }

	public override string GetSortKey()
	{
		return GuiUtility.FormatFloatForSorting(Item.Begin.Value);
	}
}
