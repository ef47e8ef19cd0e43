/*
 * Binds an NGUI popup list to a dropdown mediator in both directions. Mediator selection and item
 * changes rewrite the popup's value and item list, and the popup's selection callback passes the
 * chosen name back to the mediator. The empty row, shown as a fixed placeholder text, stands for
 * null both ways.
 */
using UnityEngine;

public class PopupListComponent : RectangularComponent
{
    public PopupListComponent() {}

    public void ClearSelection()
    {
        _popupList.value = null;
    }

    public void Initialize(IDropdownListMediator mediator)
    {
        Initialize(mediator, false);
    }
    
    public void InitializeItems(IDropdownListMediator mediator)
    {
        Initialize(mediator, true);
    }

    public void Initialize(IDropdownListMediator mediator, bool initializeItems)
    {
        DebugUtility.Assert(_mediator == null, "PopupListComponent should be initialized only once.");
        _mediator = mediator;
        
        _popupList = GetComponent<UIPopupList>();
        DebugUtility.Assert(_popupList != null);

        _mediator.SelectionChanged += SelectItem;
        _mediator.ItemsChanged += UpdateItems;


        if (initializeItems)
        {
            UpdateItems();
        }
    }

    private void UpdateItems()
    {
        _popupList.items.Clear();
        // The placeholder row comes first, and only when the mediator allows an empty selection.
        if (_mediator.AllowEmptySelection()) { _popupList.items.Add(EmptySelection); }
        _popupList.items.AddRange(_mediator.GetItemNames());
    }

    private void SelectItem(string item)
    {
        DebugUtility.Assert(item == null || _popupList.items.Contains(item), 
                            "Item " + item + " not contained in popup list.");
        
        // The flag stops the popup's change callback, fired while its value is set here, from
        // sending the same selection back to the mediator.
        _suppressItemSelected = true;
        _popupList.value = item ?? EmptySelection;
        _suppressItemSelected = false;
    }

    public void ItemSelected()
    {
        if (_suppressItemSelected) { return; }
        // The first callback after construction is dropped without reaching the mediator.
        if (_notCalledFromStart) { _notCalledFromStart = false; return; }
        
        var item = UIPopupList.current.value;
        _mediator.SetCurrentSelection(item == EmptySelection ? null : item);
    }
        
    public void SetInputEnabled(bool isEnabled)
    {
        NGuiUtility.SetPopupListInputEnabled(this, isEnabled);
    }
    
    private UIPopupList _popupList;
    private IDropdownListMediator _mediator;
    private bool _suppressItemSelected;
    private bool _notCalledFromStart = true;

    private const string EmptySelection = "None";
}
