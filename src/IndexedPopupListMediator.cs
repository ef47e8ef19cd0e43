/*
 * Keeps two dictionaries, from item names to items and back, so a popup list can translate between
 * shown names and items. SetSourceCollection indexes every item of a source list, then follows its
 * additions and removals, and each change raises an items-changed notification.
 * ClearSourceCollection empties the index and stops following the list.
 */
using System.Collections.Generic;

public abstract class IndexedPopupListMediator<ItemType> : PopupListMediator<ItemType> where ItemType : class
{
    protected IndexedPopupListMediator() {}
    
    protected IndexedPopupListMediator(Observable<ItemType> observable)
    {
        SetObservable(observable);
    }

    protected void IndexItem(ItemType item)
    {
        IndexItem(item, true);
    }
    
    private void IndexItem(ItemType item, bool invokeNotification)
    {
        var itemName = GetItemName(item);

        // A name already in use is reassigned to the newer item, while the older item keeps its
        // reverse entry.
        _itemsByName[itemName] = item;
        _namesByItem[item] = itemName;
        if (invokeNotification) { InvokeItemsChanged(); };
    }
    
    protected void IndexItems(IEnumerable<ItemType> items)
    {
        foreach (var item in items)
        {
            // Bulk indexing raises one items-changed notification at the end instead of one per
            // item.
            IndexItem(item, false);
        }
        InvokeItemsChanged();
    }
    
    protected void RemoveIndexedItem(ItemType item)
    {
        // The name stored at indexing time is used, so the right key is removed even if
        // GetItemName would now give another name.
        var itemName = ItemToName(item);
        _itemsByName.Remove(itemName);
        _namesByItem.Remove(item);

        InvokeItemsChanged();
    }
    
    protected void RemoveIndexedItems()
    {
        _itemsByName.Clear();
        _namesByItem.Clear();
        
        base.InvokeItemsChanged();
    }

    protected override string ItemToName(ItemType item)
    {
        DebugUtility.Assert(_namesByItem.ContainsKey(item), "Item " + GetItemName(item) + " is not indexed.");
        return _namesByItem[item];
    }

    protected override ItemType NameToItem(string name)
    {
        DebugUtility.Assert(_itemsByName.ContainsKey(name));
        return _itemsByName[name];
    }

    public override IEnumerable<string> GetItemNames()
    {
        return _itemsByName.Keys;
    }
    
    public void SetSourceCollection(ObservableList<ItemType> items)
    {
        _sourceCollection = items;
        IndexItems(items);
        items.ItemAdded += IndexItem;
        items.ItemRemoved += RemoveIndexedItem;
        // Listeners are told the selection is empty, since a null item is reported as a null name.
        InvokeSelectionChanged(null);
    }

    public void ClearSourceCollection()
    {
        DebugUtility.Assert(_sourceCollection != null);
        RemoveIndexedItems();
        _sourceCollection.ItemAdded -= IndexItem;
        _sourceCollection.ItemRemoved -= RemoveIndexedItem;
        _sourceCollection = null;
    }

    protected abstract string GetItemName(ItemType item);

    private ObservableList<ItemType> _sourceCollection;
    private readonly Dictionary<string, ItemType> _itemsByName = new Dictionary<string, ItemType>();
    private readonly Dictionary<ItemType, string> _namesByItem = new Dictionary<ItemType, string>();
}
