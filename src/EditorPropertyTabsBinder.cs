/*
 * Reports each tab change of the property tabstrip to the editor state manager, passing the new
 * index.
 */
using UnityEngine;

public class EditorPropertyTabsBinder : EditorBinder
{
	public dfTabstrip Tabstrip;

	public override void Initialize()
	{
		base.Initialize();
		
		Tabstrip.SelectedIndexChanged += TabIndexChanged;
	}

	private void TabIndexChanged(dfControl control, int tabIndex)
	{
		EditorStateManager.Instance.UpdateTabIndex(tabIndex);
	}
}
