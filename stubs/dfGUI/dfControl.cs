// Stand-in for dfGUI (Daikon Forge GUI): dfControl, the base of every control, and its event handler delegates.
using UnityEngine;

public delegate void MouseEventHandler(dfControl control, dfMouseEventArgs mouseEvent);

public delegate void FocusEventHandler(dfControl control, dfFocusEventArgs args);

public delegate void PropertyChangedEventHandler<T>(dfControl control, T value);

/// <summary>
/// State sits in serialized fields, so Instantiate copies it. The Perform* methods let the host act as
/// the user; like dfGUI's input they reach only an enabled, visible control whose parents are too.
/// </summary>
public class dfControl : MonoBehaviour
{
    private static dfControl _focused;

    [SerializeField] private bool _isEnabled = true, _isVisible = true, _isInteractive = true;
    [SerializeField] private float _width, _height;
    [SerializeField] private Vector3 _relativePosition;
    [SerializeField] private Color32 _color = new Color32(255, 255, 255, 255);
    [SerializeField] private string _tooltip;
    [SerializeField] private int _zOrder;

    public event MouseEventHandler Click;
    public event MouseEventHandler MouseDown;
    public event MouseEventHandler MouseMove;
    public event MouseEventHandler MouseUp;
    public event FocusEventHandler GotFocus;
    public event FocusEventHandler LostFocus;
    public event PropertyChangedEventHandler<bool> IsVisibleChanged;
    public event PropertyChangedEventHandler<Vector2> SizeChanged;

    public bool IsEnabled
    {
        get { return _isEnabled; }
        set { _isEnabled = value; }
    }

    public bool IsInteractive
    {
        get { return _isInteractive; }
        set { _isInteractive = value; }
    }

    public bool IsVisible
    {
        get { return _isVisible; }
        set
        {
            if (value == _isVisible) { return; }
            _isVisible = value;
            Raise(IsVisibleChanged, value);
        }
    }

    public float Width
    {
        get { return _width; }
        set { SetSize(value, _height); }
    }

    public float Height
    {
        get { return _height; }
        set { SetSize(_width, value); }
    }

    public int ZOrder
    {
        get { return _zOrder; }
        set { _zOrder = value; }
    }

    public string Tooltip
    {
        get { return _tooltip; }
        set { _tooltip = value; }
    }

    public Color32 Color
    {
        get { return _color; }
        set { _color = value; }
    }

    /// <summary>
    /// Top left corner relative to the parent control, y pointing down.
    /// </summary>
    public Vector3 RelativePosition
    {
        get { return _relativePosition; }
        set { _relativePosition = value; }
    }

    /// <summary>
    /// The same corner with y pointing up, as dfGUI's Position.
    /// </summary>
    public Vector3 Position
    {
        get { return new Vector3(_relativePosition.x, -_relativePosition.y, _relativePosition.z); }
        set { _relativePosition = new Vector3(value.x, -value.y, value.z); }
    }

    protected bool HasFocus
    {
        get { return _focused == this; }
    }

    private dfControl Parent
    {
        get { return transform.parent == null ? null : transform.parent.GetComponent<dfControl>(); }
    }

    protected bool IsUsable
    {
        get { return _isEnabled && _isVisible && gameObject.activeInHierarchy && (Parent == null || Parent.IsUsable); }
    }

    public Vector3 GetAbsolutePosition()
    {
        var parent = Parent;
        return parent == null ? _relativePosition : parent.GetAbsolutePosition() + _relativePosition;
    }

    public Rect GetScreenRect()
    {
        var position = GetAbsolutePosition();
        return new Rect(position.x, position.y, _width, _height);
    }

    public dfGUIManager GetManager()
    {
        for (var node = transform; node != null; node = node.parent)
        {
            var manager = node.GetComponent<dfGUIManager>();
            if (manager != null) { return manager; }
        }
        return null;
    }

    public void Show()
    {
        IsVisible = true;
    }

    public void Hide()
    {
        IsVisible = false;
    }

    /// <summary>
    /// Empty here, so ZOrder stays as it is, while dfGUI moves the control in front of its
    /// siblings.
    /// </summary>
    public void BringToFront()
    {
    }

    /// <summary>
    /// Does nothing here; dfGUI adjusts the control, and its children when recursive, to whole
    /// pixels.
    /// </summary>
    public void MakePixelPerfect(bool recursive = true)
    {
    }

    /// <summary>
    /// Only one control has the focus; the one that had it gets LostFocus first.
    /// </summary>
    public void Focus()
    {
        if (HasFocus) { return; }
        if (_focused != null) { _focused.Unfocus(); }
        _focused = this;
        OnGotFocus();
    }

    protected virtual void OnGotFocus()
    {
        if (GotFocus != null) { GotFocus(this, new dfFocusEventArgs(this)); }
    }

    public void Unfocus()
    {
        if (!HasFocus) { return; }
        _focused = null;
        if (LostFocus != null) { LostFocus(this, new dfFocusEventArgs(this)); }
    }

    /// <summary>
    /// Host: a left click at the control's corner, raising MouseDown, MouseUp and Click.
    /// </summary>
    public void PerformClick()
    {
        var corner = GetAbsolutePosition();
        var position = new Vector2(corner.x, corner.y);
        PerformMouseDown(position);
        PerformMouseUp(position);
        RaiseMouse(Click, position, dfMouseButtons.Left);
    }

    public void PerformMouseDown(Vector2 position, dfMouseButtons buttons = dfMouseButtons.Left)
    {
        RaiseMouse(MouseDown, position, buttons);
    }

    public void PerformMouseMove(Vector2 position)
    {
        RaiseMouse(MouseMove, position, dfMouseButtons.Left);
    }

    public void PerformMouseUp(Vector2 position, dfMouseButtons buttons = dfMouseButtons.Left)
    {
        RaiseMouse(MouseUp, position, buttons);
    }

    private void RaiseMouse(MouseEventHandler handler, Vector2 position, dfMouseButtons buttons)
    {
        // IsInteractive is not consulted here; in dfGUI a control with it false gets no mouse
        // input.
        if (handler != null && IsUsable) { handler(this, new dfMouseEventArgs(this, buttons, position)); }
    }

    private void SetSize(float width, float height)
    {
        if (width == _width && height == _height) { return; }
        _width = width;
        _height = height;
        Raise(SizeChanged, new Vector2(width, height));
    }

    protected void Raise<T>(PropertyChangedEventHandler<T> handler, T value)
    {
        if (handler != null) { handler(this, value); }
    }
}
