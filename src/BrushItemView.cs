/*
 * Pairs a list row's game object with its brush model, so the row can later be destroyed.
 */
using UnityEngine;

public class BrushItemView
{
    private readonly GameObject _item;

    public BrushItemView(GameObject item, BrushModel brush)
    {
        _item = item;
        Brush = brush;
    }

    public BrushModel Brush { get; private set; }

    public void Destroy()
    {
        Object.Destroy(_item.gameObject);
    }
}
