// Stand-in for dfGUI (Daikon Forge GUI): dfTextbox.
using UnityEngine;

/// <summary>
/// Host: TypeText focuses and sets the text; Submit and Cancel act like Enter and Escape while focused.
/// Cancel puts back the text the box had when it got the focus or was last submitted.
/// </summary>
public class dfTextbox : dfControl
{
    [SerializeField] private string _text = "";
    private string _undoText;

    public event PropertyChangedEventHandler<string> TextChanged;
    public event PropertyChangedEventHandler<string> TextSubmitted;
    public event PropertyChangedEventHandler<string> TextCancelled;

    public string Text
    {
        get { return _text; }
        set
        {
            value = value ?? "";
            if (value == _text) { return; }
            _text = value;
            Raise(TextChanged, value);
        }
    }

    public void MoveCursorToEnd()
    {
    }

    protected override void OnGotFocus()
    {
        _undoText = _text;
        base.OnGotFocus();
    }

    public void TypeText(string text)
    {
        if (!IsUsable) { return; }
        Focus();
        Text = text;
    }

    public void Submit()
    {
        if (!HasFocus) { return; }
        _undoText = _text;
        Raise(TextSubmitted, _text);
    }

    public void Cancel()
    {
        if (!HasFocus) { return; }
        _text = _undoText;
        Raise(TextCancelled, _text);
    }
}
