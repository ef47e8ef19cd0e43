// Stand-in for NGUI: UIPopupList. Setting a non-null value runs onChange, as choosing an item does.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private string _value;

    public string value
    {
        get { return _value; }
        set
        {
            _value = value;
            if (value == null || current == this) { return; }
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    /// <summary>
    /// Like NGUI, the first frame selects the first item when none is set, or announces the set one.
    /// </summary>
    private void Start()
    {
        value = string.IsNullOrEmpty(_value) && items.Count > 0 ? items[0] : _value;
    }
}
