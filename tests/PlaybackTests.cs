/*
 * Checks playback through the UI: play and pause, the timeline and interval sliders, annotations,
 * volume, soundtrack download and caching, audio kept in step with the picture, and feedback
 * rendering on jumps. Tests start through StartWithTrack or Create, which pick a soundtrack row,
 * click Create and wait with WaitForLoading while the loading dialog is shown. The timing numbers
 * follow from the tempo: with no soundtrack it is 60 bpm, and 15 frames give 0.5 beats, i.e. 30
 * frames per second; the first soundtrack runs at 90 bpm, so 30 frames are 1.5 beats.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class PlaybackTests
{
	private static ProgressProvider Progress
	{
		get { return ProgressProvider.Instance; }
	}

	private static AudioSource Audio
	{
		get { return AudioPlayer.Instance.GetComponent<AudioSource>(); }
	}

	/// <summary>
	/// Signs a new user up and creates a track with the soundtrack in that row of the list (0: none).
	/// </summary>
	private static TrackModel StartWithTrack(int soundtrack)
	{
		TestScene.Start();
		TestScene.SignUp("player@mail.example", "Player");
		return Create(soundtrack);
	}

	private static TrackModel Create(int soundtrack)
	{
		var create = UiScene.Find<CreateNewTrackBinder>();
		Click(create.SoundtracksListControl, soundtrack);
		create.CreateButtonClicked();
		WaitForLoading();
		return TrackPlayer.Instance.Track;
	}

	/// <summary>
	/// The soundtrack is read on a thread of WWW: a bounded wait.
	/// </summary>
	private static void WaitForLoading()
	{
		// At most 300 frames with 10 ms sleeps; if the dialog is still shown after that the loop
		// ends anyway and the caller goes on.
		for (int i = 0; i < 300 && TrackLoadingDialog.Instance.OverlayPanel.IsVisible; i++)
		{
			TestScene.Frames(1);
			Thread.Sleep(10);
		}
	}

	private static void Click(ListControl list, int row)
	{
		// Rows include hidden items; row 0 is the empty choice, so the first soundtrack is row 1.
		list.GetComponentsInChildren<ListItemBinder>(true)[row].Control.PerformClick();
	}

	private static void Scrub(float beats)
	{
		UiScene.Find<PlaybackTimelineBinder>().TimelineSlider.Slider.Value = beats;
	}

	private static void AssertInterval(float begin, float end)
	{
		Assert.Equal(begin, Progress.PlaybackInterval.GetBegin(), 3);
		Assert.Equal(end, Progress.PlaybackInterval.GetEnd(), 3);
	}

	[Fact]
	public void PlayButtonPausesAndPlays()
	{
		StartWithTrack(0);
		var button = UiScene.Find<PreviewPlayerBinder>().PlayButton.GetComponent<dfButton>();
		// A new track is playing; the first click pauses it at beat 0, and the second resumes it,
		// reaching 0.5 beats 15 frames later.
		button.PerformClick();
		TestScene.Frames(10);
		Assert.Equal(PlaybackState.Paused, TrackPlayer.Instance.State.Value);
		Assert.Equal(0f, Progress.ProgressBeats);
		button.PerformClick();
		TestScene.Frames(15);
		Assert.Equal(PlaybackState.Playing, TrackPlayer.Instance.State.Value);
		Assert.Equal(0.5f, Progress.ProgressBeats, 3);
	}

	[Fact]
	public void PreviewShowsTheOutputCameraTextureAtItsSize()
	{
		StartWithTrack(0);
		var preview = UiScene.Find<PreviewPlayerBinder>();
		// The sprite's 640 × 360 sets the texture size; the wider panel does not.
		preview.PreviewSprite.Width = 640;
		preview.PreviewSprite.Height = 360;
		preview.PreviewPanel.Width = 650;
		var texture = (RenderTexture)preview.PreviewSprite.Texture;
		Assert.Same(OutputCamera.Instance.RenderTexture, texture);
		Assert.Equal(640, texture.width);
		Assert.Equal(360, texture.height);
		Assert.Equal(RenderTextureFormat.ARGB32, texture.format);
		// An export takes the output camera over and gives it back at the preview's size.
		UiScene.Find<OffscreenImageRenderer>().TargetDirectory = TestScene.Folder;
		UiScene.Find<RenderingSettingsBinder>().RenderImageButton.PerformClick();
		Assert.Same(OutputCamera.Instance.RenderTexture, preview.PreviewSprite.Texture);
		Assert.Equal(640, OutputCamera.Instance.RenderTexture.width);
	}

	[Fact]
	public void TimelineSliderMovesThePlayheadInHalfBeats()
	{
		StartWithTrack(0);
		var slider = UiScene.Find<PlaybackTimelineBinder>().TimelineSlider;
		// 10.3 snaps to the nearest half beat, 10.5; the integer label shows 10 and the max label
		// the 32-beat length.
		slider.Slider.Value = 10.3f;
		Assert.Equal(10.5f, Progress.ProgressBeats);
		Assert.Equal(10.5f, UiScene.Find<TimelineBinder>().PlaybackFillerSlider.Slider.Value);
		Assert.Equal("10", slider.CurrentIntegersLabel.Text);
		Assert.Equal("32", slider.MaxLabel.Text);
	}

	[Fact]
	public void IntervalSliderThumbsSetThePlaybackInterval()
	{
		TestScene.Start();
		// The stand-in scene has no layout: the slider gets the one it would have at its start.
		var slider = UiScene.Find<TimelineBinder>().PlaybackIntervalSlider;
		slider.Background.Width = 320;
		slider.Start();
		TestScene.SignUp("player@mail.example", "Player");
		Create(0);
		// At 10 px per beat, 162 px gives 16.2 and 41 px gives 4.1, snapped to 16 and 4; the
		// playhead moves to the new begin.
		slider.RightThumb.PerformMouseDown(new Vector2(320, 0));
		slider.RightThumb.PerformMouseMove(new Vector2(162, 0));
		slider.RightThumb.PerformMouseUp(new Vector2(162, 0));
		slider.LeftThumb.PerformMouseDown(new Vector2(0, 0));
		slider.LeftThumb.PerformMouseMove(new Vector2(41, 0));
		slider.LeftThumb.PerformMouseUp(new Vector2(41, 0));
		AssertInterval(4, 16);
		Assert.Equal(4f, Progress.ProgressBeats);
	}

	[Fact]
	public void AnnotationClickPlaysItsSectionAndPlayAllTheTrack()
	{
		StartWithTrack(1);
		var list = UiScene.Find<TimelineBinder>().AnnotationsList;
		// The first soundtrack has three annotations: row 1 is beats 16..48, the next is 48..64,
		// and PlayAll covers 0..64.
		Assert.Equal(3, list.GetComponentsInChildren<ListItemBinder>(true).Length);
		Click(list, 1);
		AssertInterval(16, 48);
		Assert.Equal(16f, Progress.ProgressBeats);
		Commands.SelectNextAnnotation();
		AssertInterval(48, 64);
		Commands.PlayAll();
		AssertInterval(0, 64);
	}

	[Fact]
	public void VolumeSliderSetsTheVolumeKeptForTheNextStart()
	{
		StartWithTrack(0);
		var volume = UiScene.Find<VolumeControl>();
		// The volume and its icon are restored after Quit and a restart.
		volume.VolumeSlider.Slider.Value = 0.2f;
		Assert.Equal(0.2f, AudioPlayer.Instance.Volume);
		Assert.Equal("f026", volume.VolumeIcon.IconCode);
		Application.Quit();
		TestScene.Restart();
		Assert.Equal(0.2f, AudioPlayer.Instance.Volume);
		Assert.Equal(0.2f, UiScene.Find<VolumeControl>().VolumeSlider.Slider.Value);
		Assert.Equal("f026", UiScene.Find<VolumeControl>().VolumeIcon.IconCode);
	}

	[Fact]
	public void SoundtracksAreListedAfterLogin()
	{
		TestScene.Start();
		var lists = new[] { UiScene.Find<CreateNewTrackBinder>().SoundtracksListControl, UiScene.Find<TrackPropertiesBinder>().SoundtracksListControl };
		// Before login the list holds only the empty row; after it, each list gets a row for each
		// soundtrack as well.
		Assert.Single(lists[0].GetComponentsInChildren<ListItemBinder>(true));
		TestScene.SignUp("player@mail.example", "Player");
		Assert.Equal(new[] { "Calm Waters", "Night Drive" }, RemoteSoundtrackRepository.Instance.LoadedAssets.Select(s => s.Name));
		foreach (var list in lists)
		{
			Assert.Equal(3, list.GetComponentsInChildren<ListItemBinder>(true).Length);
		}
	}

	[Fact]
	public void SoundtrackIsDownloadedPlayedAndComesBackWithTheSavedTrack()
	{
		TestScene.Start();
		TestScene.SignUp("player@mail.example", "Player");
		var create = UiScene.Find<CreateNewTrackBinder>();
		Click(create.SoundtracksListControl, 1);
		create.CreateButtonClicked();
		TestScene.Frames(1);
		// The dialog reports the download right after Create; the clip is then cached under its
		// short code and given to the audio source.
		Assert.StartsWith("Downloading soundtrack ", TrackLoadingDialog.Instance.MessageLabel.Text);
		WaitForLoading();
		var clip = AudioPlayer.Instance.ClipCache.GetClip("CALM");
		Assert.EndsWith("CALM.ogg", clip.name);
		Assert.Same(clip, Audio.clip);
		UiScene.Find<EditorToolbarBinder>().SaveButton.PerformClick();
		TestScene.Frames(3);

		// After a restart the saved track brings back its soundtrack, its 90 bpm and the cached
		// clip, and plays.
		TestScene.Restart();
		TestScene.LogIn("player@mail.example");
		UiScene.Find<MyTracksListBinder>().TracksList.Panel.GetComponentInChildren<TrackItemBinder>().EditButton.PerformClick();
		TestScene.Frames(3);
		WaitForLoading();
		Assert.Equal("CALM", TrackPlayer.Instance.Track.Soundtrack.ShortCode);
		Assert.Equal(90f, Progress.BeatsPerMinute.Value);
		Assert.Same(AudioPlayer.Instance.ClipCache.GetClip("CALM"), Audio.clip);
		Assert.True(Audio.isPlaying);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void UpdateSoundtrackReloadsTheTrackWithIt()
	{
		var track = StartWithTrack(1);
		var properties = UiScene.Find<TrackPropertiesBinder>();
		Click(properties.SoundtracksListControl, 2);
		// Update keeps the same track object and takes the new tempo and length. Row 0 then
		// removes the soundtrack, the tempo falls back to 60 and the audio stops.
		properties.UpdateSoundtrackButton.PerformClick();
		WaitForLoading();
		Assert.Same(track, TrackPlayer.Instance.Track);
		Assert.Equal("DRIVE", track.Soundtrack.ShortCode);
		Assert.Equal(128f, track.Metadata.BeatsPerMinute);
		Assert.Equal(128f, track.Metadata.LengthBeats.Value);
		Assert.Same(AudioPlayer.Instance.ClipCache.GetClip("DRIVE"), Audio.clip);
		Click(properties.SoundtracksListControl, 0);
		properties.UpdateSoundtrackButton.PerformClick();
		Assert.Null(track.Soundtrack);
		Assert.Equal(60f, Progress.BeatsPerMinute.Value);
		Assert.False(Audio.isPlaying);
	}

	[Fact]
	public void AudioPlaysInStepWithThePictureAtTheSoundtracksTempo()
	{
		StartWithTrack(1);
		TestScene.Frames(30);
		Assert.Equal(90f, Progress.BeatsPerMinute.Value);
		Assert.Equal(1.5f, Progress.ProgressBeats, 3);
		Assert.True(Audio.isPlaying);
		// After a scrub the audio time matches the picture's position in seconds.
		Scrub(10);
		Assert.Equal(Progress.GetSeconds(), Audio.time, 3);
	}

	[Fact]
	public void AudioRepositoryIndexesItsClipsByName()
	{
		TestScene.Start();
		var holder = new GameObject("Audio Repository");
		// Assets is set while the holder is inactive, and activating it indexes that array. The
		// duplicate Beat is logged and skipped, and an unknown name returns the first clip.
		holder.SetActive(false);
		var repository = holder.AddComponent<AudioRepository>();
		var first = AudioClip.Create("Beat", 1, 1, 1, false, false);
		repository.Assets = new[] { first, AudioClip.Create("Pad", 1, 1, 1, false, false), AudioClip.Create("Beat", 1, 1, 1, false, false) };
		holder.SetActive(true);
		Assert.Equal(new[] { "Beat", "Pad" }, repository.GetAssetNames());
		Assert.Same(first, repository.GetAsset("Beat"));
		Assert.Same(first, repository.GetAsset("Missing"));
		Assert.Contains("Beat is already indexed", TestScene.Errors.ToString());
	}

	[Fact]
	public void PositionWrapsAtTheEndOfThePlaybackInterval()
	{
		StartWithTrack(1);
		// Row 0 sets the interval to beats 0..16. From 15.5, 11 frames at 90 bpm add 0.55 beats,
		// passing 16 once and wrapping to about 0.05.
		Click(UiScene.Find<TimelineBinder>().AnnotationsList, 0);
		int wrapped = 0;
		Progress.ProgressWrapped += delegate { wrapped++; };
		Scrub(15.5f);
		TestScene.Frames(11);
		Assert.Equal(1, wrapped);
		Assert.InRange(Progress.ProgressBeats, 0f, 0.1f);
	}

	[Fact]
	public void JumpsRenderAtMost21FramesBackNoneAndIndex0ClearsTheFeedback()
	{
		var track = StartWithTrack(0);
		int rendered = 0;
		TrackPlayer.Instance.RenderingFeedbackFrame += delegate { rendered++; };
		// Jumping to beat 10 renders 21 feedback frames; jumping back to 5 renders none; jumping
		// to 0 renders none and sets the camera background to the track's.
		Scrub(10);
		Assert.Equal(21, rendered);
		Scrub(5);
		Assert.Equal(21, rendered);
		var camera = FeedbackCamera.Instance.GetCamera();
		camera.backgroundColor = new Color(1, 0, 0, 0);
		Scrub(0);
		Assert.Equal(21, rendered);
		Assert.Equal(UnityUtility.ToColor(track.FeedbackGroup.GetBackgroundColor()), camera.backgroundColor);
	}

	[Fact]
	public void CachedClipSkipsTheDownload()
	{
		StartWithTrack(1);
		var clip = Audio.clip;
		var create = UiScene.Find<CreateNewTrackBinder>();
		// The clip is already cached, so the dialog stays hidden and the same clip plays at once.
		Click(create.SoundtracksListControl, 1);
		create.CreateButtonClicked();
		Assert.False(TrackLoadingDialog.Instance.OverlayPanel.IsVisible);
		Assert.True(TrackPlayer.Instance.IsPlaying());
		Assert.Same(clip, Audio.clip);
	}

	[Fact]
	public void FailedDownloadClosesTheLoadingDialog()
	{
		TestScene.Start();
		TestScene.SignUp("player@mail.example", "Player");
		// Row 3 is the entry added here; its download fails, the dialog closes and no track or
		// clip remains.
		RemoteSoundtrackRepository.Instance.AddAsset(new SoundtrackModel("GONE", "Gone", 100, 16, null));
		Create(3);
		Assert.False(TrackLoadingDialog.Instance.OverlayPanel.IsVisible);
		Assert.Null(TrackPlayer.Instance.Track);
		Assert.False(AudioPlayer.Instance.ClipCache.Contains("GONE"));

		// The address is given but the file is missing: no clip is cached and nothing plays.
		var file = Path.Combine(Path.GetDirectoryName(typeof(GameSparks.GameSparksServer).Assembly.Location), "soundtracks", "DRIVE.ogg");
		File.Move(file, file + ".missing");
		try
		{
			Create(2);
		}
		finally
		{
			File.Move(file + ".missing", file);
		}
		Assert.False(TrackLoadingDialog.Instance.OverlayPanel.IsVisible);
		Assert.Null(TrackPlayer.Instance.Track);
		Assert.False(AudioPlayer.Instance.ClipCache.Contains("DRIVE"));
	}

	[Fact]
	public void PauseStopsTheAudioAndPlayResumesItAtThePicturesPosition()
	{
		StartWithTrack(1);
		var button = UiScene.Find<PreviewPlayerBinder>().PlayButton.GetComponent<dfButton>();
		TestScene.Frames(5);
		// Pausing stops the audio, scrubbing while paused keeps it stopped, and playing starts it
		// again at the picture's position in seconds.
		button.PerformClick();
		Assert.False(Audio.isPlaying);
		Scrub(8);
		TestScene.Frames(5);
		Assert.False(Audio.isPlaying);
		button.PerformClick();
		Assert.True(Audio.isPlaying);
		Assert.Equal(Progress.GetSeconds(), Audio.time, 3);
	}
}
