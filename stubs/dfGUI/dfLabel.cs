// Stand-in for dfGUI (Daikon Forge GUI): dfLabel.
using UnityEngine;

public class dfLabel : dfControl
{
    [SerializeField] private string _text;

    public string Text
    {
        get { return _text; }
        set { _text = value; }
    }
}
