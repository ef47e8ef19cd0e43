/// <summary>
/// Editor panel for the loaded track's name, comments and soundtrack, with Save, Archive and
/// Delete. It is shown only while the loaded track is in the repository's MyTracks. Inputs and the
/// soundtrack list use mediators from TrackPropertiesBinderModel, which also applies soundtrack
/// changes and deletion. While an own track is loaded, the panel follows its TrackVersionId, so
/// Delete appears only for a non-empty id. Save and Archive share callbacks: success does nothing
/// and failure opens a save-failed dialog. Delete asks for confirmation first.
/// </summary>
public class TrackPropertiesBinder : EditorBinder {

	public	TextInputControl			CommentsInput;
	public	TextInputControl			NameInput;
	
	public	dfButton					SaveButton;
	public	dfButton					ArchiveButton;
	public	dfButton					DeleteButton;

	public	dfPanel						TrackPropertiesPanel;

	public	ListControl					SoundtracksListControl;
	public	dfButton					UpdateSoundtrackButton;

	private	TrackPropertiesBinderModel	_viewModel;

	public TrackMetadata Metadata {
		get { return _viewModel.Metadata; }
	}

	public override void Initialize() {
		base.Initialize();

		_viewModel = new TrackPropertiesBinderModel();

		NameInput.Initialize(_viewModel.NameInputMediator);
		CommentsInput.Initialize(_viewModel.CommentsInputMediator);

		SaveButton.Click += SaveClicked;
		ArchiveButton.Click += ArchiveClicked;
		DeleteButton.Click += DeleteClicked;

		UpdateSoundtrackButton.Click += UpdateSoundtrackClicked;

		TrackPlayer.Loaded += TrackLoaded;
		TrackPlayer.Unloading += TrackUnloading;

		SoundtracksListControl.SetMediator(_viewModel.SoundtrackListMediator);
		SoundtracksListControl.AddEmptySelection();

		TrackPropertiesPanel.IsVisible = false;
	}

	private void UpdateSoundtrackClicked(dfControl control, dfMouseEventArgs mouseevent) {
		_viewModel.UpdateSoundtrack();
	}

	private bool IsMyTrack(TrackModel track) {
		return RemoteTracksRepository.Instance.MyTracks.Contains(track.Metadata);
	}

	private void TrackLoaded(TrackModel track) {
		if (IsMyTrack(track)) {
			TrackPropertiesPanel.IsVisible = true;
			SubscribeTitleUpdates(track.Metadata);
			TrackVersionIdChanged(track.Metadata.GetTrackVersionId());
		} else {
			TrackPropertiesPanel.IsVisible = false;
		}
	}

	private void TrackUnloading(TrackModel track) {
		if (IsMyTrack(track)) {
			UnsubscribeTitleUpdates(track.Metadata);
		}
		TrackPropertiesPanel.IsVisible = false;
	}

	public void DeleteClicked(dfControl control, dfMouseEventArgs mouseEvent) {
		YesNoDialog.Instance.ShowYesNoDialog(
			"Confirm Delete",
			"Delete version " + Metadata.TrackVersion.Value + " of track " + Metadata.Name.Value + "?",
			_viewModel.DeleteTrack);
	}

	private void SaveClicked(dfControl control, dfMouseEventArgs mouseevent) {
		RemoteTracksRepository.Instance.OverwriteTrackVersion(Track, SaveSuccessful, SaveFailed);
	}

	private void ArchiveClicked(dfControl control, dfMouseEventArgs mouseevent) {
		RemoteTracksRepository.Instance.ArchiveTrackVersion(Track, SaveSuccessful, SaveFailed);
	}

	private void SaveSuccessful() {
	}

	private void SaveFailed() {
		OkDialog.Instance.ShowSaveFailedDialog();
	}

	private void SubscribeTitleUpdates(TrackMetadata metadata) {
		metadata.TrackVersionId.Changed += TrackVersionIdChanged;
	}

	private void UnsubscribeTitleUpdates(TrackMetadata metadata) {
		metadata.TrackVersionId.Changed -= TrackVersionIdChanged;
	}

	private void TrackVersionIdChanged(string trackVersionId) {
		DeleteButton.IsVisible = trackVersionId != string.Empty;
	}

}
