/*
 * Modal dialog that loads a track, downloads its soundtrack audio when it is not cached, then
 * plays the track and opens the editor view. On success, ShowLoadingTrack runs the caller's
 * handler first, then attaches the soundtrack asset and continues in ShowLoadingNewTrack. The view
 * model's Track holds the track from the start of a download until it plays. Failures only log and
 * hide the dialog.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrackLoadingDialog : DialogBase<TrackLoadingDialog> {

	public	AudioPlayer AudioPlayer;

	private static ViewManager ViewManager {
		get { return ViewManager.Instance; }
	}

	private TrackLoadingDialogViewModel	_viewModel;

	public override void Initialize() {
		base.Initialize();
		_viewModel = new TrackLoadingDialogViewModel();
		_viewModel.Status.Changed += UpdateMessage;
	}

	private void UpdateMessage(string status) {
		MessageLabel.Text = status;
	}

	public void ShowLoadingTrack(TrackMetadata trackMetadata) {
		ShowLoadingTrack(trackMetadata, null);
	}

	public void ShowLoadingTrack(TrackMetadata trackMetadata, Notification<TrackModel> successHandler) {
		SetVisible(true);
		UpdateMessage("Loading " + trackMetadata.Name.Value);
		RemoteTracksRepository.Instance.LoadTrack(trackMetadata,
			delegate(TrackModel track) {
				DelegateUtility.SafeInvoke(successHandler, track);
				TrackLoaded(track);
			},
			LoadTrackFailed);
	}

	public void ShowLoadingNewTrack(TrackModel track) {
		SetVisible(true);
		_viewModel.Track = track;
		// A download happens only for a soundtrack whose short code is missing from the clip
		// cache. A track without a soundtrack, or with a cached clip, plays at once.
		if (track.Soundtrack != null && !AudioPlayer.ClipCache.Contains(track.Soundtrack.ShortCode)) {
			SoundtrackSerializer.Instance.LoadSoundtrackUrl(track.Soundtrack.ShortCode, BeginLoadSoundtrackAndPlay, LoadTrackFailed);
		} else {
			PlayTrack(track);
			_viewModel.Track = null;
		}
	}

	private void TrackLoaded(TrackModel track) {
		track.Soundtrack = RemoteSoundtrackRepository.Instance.GetAssetById(track.Metadata.SoundtrackShortCode.Value);
		ShowLoadingNewTrack(track);
	}

	private void PlayTrack(TrackModel track) {
		SetVisible(false);
		TrackPlayer.Instance.Play(track);
		if (EditorStateManager.Instance.StateStored) {
			EditorStateManager.Instance.CompleteRevert();
		}
		ViewManager.ShowEditorView();
	}

	private void LoadTrackFailed() {
		DebugUtility.LogDebug("LoadTrackFailed");
		SetVisible(false);
	}

	private void LoadTrackFailed(string errorMessage) {
		DebugUtility.LogDebug("LoadTrackFailed " + errorMessage);
		SetVisible(false);
	}

	private void BeginLoadSoundtrackAndPlay(string url) {
		StartCoroutine(LoadSoundtrackAndPlay(url));
	}

	private IEnumerator LoadSoundtrackAndPlay(string url) {
		WWW audioLoader = new WWW(url);

		// Progress is polled every 0.1 seconds. The loop also ends once progress reaches 1, even
		// if isDone is still false.
		do {
			_viewModel.UpdateBytesDownloaded(audioLoader.progress);
			yield return new WaitForSeconds(0.1f);
		} while (!audioLoader.isDone && audioLoader.progress < 1.0f);

		// A failed download is reported like a failed address: nothing is cached or played.
		if (audioLoader.error != null) {
			LoadTrackFailed(audioLoader.error);
			audioLoader.Dispose();
			yield break;
		}
		// The clip is decoded as Ogg Vorbis, neither 3D nor streamed. It is cached under the
		// soundtrack's short code, so a later load of that soundtrack skips the download.
		AudioClip clip = audioLoader.GetAudioClip(false, false, AudioType.OGGVORBIS);
		audioLoader.Dispose();
		AudioPlayer.ClipCache.AddClip(_viewModel.Track.Soundtrack.ShortCode, clip);
		PlayTrack(_viewModel.Track);
		_viewModel.Track = null;
	}
}
