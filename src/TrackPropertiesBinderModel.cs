using System.Collections.Generic;

/// <summary>
/// Binds name, comment and soundtrack editing to the track loaded in the player.
/// </summary>
public class TrackPropertiesBinderModel {

	public	readonly	TagsListMediator				TagsListMediator				= new TagsListMediator();	
	public	readonly	StringObservableInputMediator	CommentsInputMediator			= new StringObservableInputMediator();
	public	readonly	StringObservableInputMediator	NameInputMediator				= new StringObservableInputMediator();
	public	readonly	SoundtracksListMediator			_soundtrackListMediator			= new SoundtracksListMediator();

	/// <summary>
	/// The selected soundtrack; null stands for the empty selection.
	/// </summary>
	private	readonly	Observable<SoundtrackModel>		_selectedSoundtrack				= new ObservableReference<SoundtrackModel>(true);

	public TrackPropertiesBinderModel() {
		_soundtrackListMediator.SetSourceCollection(RemoteSoundtrackRepository.Instance.LoadedAssets);
		_soundtrackListMediator.SetSelectionObservable(_selectedSoundtrack);
		TrackPlayer.Loaded += TrackLoaded;
		TrackPlayer.Unloading += TrackUnloading;
	}

	private static TrackPlayer TrackPlayer {
		get { return TrackPlayer.Instance; }
	}

	private static TrackModel Track {
		get { return TrackPlayer.Instance.Track; }
	}

	public TrackMetadata Metadata {
		get { return Track.Metadata; }
	}

	private void TrackLoaded(TrackModel track) {
		// The inputs edit the metadata observables directly, so typing changes the loaded track.
		NameInputMediator.SetObservable(track.Metadata.Name);
		CommentsInputMediator.SetObservable(track.Metadata.Comments);
		if (track.Soundtrack != null) {
			_selectedSoundtrack.Value = track.Soundtrack;
		} else {
			_selectedSoundtrack.Value = null;
		}
	}

	private void TrackUnloading(TrackModel track) {
		NameInputMediator.ResetObservable();
		CommentsInputMediator.ResetObservable();
	}

	/// <summary>
	/// Unloads the track, applies the chosen soundtrack (or clears it and sets 60 BPM), then
	/// reloads through the loading dialog.
	/// </summary>
	public void UpdateSoundtrack() {
		DebugUtility.Assert(Track != null);

		// Kept in a local because setting TrackPlayer.Track to null clears Track.
		TrackModel tempTrack = Track;

		// Unloading first lets listeners run their unload handlers before the metadata changes.
		TrackPlayer.Track = null;
		if (_selectedSoundtrack.Value != null) {
			tempTrack.Soundtrack = _selectedSoundtrack.Value;
			tempTrack.Metadata.SoundtrackShortCode.Value = _selectedSoundtrack.Value.ShortCode;
			tempTrack.Metadata.BeatsPerMinute = _selectedSoundtrack.Value.Bpm;
			tempTrack.Metadata.LengthBeats.Value = _selectedSoundtrack.Value.LengthBeats;
		} else {
		    tempTrack.Soundtrack = null;
			tempTrack.Metadata.SoundtrackShortCode.Value = null;
			tempTrack.Metadata.BeatsPerMinute = TrackModel.DefaultBeatsPerMinute;
		}
		TrackLoadingDialog.Instance.ShowLoadingNewTrack(tempTrack);
	}

	public void DeleteTrack() {
		DebugUtility.Assert(Track != null);
		// Captured before unloading, because afterwards Metadata would dereference a null track.
		TrackMetadata metadata = Metadata;
		TrackPlayer.Track = null;
		// Only metadata with a version id is removed from the repository.
		if (!string.IsNullOrEmpty(metadata.GetTrackVersionId())) {
			RemoteTracksRepository.Instance.TrackMetadata.Remove(metadata);
		}
	}

}
