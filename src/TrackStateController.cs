using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Maps the track's material composites onto its current state and keeps the material pool limited
/// to names still in use.
/// </summary>
public class TrackStateController
{
    private TrackModel _track;
    public TrackModel Track
    {
        get
        {
            return this._track;
        }
        // Handlers move from the old track to the new one, so events from a replaced track stop
        // reaching this controller.
        set
        {
            if (this._track != null)
            {
                this._track.FeedbackMaterialComposite.Changed -= this.FeedbackMaterialChanged;
                this._track.OutputMaterialComposite.Changed -= this.OutputMaterialChanged;
                this._track.FeedbackMaterialComposite.KeypointAdded -= this.FeedbackMaterialKeypointAdded;
                this._track.OutputMaterialComposite.KeypointAdded -= this.OutputMaterialKeypointAdded;
            }
            this._track = value;
            if (this._track != null)
            {
                this._track.FeedbackMaterialComposite.Changed += this.FeedbackMaterialChanged;
                this._track.OutputMaterialComposite.Changed += this.OutputMaterialChanged;
                this._track.FeedbackMaterialComposite.KeypointAdded += this.FeedbackMaterialKeypointAdded;
                this._track.OutputMaterialComposite.KeypointAdded += this.OutputMaterialKeypointAdded;
                // Refreshing defaults fires Changed, which fills CurrentState materials for the
                // new track.
                this._track.FeedbackMaterialComposite.RefreshDefaultValue();
                this._track.OutputMaterialComposite.RefreshDefaultValue();
            }
        }
    }
    /// <summary>
    /// After a keypoint is added, output materials whose names no longer appear in the composite
    /// are released.
    /// </summary>
    private void OutputMaterialKeypointAdded(int dummy)
    {
        IEnumerable<string> uniqueValues = this._track.OutputMaterialComposite.GetUniqueValues();
        this._track.Materials.ReleaseUnusedOutputMaterials(uniqueValues);
    }
    private void FeedbackMaterialKeypointAdded(int dummy)
    {
        // The names are copied into an array first, so the set does not change while materials are
        // released.
        IEnumerable<string> uniqueValues = this._track.FeedbackMaterialComposite.GetUniqueValues().ToArray();
        this._track.Materials.ReleaseUnusedFeedbackMaterials(uniqueValues);
    }
    private void FeedbackMaterialChanged(string materialName)
    {
        this._track.CurrentState.FeedbackMaterial.Value = this._track.Materials.GetOrCreateFeedbackMaterial(materialName);
    }
    private void OutputMaterialChanged(string materialName)
    {
        this._track.CurrentState.OutputMaterial.Value = this._track.Materials.GetOrCreateOutputMaterial(materialName);
    }
    /// <summary>
    /// The output composite is updated before the output variables, so the group read next belongs
    /// to the material chosen for this index.
    /// </summary>
    public void UpdateActiveIndex(int index)
    {
        this.UpdateTrackVariables(index);
        this.UpdateOutputVariables(index);
    }
    private void UpdateTrackVariables(int index)
    {
        this._track.OutputMaterialComposite.UpdateCurrentValueAtIndex(index);
    }
    private void UpdateOutputVariables(int index)
    {
        // This group is updated with no index, unlike the coloring group.
        this._track.CurrentState.OutputMaterial.Value.Group.UpdateCurrentValues();
        this._track.ColoringGroup.UpdateCurrentValues(index);
    }
}
