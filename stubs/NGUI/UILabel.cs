// Stand-in for NGUI: UILabel.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] private string _text = "";

    public string text
    {
        get { return _text; }
        // This keeps null, where NGUI stores an empty string.
        set { _text = value; }
    }
}
