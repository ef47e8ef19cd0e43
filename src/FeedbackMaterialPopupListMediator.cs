/*
 * Supplies the feedback material repository's asset names as the popup list items.
 */
using System.Collections.Generic;

public class FeedbackMaterialPopupListMediator : MaterialPopupListMediator {
	public override IEnumerable<string> GetItemNames()
	{
		return FeedbackMaterialRepository.Instance.GetAssetNames();
	}
}
