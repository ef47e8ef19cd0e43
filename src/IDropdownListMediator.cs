/*
 * Supplies a dropdown's item names and selection, and raises events when either one changes.
 */
using System.Collections.Generic;

public interface IDropdownListMediator {
	event Notification<string> SelectionChanged;
	event Notification ItemsChanged;

	bool AllowEmptySelection();
	IEnumerable<string> GetItemNames();
	void SetCurrentSelection(string name);
}
