// Stand-in for NGUI: UIToggle. Setting value runs onChange when it changes, as a click does; a toggle
// set from inside another toggle's onChange does not notify, like NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private bool _value;

    public bool value
    {
        get { return _value; }
        set { Set(value); }
    }

    public void Set(bool state)
    {
        if (state == _value) { return; }
        _value = state;
        if (current != null) { return; }
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}
