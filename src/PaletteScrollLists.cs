/// <summary>
/// Defines the list item and mediator for palette names: the mediator wraps each name in an item,
/// and items sort by the name itself.
/// </summary>
public class PaletteScrollListItem : ScrollListItem<string> {

    public PaletteScrollListItem(string item) : base(item) {}

    public override string GetSortKey() {
        return Item;
    }
}

public class PaletteScrollListMediator : ScrollListMediator<string> {

    protected override IScrollListItem CreateScrollListItem(string item) {
        return new PaletteScrollListItem(item);
    }
}
