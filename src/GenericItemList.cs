/// <summary>
/// Base list entry that shows an item's name as its label and offers a LabelChanged event.
/// RenameableScrollListItem hooks the item's Renamed event to it, so a rename makes every listener
/// re-read GetLabel.
/// </summary>
public abstract class NamedScrollListItem<ItemType> : ScrollListItem<ItemType>, INamedScrollListItem
    where ItemType : class, INamed
{
    public const string EmptyLabel = "None";

    public event Notification<INamedScrollListItem> LabelChanged;

    public string GetLabel()
    {
        // A null item shows the EmptyLabel text "None" instead of a name.
        return Item != null ? Item.GetName() : EmptyLabel;
    }

    protected NamedScrollListItem(ItemType item)
        : base(item)
    {
    }

    /// <summary>
    /// The argument is there only to match the Renamed event's signature; listeners receive this
    /// list item.
    /// </summary>
    protected void InvokeLabelChanged(IRenameable value)
    {
        DelegateUtility.SafeInvoke(LabelChanged, this);
    }
}

public abstract class ScrollListItem<ItemType> : IScrollListItem
    where ItemType : class
{
    public ItemType Item { get; private set; }

    protected ScrollListItem(ItemType item)
    {
        Item = item;
    }

    public abstract string GetSortKey();
}

public abstract class RenameableScrollListItem<ItemType> : NamedScrollListItem<ItemType>
    where ItemType : class, IRenameable
{
    protected RenameableScrollListItem(ItemType item)
        : base(item)
    {
        // The item must be non-null here, or the subscription throws.
        Item.Renamed += InvokeLabelChanged;
    }
}
