/*
 * Binds a dfDropdown to an IDropdownListMediator. The mediator supplies item names and pushes
 * selection and item changes, and the user's picks in the list go back through
 * SetCurrentSelection. An optional leading "None" item stands for a null selection. Changes made
 * from code set _suppressItemSelected around the dropdown update, so they are not echoed back to
 * the mediator.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropdownListControl : MonoBehaviour
{
    const string EmptySelection = "None";

    public dfDropdown DropdownList;

    IDropdownListMediator _mediator;

    /// <summary>
    /// True only while this class itself is changing the dropdown's selection.
    /// </summary>
    bool _suppressItemSelected;

    public void SetVisible(bool isVisible)
    {
        DropdownList.IsVisible = isVisible;
    }

    public void ClearSelection()
    {
        // Like SelectItem, clearing is not reported back to the mediator.
        _suppressItemSelected = true;
        DropdownList.SelectedIndex = -1;
        _suppressItemSelected = false;
    }

    public void Initialize(IDropdownListMediator mediator) {
        Initialize(mediator, false);
    }

	public void InitializeItems(IDropdownListMediator mediator) {
		Initialize(mediator, true);
	}

	/// <summary>
	/// One-time setup, and a second call trips the assertion. The dropdown's own event is hooked
	/// last, after any initial items are loaded.
	/// </summary>
	public void Initialize(IDropdownListMediator mediator, bool initializeItems)
	{
		DebugUtility.Assert(DropdownList != null);
		DebugUtility.Assert(_mediator == null, "PopupListComponent should be initialized only once.");
		_mediator = mediator;
        _mediator.SelectionChanged += SelectItem;
        _mediator.ItemsChanged += UpdateItems;

		if (initializeItems) {
			UpdateItems();
		}

		DropdownList.SelectedIndexChanged += SelectedIndexChanged;
	}

    /// <summary>
    /// Rebuilds the item array from scratch: with empty selection allowed and names {"A","B"},
    /// Items becomes {"None","A","B"}.
    /// </summary>
    public void UpdateItems()
    {
        var items = new List<string>();

        if (_mediator.AllowEmptySelection())
        {
            items.Add(EmptySelection);
        }

        items.AddRange(_mediator.GetItemNames());

        DropdownList.Items = items.ToArray();
    }

    void SelectedIndexChanged(dfControl control, int index)
    {
        if (_suppressItemSelected)
        {
            return;
        }

        // Index is used directly, so it must lie in the current items; ClearSelection's -1 is
        // suppressed above.
        string selection = DropdownList.Items[index];
        _mediator.SetCurrentSelection(selection == EmptySelection ? null : selection);
    }

    public void SelectItem(string item)
    {
        _suppressItemSelected = true;
        // A null item maps to the "None" entry.
        DropdownList.SelectedValue = item ?? EmptySelection;
        _suppressItemSelected = false;
    }

    public void SetInputEnabled(bool inputEnabled)
    {
        DropdownList.IsEnabled = inputEnabled;
    }
}
