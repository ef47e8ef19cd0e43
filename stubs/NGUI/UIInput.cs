// Stand-in for NGUI: UIInput. Setting value runs onChange when it changes, as typing does.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum KeyboardType
    {
        Default,
        NumberPad
    }

    public enum Validation
    {
        None,
        Float
    }

    public static UIInput current;

    public UILabel label;
    public KeyboardType keyboardType;
    public Validation validation;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private string _value = "";

    public string value
    {
        get { return _value; }
        // This never updates the label's text, which NGUI refreshes from the value.
        set
        {
            if (value == _value) { return; }
            _value = value;
            Notify(onChange);
        }
    }

    private void Notify(List<EventDelegate> list)
    {
        if (current != null) { return; }
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }
}
