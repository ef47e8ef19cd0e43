/// <summary>
/// Holds a track's current coloring and feedback materials as observables for listeners.
/// </summary>
public class TrackStateModel
{
    public readonly Observable<ColoringMaterialModel> OutputMaterial = new ObservableReference<ColoringMaterialModel>(false);
    public readonly Observable<FeedbackMaterialModel> FeedbackMaterial = new ObservableReference<FeedbackMaterialModel>(true);
}
