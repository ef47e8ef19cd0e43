/*
 * View model for the track properties panel. It binds the name and comment inputs to the loaded
 * track's metadata, lists loaded soundtracks with a selection that follows the track, and applies
 * soundtrack changes and deletion. It subscribes to TrackPlayer events in its constructor, so
 * TrackPlayer.Instance must exist at that point.
 */
using System.Collections.Generic;

public class TrackPropertiesBinderModel {

	public	readonly	TagsListMediator				TagsListMediator				= new TagsListMediator();	
	public	readonly	StringObservableInputMediator	CommentsInputMediator			= new StringObservableInputMediator();
	public	readonly	StringObservableInputMediator	NameInputMediator				= new StringObservableInputMediator();
	public	readonly	SoundtracksListMediator			SoundtrackListMediator			= new SoundtracksListMediator();

	private	readonly	Observable<SoundtrackModel>		_selectedSoundtrack				= new ObservableReference<SoundtrackModel>(true);

	public TrackPropertiesBinderModel() {
		SoundtrackListMediator.SetSourceCollection(RemoteSoundtrackRepository.Instance.LoadedAssets);
		SoundtrackListMediator.SetSelectionObservable(_selectedSoundtrack);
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

	public void UpdateSoundtrack() {
		DebugUtility.Assert(Track != null);

		TrackModel track = Track;

		// The track is unloaded first, then changed, then handed to the loading dialog. The dialog
		// downloads the new soundtrack if needed and plays the track again.
		TrackPlayer.Track = null;
		if (_selectedSoundtrack.Value != null) {
			track.Soundtrack = _selectedSoundtrack.Value;
			track.Metadata.SoundtrackShortCode.Value = _selectedSoundtrack.Value.ShortCode;
			track.Metadata.BeatsPerMinute = _selectedSoundtrack.Value.Bpm;
			track.Metadata.LengthBeats.Value = _selectedSoundtrack.Value.LengthBeats;
		} else {
		    track.Soundtrack = null;
			track.Metadata.SoundtrackShortCode.Value = null;
			// Without a soundtrack, the tempo falls back to the default while LengthBeats keeps
			// its old value.
			track.Metadata.BeatsPerMinute = TrackModel.DefaultBeatsPerMinute;
		}
		TrackLoadingDialog.Instance.ShowLoadingNewTrack(track);
	}

	public void DeleteTrack() {
		DebugUtility.Assert(Track != null);
		TrackMetadata metadata = Metadata;
		TrackPlayer.Track = null;
		// The player is always cleared, but the repository entry is removed only when the version
		// id is non-empty.
		if (!string.IsNullOrEmpty(metadata.GetTrackVersionId())) {
			RemoteTracksRepository.Instance.TrackMetadata.Remove(metadata);
		}
	}

}
