using System.Collections.Generic;

/// <summary>
/// Bidirectional map, with unique keys and values.
/// </summary>
public class Map<KeyType, ItemValueType>
{
	private readonly Dictionary<KeyType, ItemValueType> _valuesByKey = new Dictionary<KeyType, ItemValueType>();
	private readonly Dictionary<ItemValueType, KeyType> _keysByValue = new Dictionary<ItemValueType, KeyType>();

	public Map() { }

	public Map(Dictionary<KeyType, ItemValueType> items)
	{
		foreach (var key in items.Keys)
		{
			Add(key, items[key]);
		}
	}

	/// <summary>
	/// Add the specified key and value to the map.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void Add(KeyType key, ItemValueType value)
	{
		// Keys and values must each be unique. Re-adding either overwrites one direction only, and
		// the two dictionaries stop mirroring each other.
		_valuesByKey[key] = value;
		_keysByValue[value] = key;
	}

	public ItemValueType this[KeyType key]
	{
		get
		{
			DebugUtility.Assert(_valuesByKey.ContainsKey(key), "Cannot find value for key " + key);
			return _valuesByKey[key];
		}
	}

	/// <summary>
	/// When both type arguments are the same type, calls to the two indexers and the two Contains
	/// overloads are ambiguous.
	/// </summary>
	public KeyType this[ItemValueType value]
	{
		get { return _keysByValue[value]; }
	}

	public int Count
	{
		get
		{
			DebugUtility.Assert(_valuesByKey.Count == _keysByValue.Count);
			return _valuesByKey.Count;
		}
	}

	public void Clear()
	{
		_valuesByKey.Clear();
		_keysByValue.Clear();
	}

	/// <summary>
	/// Check whether the map contains a certain value.
	/// </summary>
	public bool Contains(ItemValueType item)
	{
		// A null value yields false instead of the ArgumentNullException that
		// Dictionary.ContainsKey throws.
		return item != null && _keysByValue.ContainsKey(item);
	}

	/// <summary>
	/// Check whether the map contains a certain key.
	/// </summary>
	public bool Contains(KeyType item)
	{
		return _valuesByKey.ContainsKey(item);
	}

	/// <summary>
	/// Removes a key-value pair having the specified value.
	/// </summary>
	/// <param name="value">Value.</param>
	public void Remove(ItemValueType value)
	{
		// Throws KeyNotFoundException if the value is absent.
		var key = _keysByValue[value];

		_keysByValue.Remove(value);
		_valuesByKey.Remove(key);
	}

	public IEnumerable<ItemValueType> GetValues()
	{
		// Both getters return live key collections. Changing the map while iterating them throws
		// InvalidOperationException.
		return _keysByValue.Keys;
	}

	public IEnumerable<KeyType> GetKeys()
	{
		return _valuesByKey.Keys;
	}
}
