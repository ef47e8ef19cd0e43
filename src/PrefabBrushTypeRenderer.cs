/*
 * Base factory for brushes drawn by one prefab. CreateBrushInstance clones Prefab, parents the
 * copy and names it after the brush, and the default CreateBrush wraps it in an AirbrushRenderer;
 * subclasses override CreateBrush for other renderers.
 */
using UnityEngine;

public abstract class PrefabBrushTypeRenderer : BrushTypeRenderer
{
    public GameObject Prefab;

    protected override IBrushRenderer CreateBrush(BrushModel brush)
    {
        return new AirbrushRenderer(brush, CreateBrushInstance(brush.Name));
    }

    protected GameObject CreateBrushInstance(string brushName)
    {
        GameObject instance = (GameObject) GameObject.Instantiate(Prefab);
        UpdateParentTransform(instance);
        instance.name = brushName;
        return instance;
    }
}
