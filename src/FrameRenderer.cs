/*
 * Base for offline renderers that step playback frame by frame and capture each rendered frame.
 * PrepareRendering must run first: it sizes the camera output to the subclass's pixel size,
 * allocates the readback texture and binds the output render target. RenderFrames then moves
 * playback through a beat range and calls the subclass's SaveFrame after every render.
 * EndRendering unbinds the target, destroys the readback texture and returns to preview-size
 * rendering.
 */
using System.IO;
using UnityEngine;

public abstract class FrameRenderer : MonoBehaviour
{
	public OutputCamera OutputCamera;
	public PreviewPlayerBinder PreviewPlayer;
	public string TargetDirectory = @"E:\Render\framerender";
	public string ImageExtension = ".png";
	protected Texture2D _saveTexture;
	protected Rect _targetRect;

	protected abstract int GetPixelWidth();
	protected abstract int GetPixelHeight();
	protected abstract void SaveFrame();

	protected static TrackModel Track { get { return TrackPlayer.Instance.Track; } }

	protected void CreateTextures()
	{
		var w = GetPixelWidth();
		var h = GetPixelHeight();
		CameraController.Instance.EndRenderOutputToTexture();
		CameraController.Instance.BeginRenderOutputToTexture(new Resolution(w, h));
		_saveTexture = new Texture2D(w, h);
		DebugUtility.Assert(_saveTexture != null);
	}

	protected void PrepareRendering()
	{
		CreateTextures();
		_targetRect = new Rect(0, 0, GetPixelWidth(), GetPixelHeight());

		DebugUtility.Assert(OutputCamera.RenderTexture != null);
		Graphics.SetRenderTarget(OutputCamera.RenderTexture);
		DebugUtility.Assert(OutputCamera.camera.enabled);
		DebugUtility.Assert(OutputCamera.camera.targetTexture == OutputCamera.RenderTexture);
	}

	protected void EndRendering()
	{
		RenderTexture.active = null;
		Graphics.SetRenderTarget(null);
		Destroy(_saveTexture);
		_saveTexture = null;
		PreviewPlayer.RenderAtPreviewSize();
	}

	/// <summary>
	/// An empty target falls back to the current directory. A missing target is also cleared, so
	/// its warning appears only on the first call.
	/// </summary>
	protected string GetDirectory()
	{
		if (!string.IsNullOrEmpty(TargetDirectory) && !Directory.Exists(TargetDirectory))
		{
			DebugUtility.LogWarning("Directory " + TargetDirectory + " does not exist - using " + Directory.GetCurrentDirectory() + " instead.");
			// A null directory falls back to the current directory below.
			TargetDirectory = null; // use current path instead
		}
		if (!string.IsNullOrEmpty(TargetDirectory))
		{
			return TargetDirectory;
		}
		return Directory.GetCurrentDirectory();
	}

	protected int RenderFrames(float lengthBeats)
	{
		return RenderFrames(0, lengthBeats);
	}

	protected int RenderFrames(float beginPositionBeats, float endPositionBeats)
	{
		var beginTimeSeconds = Track.BeatsToSeconds(beginPositionBeats);
		var endTimeSeconds = Track.BeatsToSeconds(endPositionBeats);
		// Frames are stepped with IncrementSeconds, which wraps at the end of the playback
		// interval, so the interval is reset before stepping.
		TrackPlayer.Instance.SetPlaybackIntervalToTrackLength();
		ProgressProvider.Instance.ProgressBeats = beginPositionBeats;
		var framesCount = 0;
		// One frame every 1/30 s from begin up to end, for example 30 frames for one second; the
		// half interval keeps float drift from adding or dropping the last frame.
		for (float currentTimeSeconds = beginTimeSeconds; currentTimeSeconds < endTimeSeconds - ProgressProvider.SamplingInterval / 2; currentTimeSeconds += ProgressProvider.SamplingInterval)
		{
			OutputCamera.Render();
			SaveFrame();
			ProgressProvider.Instance.IncrementSeconds(ProgressProvider.SamplingInterval);
			framesCount++;
		}
		return framesCount;
	}
}
