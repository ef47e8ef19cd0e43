/// <summary>
/// Derives two visibility flags from the loaded track's output material name, each true only for
/// its exact name. It subscribes after a track has loaded rather than while it loads, applies the
/// composite's current value at once, and unsubscribes when the track unloads.
/// </summary>
public class ColoringPropertiesBinderModel
{
	public readonly BoolObservable DuckyVisible = new BoolObservable();
	public readonly BoolObservable NovaVisible = new BoolObservable();

	public ColoringPropertiesBinderModel()
	{
		TrackPlayer.Loaded += TrackLoaded;
		TrackPlayer.Unloading += TrackUnloading;
	}

	private static TrackPlayer TrackPlayer
	{
		get
		{
			return TrackPlayer.Instance;
		}
	}
	
	private void TrackLoaded(TrackModel track)
	{
		track.OutputMaterial.ValueChanged += OutputMaterialChanged;
		OutputMaterialChanged(track.OutputMaterialComposite.Value);
	}
	
	private void TrackUnloading(TrackModel track)
	{
		track.OutputMaterial.ValueChanged -= OutputMaterialChanged;
	}
	
	private void OutputMaterialChanged(string materialName)
	{
		DuckyVisible.Value = materialName == "Ducky";
		NovaVisible.Value = materialName == "2nd Order Nova";
	}
}
