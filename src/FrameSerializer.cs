/*
 * Writes queued frames to numbered image files on background threads, then encodes them into an
 * MP4 with ffmpeg. BeginSaveFrames stores the settings, deletes earlier numbered frames, starts
 * the workers and returns the queue the caller fills. EndSaveFramesAndEncodeVideo, called after
 * the last frame is queued, encodes on a thread-pool thread once every worker has drained the
 * queue. The two flags refuse a new run while saving or encoding is still going on.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using UnityEngine;
using Color = System.Drawing.Color;

public class FrameSerializer
{
	private readonly FrameQueue _frameQueue = new FrameQueue();

	private bool _isSavingFrames;
	private bool _isEncodingVideo;
	private int _width;
	private int _height;
	private string _directory;
	private string _extension;
	private string _videoName;
	/// <summary>
	/// Number of running workers; changed only through Interlocked and polled by the encoder's wait
	/// loop.
	/// </summary>
	private volatile int _activeThreadsCount;
	private readonly Stopwatch _stopwatch = new Stopwatch();
	private readonly ImageCodecInfo _jpgEncoder;
	private readonly EncoderParameters _encoderParameters;
	private string _soundtrackName;
	private bool _enableAntialiasing;

	public FrameSerializer()
	{
		// JPEG output uses quality 100; if no JPEG encoder is installed this stays null.
		_jpgEncoder = GetEncoder(ImageFormat.Jpeg);
		var imageQualityEncoder = System.Drawing.Imaging.Encoder.Quality;
		_encoderParameters = new EncoderParameters(1);
		var imageQualityParameter = new EncoderParameter(imageQualityEncoder, 100L);
		_encoderParameters.Param[0] = imageQualityParameter;
	}

	private static ImageCodecInfo GetEncoder(ImageFormat format)
	{
		var codecs = ImageCodecInfo.GetImageEncoders();
		return codecs.FirstOrDefault(codec => codec.FormatID == format.Guid);
	}

	private void LogMessage(string message)
	{
		DebugUtility.LogDebug(message);
	}

	public FrameQueue BeginSaveFrames(int width, int height, bool enableAntialiasing, string directory, int threadCount, string extension, string videoName, string soundtrackName)
	{
		// A run is refused until the previous one has finished encoding; the caller gets null and
		// must not render.
		if (_isSavingFrames || _isEncodingVideo)
		{
			LogMessage("Cannot start new rendering process because previous process is in progress.");
			return null;
		}
		_enableAntialiasing = enableAntialiasing;
		_soundtrackName = soundtrackName;
		_videoName = videoName;
		_extension = extension;
		_directory = directory;
		_height = height;
		_width = width;
		// Deleting old six-digit frames first keeps ffmpeg's numbered input to this run, and
		// numbering restarts so the first file is 000000 plus the extension.
		ClearPreviousFrames();
		_frameQueue.ResetFrameIndex();

		// The flag must be set before threads start, because a worker exits as soon as the flag is
		// false and the queue is empty.
		_isSavingFrames = true;
		for (var i = 0; i < threadCount; i++)
		{
			CreateWorkerThread();
		}
		_stopwatch.Reset();
		_stopwatch.Start();
		return _frameQueue;
	}

	private void ClearPreviousFrames()
	{
		var existingFilenames = FrameFileUtility.GetImageFileLocations(_directory, _extension);
		foreach (var filename in existingFilenames)
		{
			File.Delete(filename);
		}
	}

	private void CreateWorkerThread()
	{
		var thread = new Thread(LoopSaveFrames) { Priority = System.Threading.ThreadPriority.Lowest };
		thread.Start();
	}

	public void EndSaveFramesAndEncodeVideo()
	{
		ThreadPool.QueueUserWorkItem(EncodeVideo);
	}

	/// <summary>
	/// Removes characters that cmd.exe treats as quotes, operators or variable markers, e.g. Rock
	/// &amp; Roll becomes Rock  Roll with two spaces.
	/// </summary>
	private static string SanitizeForCommandLine(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return value;
		}
		var forbidden = new[] { '"', '&', '|', '<', '>', '^', '%' };
		return new string(value.Where(c => !forbidden.Contains(c)).ToArray());
	}

	private void EncodeVideo(object dummy)
	{
		try
		{
			_isEncodingVideo = true;
			WaitForFrameSerialization();

			var datedVideoName = FileUtility.GetCurrentDate() + " " + SanitizeForCommandLine(_videoName);
			var videoName = string.Format("{0}.mp4", datedVideoName);
			var videoLocation = Path.Combine(_directory, videoName);

			const string preset = "-preset slow -crf 18";
			var format = "-y -pix_fmt yuv420p";
			var soundtrackLocation = SanitizeForCommandLine(_soundtrackName) + ".mp3";
			// The input pattern comes from the digit count and extension, e.g. %6d.png, read at 30
			// frames per second to match the render step. With a soundtrack, the MP3 of that name
			// in the frame directory becomes a second stream, and its audio is copied without
			// re-encoding.
			var arguments = string.IsNullOrEmpty(_soundtrackName)
				? string.Format(@"/c ffmpeg -f image2 -r 30 -i ""%{0}d{1}"" -map 0 -vcodec libx264 {2} {3} ""{4}""", FrameFileUtility.DigitsCount, _extension, preset, format, videoLocation)
				: string.Format(@"/c ffmpeg -f image2 -r 30 -i ""%{0}d{1}"" -i ""{2}"" -map 0 -map 1 -vcodec libx264 {3} -y -acodec copy -pix_fmt yuv420p ""{4}""", FrameFileUtility.DigitsCount, _extension, soundtrackLocation, preset, videoLocation);

			// cmd.exe /c resolves ffmpeg through the PATH, and relative names in the command
			// resolve against the frame directory.
			var startInfo = new ProcessStartInfo("cmd.exe")
				{
					UseShellExecute = true,
					WorkingDirectory = _directory,
					Arguments = arguments
				};
			
			var process = Process.Start(startInfo);
			process.WaitForExit();

			Process.Start(new ProcessStartInfo(_directory) { UseShellExecute = true });

			// The time reported runs from BeginSaveFrames through the end of encoding.
			_stopwatch.Stop();
			LogMessage("Rendered video to " + videoLocation + " in " + _stopwatch.ElapsedMilliseconds / 1000f + " seconds.");
			LogMessage("Command: " + arguments);
		}
		catch (Exception ex)
		{
			DebugUtility.LogException(ex);
		}
		finally
		{
			// Cleared in finally, so a failed encode does not block later runs.
			_isEncodingVideo = false;
		}
	}

	private void WaitForFrameSerialization()
	{
		_isSavingFrames = false;
		var queuedFramesInitialCount = _frameQueue.GetQueuedFrameCount();
		while (_activeThreadsCount > 0)
		{
			var queuedFramesCount = _frameQueue.GetQueuedFrameCount();
			var deltaFrames = queuedFramesCount - queuedFramesInitialCount;
			if (deltaFrames > 1000)
			{
				LogMessage(queuedFramesCount + " frames in queue...");
			}
			Thread.Sleep(100);
		}
	}

	public void LoopSaveFrames()
	{
		try
		{
			Interlocked.Increment(ref _activeThreadsCount);
			// A worker keeps looping while saving is on or frames remain, so frames queued just
			// before the flag clears are still written.
			while (_isSavingFrames || _frameQueue.IsNonempty())
			{
				var frameData = _frameQueue.DequeueFrame();
				if (frameData != null)
				{
					// A frame that cannot be saved is logged and skipped, so the worker keeps draining
					// the queue.
					try
					{
						SaveFrameToFile(frameData);
					}
					catch (Exception ex)
					{
						DebugUtility.LogException(ex);
					}
				}
				Thread.Sleep(0);
			}
		}
		catch (Exception ex)
		{
			DebugUtility.LogException(ex);
		}
		finally
		{
			Interlocked.Decrement(ref _activeThreadsCount);
		}
	}

	private void SaveFrameToFile(FrameData frameData)
	{
		using (var bitmap = ToBitmap(frameData))
		{
			var fileLocation = GetFileLocation(frameData.FrameIndex);
			// Extensions other than .jpg and .png, compared case-insensitively, produce no file.
			if (SaveAsJpg())
			{
				bitmap.Save(fileLocation, _jpgEncoder, _encoderParameters);
			}
			else if (SaveAsPng())
			{
				bitmap.Save(fileLocation);
			}
		}
	}

	private Bitmap ToBitmap(FrameData frameData)
	{
		if (_enableAntialiasing)
		{
			return ColorDataToImageWithAntiAlias(_width, _height, frameData.Pixels);
		}
		return ColorDataToImage(_width, _height, frameData.Pixels);
	}

	private bool SaveAsJpg()
	{
		return _extension.ToLower() == ".jpg";
	}

	private bool SaveAsPng()
	{
		return _extension.ToLower() == ".png";
	}

	private string GetFileLocation(int frameIndex)
	{
		var filename = FrameFileUtility.FrameIndexToFilename(frameIndex, _extension);
		return Path.Combine(_directory, filename);
	}

	//--- Image generation utilities

	public static Bitmap ColorDataToImage(int width, int height, Color32[] pixels)
	{
		// Unity's GetPixels32 returns the bottom row first, so source row y goes to bitmap row
		// height-1-y, e.g. with height 1080 source row 0 becomes row 1079.
		DebugUtility.Assert(pixels.Length == width * height);
		var bitmap = new Bitmap(width, height);
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				var p = pixels[x + y * width];
				var c = Color.FromArgb(p.a, p.r, p.g, p.b);
				bitmap.SetPixel(x, height - 1 - y, c); //accessing pixel x, y
			}
		}
		return bitmap;
	}

	public static Bitmap ColorDataToImageWithAntiAlias(int width, int height, Color32[] pixels)
	{
		// The source has twice the width and height, and each output pixel averages a 2x2 block.
		// For output width 1920, w4 is 7680, so output pixel (3, 5) reads 38406 and 38407 in
		// source row 10, and 42246 and 42247 in row 11.
		DebugUtility.Assert(pixels.Length == 4 * width * height);
		var w2 = 2 * width;
		var w4 = 4 * width;

		var bitmap = new Bitmap(width, height);
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				//top-left, top-right, bottom-left, bottom-right
				var iTopLeft = w4 * y + x * 2;
				var iTopRight = w4 * y + x * 2 + 1;
				var iBottomLeft = w4 * y + w2 + x * 2;
				var iBottomRight = w4 * y + w2 + x * 2 + 1;

				/* Coordinates
				*             |
				* (0, 0) (1, 0)
				* ------+------
				* (0, 1) (1, 1)
				*       |
				*/
				var p1 = pixels[iTopLeft];
				var p2 = pixels[iTopRight];
				var p3 = pixels[iBottomLeft];
				var p4 = pixels[iBottomRight];

				bitmap.SetPixel(x, height - 1 - y, Average(p1, p2, p3, p4));
			}
		}
		return bitmap;
	}

	private static Color Average(Color32 a, Color32 b, Color32 c, Color32 d)
	{
		// Integer division truncates, e.g. red values 10, 11, 11, 11 give 10. Alpha is dropped, so
		// every output pixel is opaque.
		var avgR = (a.r + b.r + c.r + d.r) / 4;
		var avgG = (a.g + b.g + c.g + d.g) / 4;
		var avgB = (a.b + b.b + c.b + d.b) / 4;
		return Color.FromArgb(avgR, avgG, avgB);
	}
}
