/*
 * Builds pen brushes. For each brush it makes fresh copies of the Begin, Middle and End prefabs,
 * parents them through UpdateParentTransform, and hands them to a PenBrushRenderer, whose Dispose
 * destroys them.
 */
using UnityEngine;

public class PenBrushTypeRenderer : BrushTypeRenderer
{
    public GameObject Begin;

    public GameObject Middle;

    public GameObject End;

    public override BrushType GetBrushType()
    {
        return BrushType.Pen;
    }

    protected override IBrushRenderer CreateBrush(BrushModel brush)
    {
        var begin = (GameObject)Object.Instantiate(Begin);
        var middle = (GameObject)Object.Instantiate(Middle);
        var end = (GameObject)Object.Instantiate(End);

        UpdateParentTransform(begin);
        UpdateParentTransform(middle);
        UpdateParentTransform(end);

        return new PenBrushRenderer(brush, begin, middle, end);
    }
}
