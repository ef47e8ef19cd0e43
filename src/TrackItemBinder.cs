/*
 * Binds one row of a track list to a TrackMetadata. Labels follow the metadata's observable
 * fields, and the Edit and Delete buttons act on that track. The row's selection and its Edit
 * button follow whichever track the shared TrackPlayer has loaded. Initialize must run first,
 * since it sets _metadata and subscribes to events. Tracks in the repository's MyTracks open for
 * editing directly and may be deleted. Other tracks are loaded and then given new metadata for the
 * current user.
 */
using System;
using UnityEngine;

public class TrackItemBinder : ListItemBinder {

	public	dfSprite	HeaderSprite;
	public	dfLabel		NameLabel;
	public dfLabel		VersionLabel;
	public	dfLabel		DateModifiedLabel;
	public dfLabel		CreatorLabel;
	public	dfLabel		CommentsLabel;

	public	dfButton	DeleteButton;
	public	dfButton	EditButton;

	public	dfPanel		Panel;

	private				TrackMetadata				_metadata;

	private static TrackPlayer TrackPlayer {
		get { return TrackPlayer.Instance; }
	}

	private static TrackModel Track {
		get { return TrackPlayer.Instance.Track; }}

	private	string TrackId { get { return _metadata.GetTrackVersionId(); } }

	public override void Initialize(IScrollListItem item, IScrollListMediator mediator) {
		base.Initialize(item, mediator);

		// The cast assumes the mediator supplies TrackListItem rows; any other item type throws
		// InvalidCastException.
		_metadata = ((TrackListItem) item).Item;

		DebugUtility.Assert(TrackId != null);

		CreatorLabel.Text = UsersController.Instance.GetDisplayName(_metadata.CreatorId);

		_metadata.Name.Changed += UpdateTrackName;
		// Each update runs once right after subscribing, so the labels show current values before
		// any change arrives.
		UpdateTrackName(_metadata.Name.Value);

		_metadata.Comments.Changed += UpdateTrackComments;
		UpdateTrackComments(_metadata.Comments.Value);

		_metadata.TrackVersion.Changed += UpdateVersion;
		UpdateVersion(_metadata.TrackVersion.Value);

		_metadata.DateModified.Changed += UpdateDateModified;
		UpdateDateModified(_metadata.DateModified.Value);

		_metadata.TrackVersionId.Changed += TrackVersionIdChanged;

		// Ownership is checked only here. The chosen click handlers stay as they are if the track
		// later joins or leaves MyTracks.
		if (IsMyTrack()) {
			EditButton.Click += EditMyTrackClicked;
			DeleteButton.Click += DeleteClicked;
		} else {
			EditButton.Click += EditSharedTrackClicked;
		}

		UpdateDeleteButtonVisible();

		// These handlers and the metadata ones above are removed in OnDestroy.
		TrackPlayer.Loaded += TrackLoaded;
		TrackPlayer.Unloading += TrackUnloading;

		UpdateButtonsVisibility();

		Panel.MakePixelPerfect();
	}

	private void TrackVersionIdChanged(string value) {
		UpdateDeleteButtonVisible();
	}

	private void UpdateDeleteButtonVisible() {
		// Delete shows only for the user's own tracks with a non-empty version id.
		// TrackVersionIdChanged reruns this check whenever the id changes.
		DeleteButton.IsVisible = IsMyTrack() && _metadata.GetTrackVersionId() != string.Empty;
	}

	private bool IsMyTrack() {
		return TracksRepository.MyTracks.Contains(_metadata);
	}

	private void UpdateTrackComments(string value) {
		CommentsLabel.Text = value;
	}

	private void UpdateTrackName(string value) {
		NameLabel.Text = _metadata.Name.Value;
	}

	private void EditSharedTrackClicked(dfControl control, dfMouseEventArgs mouseevent) {
		// The loading dialog runs SharedTrackLoaded before it plays the track, so playback starts
		// with the metadata returned by EditAsNew.
		TrackPlayer.Stop();
		TrackLoadingDialog.Instance.ShowLoadingTrack(_metadata, SharedTrackLoaded);
	}

	private void SharedTrackLoaded(TrackModel track) {
		string userId = LoginController.Instance.UserInfo.UserId;
		track.Metadata = track.Metadata.EditAsNew(userId);
	}

	public void EditMyTrackClicked(dfControl control, dfMouseEventArgs mouseEvent) {
		TrackPlayer.Stop();
		TrackLoadingDialog.Instance.ShowLoadingTrack(_metadata);
	}

	/// <summary>
	/// Unhooks the player and metadata events so neither holds a reference to a destroyed row.
	/// </summary>
	public void OnDestroy() {
		TrackPlayer.Loaded -= TrackLoaded;
		TrackPlayer.Unloading -= TrackUnloading;
		_metadata.Name.Changed -= UpdateTrackName;
		_metadata.Comments.Changed -= UpdateTrackComments;
		_metadata.TrackVersion.Changed -= UpdateVersion;
		_metadata.DateModified.Changed -= UpdateDateModified;
		_metadata.TrackVersionId.Changed -= TrackVersionIdChanged;
	}

	protected override void ControlClicked(dfControl control, dfMouseEventArgs mouseevent) {
		// Clicks on the row itself are ignored; its buttons carry the actions.
		return;
	}

	private void TrackLoaded(TrackModel value) {
		UpdateButtonsVisibility();
		UpdateSelected();
	}

	private void UpdateSelected() {
		// Compared by reference: a row is selected only if its metadata object is the loaded
		// track's own.
		if (Track.Metadata == _metadata) {
			Select();
		} else {
			Deselect();
		}
	}

	private void TrackUnloading(TrackModel value) {
		UpdateButtonsVisibility();
		UpdateSelected();
	}

	private void UpdateButtonsVisibility() {
		// Edit is hidden on the row of the loaded track and shown on every row when no track is
		// loaded.
		EditButton.IsVisible = Track == null || Track.Metadata != _metadata;
	}

	private void DeleteClicked(dfControl control, dfMouseEventArgs mouseEvent) {
		YesNoDialog.Instance.ShowYesNoDialog("Confirm Delete", "Delete track " + _metadata.Name.Value + "?", DeleteTrack);
	}

	private void DeleteTrack() {
		// After removal, the player is cleared if this row's track is the one loaded, so it does
		// not keep playing a deleted track.
		TracksRepository.TrackMetadata.Remove(_metadata);
		if (Track != null && Track.Metadata == _metadata) {
			TrackPlayer.Track = null;
		}
	}

	private static RemoteTracksRepository TracksRepository {
		get { return RemoteTracksRepository.Instance; }
	}

	protected override void SetColor(Color32 color) {
		HeaderSprite.Color = color;
	}

	private void UpdateVersion(int version) {
		VersionLabel.Text = GuiUtility.FormatInt(version);
	}

	private void UpdateDateModified(DateTime dateModified) {
		DateModifiedLabel.Text = GuiUtility.FormatDateTime(dateModified);
	}

}
