/*
 * Base for NGUI list panels that show one row per named item and keep a single highlighted
 * selection. Each row is cloned from ListItemTemplate under the grid, tied to the panel's scroll
 * view and stored in _listItems under its item. Its button first selects the item, which moves the
 * highlight and calls ButtonClicked, and then runs the handler from CreateButtonHandler.
 * RequireComponents must run before any row is created, because creating rows uses the grid and
 * scroll view it looks up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class ItemView<ItemType> : SubPanelView where ItemType : Named 
{
    public GameObject ListItemTemplate;

    public Color DefaultColor;
    public Color HighlightColor;

    protected Transform _gridTransform;
    protected UIGrid _grid;
    protected UIScrollView _draggablePanel;

    protected readonly Dictionary<ItemType, LabeledItem> _listItems
        = new Dictionary<ItemType, LabeledItem>();
    
    private LabeledItem _selectedItem;

    public override void RequireComponents()
    {
        _grid = GetComponentInChildren<UIGrid>();
        _gridTransform = _grid.transform;
        _draggablePanel = GetComponentInChildren<UIScrollView>();
    }

    protected virtual void CreateListItems(IEnumerable<ItemType> items)
    {
        foreach (var item in items)
        {   
            CreateListItem(item);
        }
    }

    protected virtual string GetItemName(ItemType item)
    {
        return item.ToString();
    }

    protected void CreateListItem(ItemType item)
    {
        var listItem = NGUITools.AddChild(_grid.gameObject, ListItemTemplate);
        listItem.name = GetItemName(item);
        listItem.transform.parent = _gridTransform;

        // The drag component gets the panel's scroll view so that dragging a row scrolls the list;
        // First throws if the template has no such component.
        var scrollComponent = listItem.GetComponentsInChildren<UIDragScrollView>(true).First();
        scrollComponent.scrollView = _draggablePanel;

        // Indexing instead of Add means that a repeated item replaces its stored row without an
        // error, while the earlier row object stays in the grid.
        _listItems[item] = CreateListItem(item, listItem);
        var button = listItem.GetComponentsInChildren<UIButton>(true).First();
        var buttonHandler = CreateButtonHandler(item);
        SubscribeButton(button, () =>
        {
            SelectItem(item);
            buttonHandler();
        });
        // Asks the grid to lay out its children again so the new row takes its place.
        _grid.repositionNow = true;
    }

    protected void SelectItem(ItemType item)
    {
        var labeledItem = _listItems[item];
        
        // Only the previously selected row is reset to DefaultColor, so at most one row shows
        // HighlightColor.
        if (_selectedItem != null)
        {
            ClearHighlight(_selectedItem);
        }

        _selectedItem = labeledItem;

        AddHighlight(labeledItem);
        
        ButtonClicked(item);
    }
    

    private void AddHighlight(LabeledItem item)
    {
        item.SetColor(HighlightColor);
    }

    private void ClearHighlight(LabeledItem item)
    {
        item.SetColor(DefaultColor);
    }

    protected virtual LabeledItem CreateListItem(ItemType item, GameObject listItem)
    {
        return new LabeledItem(listItem, item);
    }

    protected abstract void ButtonClicked(ItemType item);

    protected abstract Notification CreateButtonHandler(ItemType item);
    
    protected void RemoveListItem(ItemType item)
    {
        DebugUtility.Assert(_listItems.ContainsKey(item));
        _listItems[item].Destroy();
        _listItems.Remove(item);
    }

    protected void RemoveListItems()
    {
        // Rows are destroyed during the loop and the dictionary is cleared only afterwards,
        // because removing keys inside the loop would break the enumeration.
        foreach (var item in _listItems.Keys)
        {
            _listItems[item].Destroy();
        }

        _listItems.Clear();
    }
}
