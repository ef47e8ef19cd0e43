/*
 * Activating an editor turns on its panel's GameObject but leaves the panel hidden until the
 * editor is shown.
 */
using UnityEngine;

public class VariableEditorIndexer : IndexerBase<VariableEditorBinderBase> {

	protected override void ActivateItem(VariableEditorBinderBase item) {
		item.EditorPanel.gameObject.SetActive(true);
		item.EditorPanel.IsVisible = false;
	}
}
