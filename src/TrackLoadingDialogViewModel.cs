/// <summary>
/// State behind the loading dialog: download progress as a 0–1 fraction, a status text showing it
/// as a percentage, and the track waiting to be played.
/// </summary>
public class TrackLoadingDialogViewModel {

	public readonly Observable<float> BufferingProgress = new ObservableValue<float>();
	public readonly Observable<string> Status = new ObservableReference<string>();

	public TrackLoadingDialogViewModel() {
	}

	public TrackModel Track { get; set; }

	public void UpdateBytesDownloaded(float relativeProgress) {
		BufferingProgress.Value = relativeProgress;
		Status.Value = "Downloading soundtrack " + GuiUtility.FormatFloatToInteger(100.0f * BufferingProgress.Value) + "%";
	}

}
