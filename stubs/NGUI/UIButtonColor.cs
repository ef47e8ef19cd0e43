// Stand-in for NGUI: UIButtonColor.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    [SerializeField] private Color _defaultColor = Color.white;

    /// <summary>
    /// This stays white until set, where NGUI takes it from the widget's color.
    /// </summary>
    public Color defaultColor
    {
        get { return _defaultColor; }
        set { _defaultColor = value; }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
}
