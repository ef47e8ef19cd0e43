/*
 * A MonoBehaviour that registers itself with the rendering controller on Awake and keeps one brush
 * renderer per brush model of its type. Create, Delete, depth updates and frame updates arrive
 * from the controller and are applied to the stored renderers.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BrushTypeRenderer : MonoBehaviour, IBrushTypeRenderer
{
	public abstract BrushType GetBrushType ();
	protected abstract IBrushRenderer CreateBrush(BrushModel brush);

	protected BrushTypeRenderer() { }

    private readonly Dictionary<BrushModel, IBrushRenderer> _brushInstances = new Dictionary<BrushModel, IBrushRenderer>();

	public void Awake()
	{
        BrushRenderingController.Instance.AddBrushRenderer(this);
    }

    protected void UpdateParentTransform(GameObject brush)
    {
        // Parents the object under the brushes root, so any localPosition set later is relative to
        // that root.
        brush.transform.parent = TrackRenderer.Instance.BrushesRoot;
    }

    protected IBrushRenderer GetBrushInstance(BrushModel brush)
    {
        DebugUtility.Assert(_brushInstances.ContainsKey(brush));
        return _brushInstances[brush];
    }

    public void Create(BrushModel brush)
    {
        // Brushes of other types must go to their own renderer; the controller picks one by Type.
        DebugUtility.Assert(brush.Type == GetBrushType());

        _brushInstances[brush] = CreateBrush(brush);
    }

    public void Delete(BrushModel brush)
    {
        DebugUtility.Assert(_brushInstances.ContainsKey(brush));

        _brushInstances[brush].Dispose();
        _brushInstances.Remove(brush);
    }

    public void UpdateDepths()
    {
        foreach (IBrushRenderer item in _brushInstances.Values)
        {
            item.UpdateDepth();
        }
    }

    public void FrameUpdate()
    {
        foreach (IBrushRenderer item in _brushInstances.Values)
        {
            item.FrameUpdate();
        }
    }
}
