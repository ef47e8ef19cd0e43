// Stand-in for NGUI: UISlider. Setting value (0..1) runs onChange when it changes, as a drag does.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    private static UISlider _current;

    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private float _value = 1;

    public float value
    {
        get { return _value; }
        set
        {
            value = Mathf.Clamp01(value);
            if (value == _value) { return; }
            _value = value;
            if (_current != null) { return; }
            _current = this;
            EventDelegate.Execute(onChange);
            _current = null;
        }
    }
}
