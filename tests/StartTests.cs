/*
 * Starts the program and checks that start-up links the singletons to each other, that sign-up
 * shows the display name, and that a new track plays with its first brush selected and one
 * feedback frame rendered per frame.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartWiresTheSingletonsAndFramesPlayTheTrack()
	{
		TestScene.Start();
		Assert.NotNull(RemoteTracksRepository.Instance.TrackSerializer);
		Assert.Same(SoundtrackSerializer.Instance, RemoteSoundtrackRepository.Instance.AssetSerializer);
		Assert.Same(FeedbackCamera.Instance, TrackPlayer.Instance.FeedbackCamera);
		Assert.Same(FeedbackCamera.Instance, CameraController.Instance.FeedbackCamera);
		Assert.Same(TrackPlayer.Instance, IndexedSingletonDependency<TrackPlayer>.Instance);

		TestScene.SignUp("start@mail.example", "Starter");
		Assert.Equal("Starter", UiScene.Find<TracksToolbarBinder>().DisplayNameLabel.Text);
		int rendered = 0;
		TrackPlayer.Instance.RenderingFeedbackFrame += delegate { rendered++; };
		UiScene.Find<CreateNewTrackBinder>().CreateButtonClicked();
		var track = TrackPlayer.Instance.Track;
		Assert.Same(track.Brushes.First(), SelectionManager.Instance.SelectedBrush.Value);
		int before = rendered;
		TestScene.Frames(15);

		// 15 frames of 1/30 s make 0.5 s, which at the 60 beats per minute of a new track is 0.5
		// beats.
		Assert.Equal(0.5f, ProgressProvider.Instance.ProgressBeats, 3);
		Assert.Equal(15, rendered - before);
		Assert.Equal("", TestScene.Errors.ToString());
	}
}
