// Stand-in for dfGUI (Daikon Forge GUI): dfDropdown.
using System;
using UnityEngine;

public class dfDropdown : dfControl
{
    [SerializeField] private string[] _items = new string[0];
    [SerializeField] private int _selectedIndex = -1;

    public event PropertyChangedEventHandler<int> SelectedIndexChanged;

    public string[] Items
    {
        get { return _items; }
        set { _items = value ?? new string[0]; }
    }

    /// <summary>
    /// Kept within -1 (nothing) and the last item; a change raises SelectedIndexChanged.
    /// </summary>
    public int SelectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            value = Math.Max(-1, Math.Min(_items.Length - 1, value));
            if (value == _selectedIndex) { return; }
            _selectedIndex = value;
            Raise(SelectedIndexChanged, value);
        }
    }

    public string SelectedValue
    {
        get { return _selectedIndex < 0 ? null : _items[_selectedIndex]; }
        set { SelectedIndex = Array.IndexOf(_items, value); }
    }
}
