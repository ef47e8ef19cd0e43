// Stand-in for dfGUI (Daikon Forge GUI): dfPanel.
using UnityEngine;

public class dfPanel : dfControl
{
    [SerializeField] private Color32 _backgroundColor;

    public Color32 BackgroundColor
    {
        get { return _backgroundColor; }
        set { _backgroundColor = value; }
    }
}
