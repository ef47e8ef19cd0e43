/// <summary>
/// Scroll list mediator for brushes that re-sorts its items whenever the source list reports a
/// moved item. The source must be an OrderableList, or the cast throws.
/// </summary>
public class BrushesListMediator : ScrollListMediator<BrushModel> 
{
	public override void SetSourceCollection (IObservableList<BrushModel> items)
	{
		base.SetSourceCollection(items);
		
		OrderableList<BrushModel> orderableBrushes = (OrderableList<BrushModel>)items;
		orderableBrushes.ItemMoved += BrushMoved;
	}
	
	private void BrushMoved()
	{ 
		UpdateSorting();
	}
	
	protected override IScrollListItem CreateScrollListItem(BrushModel item)
	{
		return new BrushScrollListItem(item);
	}
}
