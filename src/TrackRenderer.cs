/*
 * Connects each loaded track to the rendering side. On Loading it subscribes to the track state's
 * output and feedback material observables and to FeedbackGroup's edge and background variables,
 * applying the current materials immediately. Unloading removes those same handlers. Each material
 * change looks up a Unity Material by name, builds a MaterialRenderer, subscribes both the
 * material's and the track's variable-group connectors to it, and passes the asset to the cameras.
 */
using UnityEngine;

public class TrackRenderer : SingletonBehaviour<TrackRenderer>
{
    public GameObject EdgesRoot;
    public Material FeedbackEdgeMaterial;
    public Transform BrushesRoot;
    public static TrackPlayer TrackPlayer
    {
        get
        {
            return TrackPlayer.Instance;
        }
    }
    public static ProgressProvider ProgressProvider
    {
        get
        {
            return ProgressProvider.Instance;
        }
    }
    public override void Awake()
    {
        base.Awake();
        EdgesRoot.SetActive(true);
        // The handlers are attached only here, so a track loaded before this Awake runs is not
        // wired up.
        TrackPlayer.Loading += TrackLoading;
        TrackPlayer.Unloading += TrackUnloading;
    }
    private void TrackLoading(TrackModel track)
    {
        // TrackPlayer assigns its track before raising Loading, so the Update methods below can
        // read TrackPlayer.Track as this same track.
        TrackStateModel currentState = track.CurrentState;
        currentState.OutputMaterial.Changed += UpdateColoringMaterial;
        currentState.FeedbackMaterial.Changed += UpdateFeedbackMaterial;
        // Applies the current materials now instead of waiting for the next change.
        UpdateFeedbackMaterial(currentState.FeedbackMaterial.Value);
        UpdateColoringMaterial(currentState.OutputMaterial.Value);
        // These FeedbackGroup handlers are removed again in TrackUnloading.
        track.FeedbackGroup.EdgeDistance.ValueChanged += EdgeDistanceChanged;
        track.FeedbackGroup.BackgroundColorOffset.ValueChanged += BackgroundColorChanged;
        track.FeedbackGroup.BackgroundPalette.ValueChanged += BackgroundColorChanged;
        track.FeedbackGroup.BackgroundIterations.ValueChanged += BackgroundColorChanged;
        track.FeedbackGroup.RefreshDefaults();
    }
    private void EdgeDistanceChanged(float edgeDistance)
    {
        // Shrinks the brushes to leave room for the edge. For example, an edgeDistance of 0.2
        // scales x and y to 0.8 while z stays 1; the same value is also set globally for shaders
        // as _edgeDistance.
        float brushesScale = 1f - edgeDistance;
        BrushesRoot.localScale = new Vector3(brushesScale, brushesScale, 1f);
        Shader.SetGlobalFloat("_edgeDistance", edgeDistance);
    }
    /// <summary>
    /// The changed value itself is ignored: the colour is recomputed from the feedback group at the
    /// current active index.
    /// </summary>
    private void BackgroundColorChanged(float dummy)
    {
        DebugUtility.Assert(FeedbackEdgeMaterial != null);
        int activeIndex = ProgressProvider.GetActiveIndex();
        RgbaColor backgroundColor = TrackPlayer.Track.FeedbackGroup.GetBackgroundColor(activeIndex);
        FeedbackEdgeMaterial.SetColor("_color", UnityUtility.ToColor(backgroundColor));
    }
    /// <summary>
    /// Removes exactly the handlers TrackLoading added. TrackPlayer clears the track's
    /// variable-group subscriptions just before raising this event.
    /// </summary>
    private void TrackUnloading(TrackModel track)
    {
        TrackStateModel currentState = track.CurrentState;
        currentState.OutputMaterial.Changed -= UpdateColoringMaterial;
        currentState.FeedbackMaterial.Changed -= UpdateFeedbackMaterial;
        track.FeedbackGroup.EdgeDistance.ValueChanged -= EdgeDistanceChanged;
        track.FeedbackGroup.BackgroundColorOffset.ValueChanged -= BackgroundColorChanged;
        track.FeedbackGroup.BackgroundPalette.ValueChanged -= BackgroundColorChanged;
        track.FeedbackGroup.BackgroundIterations.ValueChanged -= BackgroundColorChanged;
    }
    private void UpdateColoringMaterial(ColoringMaterialModel material)
    {
        DebugUtility.Assert(material != null);
        Material asset = ColoringMaterialRepository.Instance.GetAsset(material.GetName());
        SubscribeColoringMaterial(material.Group, TrackPlayer.Track.ColoringGroup, asset);
        // The feedback camera always receives the coloring asset, while the output camera receives
        // it only when one exists.
        FeedbackCamera.Instance.UpdateColoringMaterial(asset);
        if (OutputCamera.Exists)
        {
            OutputCamera.Instance.UpdateColoringMaterial(asset);
        }
    }
    private void UpdateFeedbackMaterial(MaterialModel material)
    {
        // A null feedback material leaves the previously applied material and subscriptions in
        // place.
        if (material == null)
        {
            return;
        }
        Material asset = FeedbackMaterialRepository.Instance.GetAsset(material.GetName());
        SubscribeFeedbackMaterial(material.Group, TrackPlayer.Track.FeedbackGroup, asset);
        FeedbackCamera.Instance.UpdateFeedbackMaterial(asset);
    }
    private void SubscribeColoringMaterial(VariableGroup materialGroup, ColoringVariableGroup coloringGroup, Material material)
    {
        // Creates a new renderer for each change. Connectors from the material's own group and
        // from the track-wide group all write into this one asset.
        MaterialRenderer materialRenderer = new MaterialRenderer(material);
        SubscribeConnectors(materialGroup, materialRenderer);
        SubscribeConnectors(coloringGroup, materialRenderer);
    }
    private void SubscribeFeedbackMaterial(VariableGroup materialGroup, FeedbackVariableGroup feedbackGroup, Material material)
    {
        MaterialRenderer materialRenderer = new MaterialRenderer(material);
        SubscribeConnectors(materialGroup, materialRenderer);
        SubscribeConnectors(feedbackGroup, materialRenderer);
    }
    private static void SubscribeConnectors(VariableGroup variableGroup, MaterialRenderer materialRenderer)
    {
        foreach (IConnector connector in variableGroup.Connectors)
        {
            connector.SubscribeMaterial(materialRenderer);
        }
        variableGroup.RefreshDefaults();
    }
}
