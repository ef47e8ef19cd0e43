/*
 * Abstract singleton store of Named items keyed by Id. Items sit in a dictionary for lookup and
 * are mirrored in an observable ordered list. Add and Remove update both collections and then
 * raise ItemAdded or ItemRemoved. New items get the lowest free Id and a default name made from
 * the subclass's base name plus that Id. Call InitializeNamed before Add so the Id does not clash
 * with an item already stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class Repository<ItemType, RepositoryType> : SingletonDependency<RepositoryType>, IRepository<ItemType> where ItemType : Named where RepositoryType : SingletonDependency<RepositoryType>
{
    protected readonly Dictionary<long, ItemType> _items = new Dictionary<long, ItemType>();
    public readonly ObservableList<ItemType> Items = new OrderableList<ItemType>();
    public event Notification<ItemType> ItemAdded;
    public event Notification<ItemType> ItemRemoved;

    protected Repository()
    {
    }

    public virtual void Add(ItemType item)
    {
        // A duplicate Id throws here; TryAdd is the variant that skips it without an error.
        if (_items.ContainsKey(item.Id))
        {
            throw new ArgumentException(GetType().Name + " already contains item " + item.Id + " / " + item.NameObservable.Value);
        }

        _items.Add(item.Id, item);
        Items.Add(item);
        ItemAdded.SafeInvoke(item);
    }

    public virtual void Remove(ItemType item)
    {
        DebugUtility.Assert(IsIdUsed(item.Id));

        _items.Remove(item.Id);
        Items.Remove(item);
        ItemRemoved.SafeInvoke(item);
    }

    public void Remove(long id)
    {
        // If no item has the id, First throws InvalidOperationException before Remove is reached.
        var item = _items.Values.First(it => it.Id == id);
        Remove(item);
    }

    public ItemType GetById(long id)
    {
        if (IsIdUnused(id))
        {
            throw new ArgumentNullException("id", "Item with id " + id + " does not exist");
        }

        return _items[id];
    }

    public bool IsIdUsed(long id)
    {
        return _items.ContainsKey(id);
    }

    /// <summary>
    /// Virtual: GetById, TryAdd and GetUniqueId all go through this method, so an override changes
    /// which ids count as free.
    /// </summary>
    public virtual bool IsIdUnused(long id)
    {
        return !IsIdUsed(id);
    }

    public IEnumerable<ItemType> GetItems()
    {
        return _items.Values;
    }

    public void TryAdd(ItemType item)
    {
        DebugUtility.Assert(item != null);

        if (IsIdUnused(item.Id))
        {
            Add(item);
        }
    }

    protected void InitializeNamed(Named named)
    {
        InitializeId(named);

        named.NameObservable.Value = GetNewName(named);
    }

    protected void InitializeId(Named named)
    {
        named.Id = GetUniqueId();
    }

    private long GetUniqueId()
    {
        // Scans upward from 0 for the first free id, so ids freed by Remove are reused. For
        // example, with ids 0, 1 and 3 taken, it returns 2.
        long id = 0;

        while (true)
        {
            if (IsIdUnused(id))
            {
                return id;
            }

            id++;
        }
    }

    protected string GetNewName(Named named)
    {
        return GetNewName(named.Id);
    }

    protected string GetNewName(long id)
    {
        // For example, a base name of "Brush" and id 2 give "Brush 2".
        return GetBaseName() + " " + id;
    }

    public abstract void LoadItems();
    protected abstract string GetBaseName();
}
