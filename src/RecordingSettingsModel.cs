using System.Linq;

public class RecordingSettingsModel : SingletonDependency<RecordingSettingsModel>
{
	private const float DefaultBeginPosition = 0f;
	private const float DefaultTransitionLength = 2f;
	/// <summary>
	/// Loop length in beats.
	/// </summary>
	public readonly ObservableValue<float> LoopLength = new ObservableValue<float>(4f);
        
	public IVariable PreviousVariable { get; set; }
	public FloatInterval PreviousPlaybackInterval { get; set; }


	public RecordingSettingsModel()
	{
		SelectionManager.Instance.SelectedConnector.Changed += SelectedConnectorChanged;
	}

    private void SelectedConnectorChanged(IConnector connector)
    {
    }

	/// <summary>
	/// Returns whether the edit position lies within the playback interval and before its end.
	/// </summary>
	/// <param name="playbackInterval">playback interval</param>
	/// <param name="editPosition">start position</param>
    public bool ValidateEditPosition(ObservableFloatInterval playbackInterval, float editPosition)
    {
        return playbackInterval.Contains(editPosition) && editPosition < playbackInterval.End.Value;
    }
}
