/*
 * Keeps one type renderer per brush type in step with the loaded track's brush list. On load it
 * builds renderers for existing brushes, then subscribes to list additions, removals and moves;
 * unload reverses both steps. Each feedback frame the player raises is forwarded to every type
 * renderer.
 */
using System.Collections.Generic;

public class BrushRenderingController : SingletonDependency<BrushRenderingController>
{
    private readonly Dictionary<BrushType, IBrushTypeRenderer> _brushTypeRenderers = new Dictionary<BrushType, IBrushTypeRenderer>();

    protected static TrackPlayer Player
    {
        get { return TrackPlayer.Instance; }
    }

    public BrushRenderingController()
    {
        Player.Loading += TrackLoading;
        Player.Unloading += TrackUnloading;
        Player.RenderingFeedbackFrame += RenderingFeedbackFrame;
    }

    private void RenderingFeedbackFrame()
    {
        foreach (var r in _brushTypeRenderers.Values)
        {
            r.FrameUpdate ();
        }
    }
    
    protected void TrackLoading(TrackModel track)
    {
        foreach (BrushModel brush in track.Brushes)
        {
            CreateBrush(brush);
        }
        
        track.Brushes.ItemAdded += CreateBrush;
        track.Brushes.ItemRemoved += RemoveAndUnsubscribeBrush;
        track.Brushes.ItemMoved += BrushMoved;
    }

    /// <summary>
    /// Any move or removal can change every index, so all depths are updated.
    /// </summary>
    private void BrushMoved ()
    {
        foreach (var r in _brushTypeRenderers.Values)
        {
            r.UpdateDepths ();
        }
    }

    private void TrackUnloading(TrackModel track)
    {
        foreach (BrushModel brush in track.Brushes)
        {
            // Each removal also reruns BrushMoved, so unloading n brushes updates every depth n
            // times.
            RemoveAndUnsubscribeBrush(brush);
        }
        track.Brushes.ItemAdded -= CreateBrush;
        track.Brushes.ItemRemoved -= RemoveAndUnsubscribeBrush;
        track.Brushes.ItemMoved -= BrushMoved;
    }

    private IBrushTypeRenderer GetRenderer(BrushModel brush)
    {
        // A type with no registered renderer fails this assert, and the indexer then throws.
        DebugUtility.Assert (
            _brushTypeRenderers.ContainsKey (brush.Type), "Brush type renderer for "+brush.Type+" cannot be found.");
        return _brushTypeRenderers[brush.Type];
    }

    private void CreateBrush(BrushModel brush)
    {
        GetRenderer(brush).Create(brush);
        // The refresh happens only once the renderer is registered for the brush.
        RefreshBrushValues(brush);
    }

    private void RemoveAndUnsubscribeBrush(BrushModel brush)
    {
        GetRenderer(brush).Delete(brush);
        brush.Group.ClearSubscriptions();
        // Removing a brush shifts the indices of later brushes, so depths are refreshed.
        BrushMoved();
    }

    private static void RefreshBrushValues(BrushModel brush)
    {
        brush.Group.RefreshCurrentValues();
    }
    
    public void AddBrushRenderer(IBrushTypeRenderer typeRenderer)
    {
        // Registering a second renderer for the same type replaces the first.
        _brushTypeRenderers[typeRenderer.GetBrushType()] = typeRenderer;
    }
}
