/// <summary>
/// Follows the loaded track's feedback material and sets one visibility flag per material name,
/// each true only for its exact name, so any other name hides both. On loading it subscribes to
/// changes and applies the composite's current value at once. Unloading unsubscribes from that same
/// track.
/// </summary>
public class BackgroundPropertiesBinderModel
{
	public readonly BoolObservable CurlyPropertiesVisible = new BoolObservable();
	public readonly BoolObservable GnarliePropertiesVisible = new BoolObservable();

	public BackgroundPropertiesBinderModel()
	{
		TrackPlayer.Loading += TrackLoading;
		TrackPlayer.Unloading += TrackUnloading;
	}

	private static TrackPlayer TrackPlayer
	{
		get
		{
			return TrackPlayer.Instance;
		}
	}
	
	private void TrackLoading(TrackModel track)
	{
		track.FeedbackMaterial.ValueChanged += FeedbackMaterialChanged;
		FeedbackMaterialChanged(track.FeedbackMaterialComposite.Value);
	}
	
	private void TrackUnloading(TrackModel track)
	{
		track.FeedbackMaterial.ValueChanged -= FeedbackMaterialChanged;
	}
	
	private void FeedbackMaterialChanged(string materialName)
	{
		CurlyPropertiesVisible.Value = materialName == "Curly";
		GnarliePropertiesVisible.Value = materialName == "Gnarlie";
	}
}
