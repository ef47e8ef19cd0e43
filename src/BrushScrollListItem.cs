/// <summary>
/// Wraps a brush as a renameable list entry that sorts by its depth.
/// </summary>
public class BrushScrollListItem : RenameableScrollListItem<BrushModel>
{
    public BrushScrollListItem(BrushModel brush) : base(brush)
    { }

    public override string GetSortKey()
    {
        return GuiUtility.FormatIntWithThreeDigits(Item.Depth);
    }
}
