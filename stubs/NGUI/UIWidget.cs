// Stand-in for NGUI: UIWidget.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Center,
        Left
    }

    [SerializeField] private int _width = 100, _height = 100;
    [SerializeField] private Pivot _pivot = Pivot.Center;
    [SerializeField] private Color _color = Color.white;

    /// <summary>
    /// This is stored as given, where NGUI raises widths and heights below the minimum.
    /// </summary>
    public int width
    {
        get { return _width; }
        set { _width = value; }
    }

    public int height
    {
        get { return _height; }
        set { _height = value; }
    }

    public Pivot pivot
    {
        get { return _pivot; }
        set { _pivot = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public virtual void Update()
    {
    }
}
