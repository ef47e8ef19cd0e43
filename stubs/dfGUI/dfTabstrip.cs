// Stand-in for dfGUI (Daikon Forge GUI): dfTabstrip.
using UnityEngine;

public class dfTabstrip : dfControl
{
    [SerializeField] private int _selectedIndex;

    public event PropertyChangedEventHandler<int> SelectedIndexChanged;

    public int SelectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            if (value == _selectedIndex) { return; }
            _selectedIndex = value;
            Raise(SelectedIndexChanged, value);
        }
    }
}
