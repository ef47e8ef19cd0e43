/*
 * Tests video and image export end to end through the UI. StartWithTrack puts the stubs/cmd folder
 * at the front of PATH, starts the scene and sends Console.Out into _log. It then points both
 * renderers at a new render folder and creates a track of the given length. ExportVideo fills in
 * the rendering settings and clicks Render. WaitForVideo polls _log until the encoder command has
 * been logged, and ffprobe counts the frames in the finished mp4. _folder and _log are static, so
 * a test must call StartWithTrack before any other helper.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;
using Color = System.Drawing.Color;

public class ExportTests : IDisposable
{
	/// <summary>
	/// Set by StartWithTrack for the running test and read by every other helper, so they only hold
	/// meaning after it has run.
	/// </summary>
	private static string _folder;
	private static StringWriter _log;
	/// <summary>
	/// Captured when xUnit builds each test instance, so Dispose can restore the console that
	/// StartWithTrack redirected into _log.
	/// </summary>
	private readonly TextWriter _console = Console.Out;

	public void Dispose()
	{
		Console.SetOut(_console);
	}

	/// <summary>
	/// Starts the program with a new track of the given length in beats (60 BPM), the stand-in
	/// cmd.exe on the PATH and a new target folder for the renderers.
	/// </summary>
	private static void StartWithTrack(float lengthBeats, [CallerFilePath] string here = "")
	{
		// Resolved from the caller's source path, not the working directory. This matters because
		// the jpg test changes the working directory.
		var stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "stubs", "cmd"));
		// Prepended only once per process, so repeated starts don't keep growing PATH. The ':'
		// joining the two parts is the Unix separator.
		if (!Environment.GetEnvironmentVariable("PATH").StartsWith(stubs))
		{
			Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
		}
		TestScene.Start();
		// A new log for each test, so the "Command: " and "in progress" checks only see output
		// from this test.
		_log = new StringWriter();
		Console.SetOut(_log);
		_folder = Path.Combine(TestScene.Folder, "render");
		Directory.CreateDirectory(_folder);
		UiScene.Find<OffscreenVideoRenderer>().TargetDirectory = _folder;
		UiScene.Find<OffscreenImageRenderer>().TargetDirectory = _folder;
		TestScene.SignUp("render@mail.example", "Renderer");
		var create = UiScene.Find<CreateNewTrackBinder>();
		create.LengthInput.TextInput.TypeText(lengthBeats.ToString());
		create.LengthInput.TextInput.Submit();
		create.CreateButtonClicked();
		TestScene.Frames(2);
	}

	private static void ExportVideo(int width, int height, bool antialiasing)
	{
		var settings = UiScene.Find<RenderingSettingsBinder>();
		settings.WidthInput.TextInput.TypeText(width.ToString());
		settings.WidthInput.TextInput.Submit();
		settings.HeightInput.TextInput.TypeText(height.ToString());
		settings.HeightInput.TextInput.Submit();
		if (antialiasing)
		{
			settings.AntialiasingButton.GetComponent<dfButton>().PerformClick();
		}
		settings.RenderVideoButton.PerformClick();
	}

	/// <summary>
	/// Waits for the encoder thread, up to a deadline.
	/// </summary>
	private static void Until(Func<bool> condition)
	{
		// Never fails by itself. After 30 s it returns, and the assertion that follows reports the
		// missing result.
		var deadline = DateTime.Now.AddSeconds(30);
		while (!condition() && DateTime.Now < deadline)
		{
			Thread.Sleep(50);
		}
	}

	private static string WaitForVideo()
	{
		// If the wait ran out with no video, Single throws. It also throws when more than one mp4
		// is present.
		Until(() => _log.ToString().Contains("Command: "));
		return Directory.GetFiles(_folder, "*.mp4").Single();
	}

	private static int CountVideoFrames(string video)
	{
		// Counts the decoded frames of the first video stream. csv=p=0 prints the bare number, and
		// int.Parse accepts it with its trailing newline.
		var info = new ProcessStartInfo("ffprobe", "-v error -count_frames -select_streams v:0 -show_entries stream=nb_read_frames -of csv=p=0 \"" + video + "\"") { RedirectStandardOutput = true };
		using (var process = Process.Start(info))
		{
			return int.Parse(process.StandardOutput.ReadToEnd());
		}
	}

	private static string[] Frames(string extension)
	{
		// Only ten-character names are kept: six digits plus a four-character extension, such as
		// "000029.jpg". That drops "000000.png.txt" and the track-named mp4. Zero-padded names
		// sort in frame order.
		return Directory.GetFiles(_folder, "*" + extension).Select(Path.GetFileName).Where(name => name.Length == 10).OrderBy(name => name).ToArray();
	}

	[Fact]
	public void VideoExportWritesPngFramesAndAnMp4OfTheTrackDeletingOldFramesAndRefusingASecondExport()
	{
		// Two beats at 60 BPM is 2 s, so the 60 frames expected below mean 30 frames per second.
		StartWithTrack(2);
		// Old frames 0–99 are written first. Only 60 frames remain afterwards, so 60–99 must have
		// been deleted, yet the .png.txt file must survive.
		for (int i = 0; i < 100; i++)
		{
			File.WriteAllText(Path.Combine(_folder, FrameFileUtility.FrameIndexToFilename(i, ".png")), "old");
		}
		File.WriteAllText(Path.Combine(_folder, "000000.png.txt"), "kept");
		AudioPlayer.Instance.Volume = 0.5f;
		ExportVideo(32, 18, false);
		ProgressProvider.Instance.ProgressBeats = 0.5f;
		// Issued while the first export still runs. It must be refused and leave progress and
		// volume exactly as they were set.
		ExportVideo(32, 18, true);
		Assert.Equal(0.5f, ProgressProvider.Instance.ProgressBeats);
		Assert.Equal(0.5f, AudioPlayer.Instance.Volume);
		Assert.Contains("previous process is in progress", _log.ToString());

		var video = WaitForVideo();
		Assert.Contains(TrackPlayer.Instance.Track.Metadata.Name.Value + ".mp4", video);
		var frames = Frames(".png");
		Assert.Equal(60, frames.Length);
		Assert.Equal(60, CountVideoFrames(video));
		Assert.True(File.Exists(Path.Combine(_folder, "000000.png.txt")));
		using (var frame = new Bitmap(Path.Combine(_folder, frames[59])))
		{
			Assert.Equal(new Size(32, 18), frame.Size);
		}
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void VideoExportWithJpgFramesAndAntialiasingAveragesEach2x2Block()
	{
		StartWithTrack(1);
		UiScene.Find<OffscreenVideoRenderer>().ImageExtension = ".jpg";
		// The default folder does not exist here: the current one is used instead.
		UiScene.Find<OffscreenVideoRenderer>().TargetDirectory = @"E:\Render\framerender";
		// Frames go to the current directory when the target folder is missing. The directory is
		// switched to _folder for the click and restored even if the export throws.
		var current = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(_folder);
		try
		{
			ExportVideo(32, 18, true);
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
		}

		var video = WaitForVideo();
		// One beat gives 30 frames, so the last frame is 000029.jpg.
		Assert.Equal(30, Frames(".jpg").Length);
		Assert.Equal(30, CountVideoFrames(video));
		using (var frame = new Bitmap(Path.Combine(_folder, "000029.jpg")))
		{
			Assert.Equal(new Size(32, 18), frame.Size);
		}
		Assert.Equal("", TestScene.Errors.ToString());

		// A 4×2 source (rows from the bottom) averages down to two pixels.
		var pixels = new[] { new Color32(0, 0, 0, 255), new Color32(4, 8, 12, 255), new Color32(100, 0, 0, 255), new Color32(0, 100, 0, 255),
			new Color32(8, 4, 0, 255), new Color32(0, 0, 0, 255), new Color32(0, 0, 100, 255), new Color32(100, 100, 100, 255) };
		// Pixel 0 averages (0,0,0), (4,8,12), (8,4,0) and (0,0,0) to (12/4, 12/4, 12/4) = (3,3,3).
		// In pixel 1, each channel sums to 200 over the four pixels, and 200/4 = 50.
		using (var image = FrameSerializer.ColorDataToImageWithAntiAlias(2, 1, pixels))
		{
			Assert.Equal(Color.FromArgb(3, 3, 3), image.GetPixel(0, 0));
			Assert.Equal(Color.FromArgb(50, 50, 50), image.GetPixel(1, 0));
		}
	}

	[Fact]
	public void ImageExportWritesA4096x2304PngNamedAfterTheTrackAndFrame()
	{
		StartWithTrack(4);
		// One beat at 60 BPM and 30 frames per second gives frame 30, the number expected in the
		// file name.
		ProgressProvider.Instance.ProgressBeats = 1;
		UiScene.Find<RenderingSettingsBinder>().RenderImageButton.PerformClick();

		var image = Directory.GetFiles(_folder).Single();
		Assert.EndsWith(" " + TrackPlayer.Instance.Track.Metadata.Name.Value + " frame 30.png", image);
		using (var png = new Bitmap(image))
		{
			Assert.Equal(new Size(4096, 2304), png.Size);
		}
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void AFailedFrameOrEncodeLetsTheNextExportRun()
	{
		StartWithTrack(1);
		// Kept so the real PATH can be restored before the retry.
		var path = Environment.GetEnvironmentVariable("PATH");
		// Neither cmd.exe nor a desktop shell to open it with: starting the encoder throws.
		Environment.SetEnvironmentVariable("PATH", _folder);
		// A folder with the name of frame 25 keeps that frame from being saved; the others are.
		var blocked = Path.Combine(_folder, FrameFileUtility.FrameIndexToFilename(25, ".png"));
		Directory.CreateDirectory(blocked);
		ExportVideo(32, 18, false);
		// The logged Win32Exception marks the end of the failed run. The 30 frames minus the
		// blocked one leave 29.
		Until(() => TestScene.Errors.ToString().Contains("Win32Exception"));
		Assert.Equal(29, Frames(".png").Length);
		Directory.Delete(blocked);
		Environment.SetEnvironmentVariable("PATH", path);
		// Retried until accepted. A refused export leaves ProgressBeats at 0.5, as the first test
		// checks, so a changed value shows the new run has started.
		Until(delegate
		{
			ProgressProvider.Instance.ProgressBeats = 0.5f;
			ExportVideo(32, 18, false);
			return ProgressProvider.Instance.ProgressBeats != 0.5f;
		});

		// With the folder gone and PATH restored, all 30 frames are saved and encoded.
		Assert.Equal(30, CountVideoFrames(WaitForVideo()));
	}
}
