/*
 * Keeps a track's current output and feedback materials in step with its material composites.
 * Assigning Track moves four handlers from the old track's composites to the new one and refreshes
 * their defaults. A composite change resolves a material name through the track's Materials and
 * stores the model in CurrentState. An added keypoint releases materials no longer named in that
 * composite. UpdateActiveIndex advances the output composite and coloring variables to a given
 * index.
 */
using System.Collections.Generic;
using System.Linq;

public class TrackStateController
{
    private TrackModel _track;
    public TrackModel Track
    {
        get
        {
            return _track;
        }
        set
        {
            // Handlers are detached from the previous track first, so a replaced track no longer
            // writes into the state.
            if (_track != null)
            {
                _track.FeedbackMaterialComposite.Changed -= FeedbackMaterialChanged;
                _track.OutputMaterialComposite.Changed -= OutputMaterialChanged;
                _track.FeedbackMaterialComposite.KeypointAdded -= FeedbackMaterialKeypointAdded;
                _track.OutputMaterialComposite.KeypointAdded -= OutputMaterialKeypointAdded;
            }
            _track = value;
            if (_track != null)
            {
                _track.FeedbackMaterialComposite.Changed += FeedbackMaterialChanged;
                _track.OutputMaterialComposite.Changed += OutputMaterialChanged;
                _track.FeedbackMaterialComposite.KeypointAdded += FeedbackMaterialKeypointAdded;
                _track.OutputMaterialComposite.KeypointAdded += OutputMaterialKeypointAdded;
                _track.FeedbackMaterialComposite.RefreshDefaultValue();
                _track.OutputMaterialComposite.RefreshDefaultValue();
            }
        }
    }
    private void OutputMaterialKeypointAdded(int dummy)
    {
        // Materials whose names are absent from this set of names still used by the composite are
        // released.
        IEnumerable<string> uniqueValues = _track.OutputMaterialComposite.GetUniqueValues();
        _track.Materials.ReleaseUnusedOutputMaterials(uniqueValues);
    }
    private void FeedbackMaterialKeypointAdded(int dummy)
    {
        // ToArray fixes the list of names before the release runs, whereas the output variant
        // passes the sequence unevaluated.
        IEnumerable<string> uniqueValues = _track.FeedbackMaterialComposite.GetUniqueValues().ToArray();
        _track.Materials.ReleaseUnusedFeedbackMaterials(uniqueValues);
    }
    private void FeedbackMaterialChanged(string materialName)
    {
        _track.CurrentState.FeedbackMaterial.Value = _track.Materials.GetOrCreateFeedbackMaterial(materialName);
    }
    private void OutputMaterialChanged(string materialName)
    {
        _track.CurrentState.OutputMaterial.Value = _track.Materials.GetOrCreateOutputMaterial(materialName);
    }
    public void UpdateActiveIndex(int index)
    {
        // Runs first so that, if the composite raises Changed, OutputMaterial has already been
        // replaced when its group is updated.
        UpdateTrackVariables(index);
        UpdateOutputVariables(index);
    }
    private void UpdateTrackVariables(int index)
    {
        _track.OutputMaterialComposite.UpdateCurrentValueAtIndex(index);
    }
    private void UpdateOutputVariables(int index)
    {
        _track.CurrentState.OutputMaterial.Value.Group.UpdateCurrentValues();
        _track.ColoringGroup.UpdateCurrentValues(index);
    }
}
