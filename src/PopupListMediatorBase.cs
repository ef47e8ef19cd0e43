/*
 * Maps between an observable holding the selected item and the string names a dropdown shows.
 * SetObservable must be called before the selection is read or set. From then on each change of
 * the observable is raised as SelectionChanged, carrying the item's name, or null for an empty
 * item. Subclasses supply the name conversions, the emptiness test and the item names.
 */
using System.Collections.Generic;

public abstract class PopupListMediatorBase<ItemType> : IDropdownListMediator
{
    protected PopupListMediatorBase() {}
    
    public event Notification<string> SelectionChanged;
    public event Notification ItemsChanged;

    public string CurrentSelection
    {
        get { return ItemToNameOrNull(_observable.Value);}
        set
        {
            // A null name clears the selection only when the observable accepts null; otherwise
            // the value is left as it was and a warning is logged.
            if (value != null || _observable.AllowNull())
            {
                _observable.Value = value != null ? NameToItem(value) : default(ItemType);
            }
            else
            {
                DebugUtility.LogWarning("Attempted to set null value to an observable that does not support null.");
            }
        }
    }
    
    public void SetCurrentSelection(string name)
    {
        // Follows the same null rule as the CurrentSelection setter.
        if (name != null || _observable.AllowNull())
        {
            _observable.Value = name != null ? NameToItem(name) : default(ItemType);
        }
        else
        {
            DebugUtility.LogWarning("Attempted to set null value to an observable that does not support null.");
        }
    }

    /// <summary>
    /// Follows the observable's changes and reports its current value as the selection at once.
    /// </summary>
    public void SetObservable(IObservable<ItemType> observable)
    {
        if (_observable != null)
        {
            _observable.Changed -= InvokeSelectionChanged;
        }
        _observable = observable;
        _observable.Changed += InvokeSelectionChanged;
        InvokeSelectionChanged(_observable.Value);
    }

    private string ItemToNameOrNull(ItemType value)
    {
        // Empty items are never passed to ItemToName, which in the indexed mediator asserts that
        // the item is known.
        return IsEmpty(value) ? null : ItemToName(value);
    }
    
    protected void InvokeSelectionChanged(ItemType value)
    {
        DelegateUtility.SafeInvoke(SelectionChanged, ItemToNameOrNull(value));
    }
    
    public virtual bool AllowEmptySelection() { return false; }

    protected void InvokeItemsChanged()
    {
        DelegateUtility.SafeInvoke(ItemsChanged);
    }
    
    protected abstract bool IsEmpty(ItemType value);
    protected abstract string ItemToName(ItemType item);
    protected abstract ItemType NameToItem(string name);
    public abstract IEnumerable<string> GetItemNames();

    protected IObservable<ItemType> _observable;
}

public abstract class PopupListMediator<ItemType> : PopupListMediatorBase<ItemType> where ItemType : class
{
    protected PopupListMediator() {}
    
    /// <summary>
    /// For reference items, the empty selection is null.
    /// </summary>
    protected override bool IsEmpty(ItemType value)
    {
        return value == null;
    }
}
