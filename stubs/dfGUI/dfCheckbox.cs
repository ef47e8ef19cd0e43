// Stand-in for dfGUI (Daikon Forge GUI): dfCheckbox.
using UnityEngine;

public class dfCheckbox : dfControl
{
    [SerializeField] private bool _isChecked;

    public event PropertyChangedEventHandler<bool> CheckChanged;

    public bool IsChecked
    {
        get { return _isChecked; }
        set
        {
            if (value == _isChecked) { return; }
            _isChecked = value;
            Raise(CheckChanged, value);
        }
    }
}
