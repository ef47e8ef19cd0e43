/// <summary>
/// Editor for a variable that edits it either as a constant or as samples.
/// </summary>
public interface IVariableEditor {
	event Notification EditingStarted;

	bool IsEditing { get; }

	void EditConstant();
	void EditSampled();
	void EndEdit();
	System.Type GetIndexingType();
	void Show();
	void Hide();
	void SetVisible(bool isVisible);
}
