/*
 * Fills the annotation scroll list. Each annotation interval gets wrapped in an item whose sort
 * key is its interval index formatted to three digits.
 */
using UnityEngine;

public class AnnotationsListMediator : ScrollListMediator<AnnotationInterval>
{
	protected override IScrollListItem CreateScrollListItem(AnnotationInterval item)
	{
		return new AnnotationListItem(item);
	}
}

public class AnnotationListItem : NamedScrollListItem<AnnotationInterval>
{
	public AnnotationListItem(AnnotationInterval item)
		: base(item)
	{
	}

	public override string GetSortKey()
	{
		return GuiUtility.FormatIntWithThreeDigits(Item.GetIntervalIndex());
	}
}
