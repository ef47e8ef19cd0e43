// Stand-in for dfGUI (Daikon Forge GUI): dfButton.
using UnityEngine;

public class dfButton : dfControl
{
    [SerializeField] private string _text;
    [SerializeField] private Color32 _normalBackgroundColor, _focusBackgroundColor;

    public string Text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Color32 NormalBackgroundColor
    {
        get { return _normalBackgroundColor; }
        set { _normalBackgroundColor = value; }
    }

    public Color32 FocusBackgroundColor
    {
        get { return _focusBackgroundColor; }
        set { _focusBackgroundColor = value; }
    }
}
