/*
 * Exports the whole track to video. It mutes audio and starts a FrameSerializer run, then renders
 * every track frame, at double size when antialiasing is on, and queues each frame's pixels for
 * the workers. Finally it starts encoding and restores the volume. If the serializer refuses the
 * run, the volume is restored and nothing is rendered.
 */
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class OffscreenVideoRenderer : FrameRenderer
{
	private FrameQueue _frameQueue;
	private RenderingSettings _renderingSettings;
	// One serializer for every export, so that an export while another one saves or encodes is refused.
	private readonly FrameSerializer _frameSerializer = new FrameSerializer();

	protected override int GetPixelWidth()
	{
		return GetAntiAliasSizeFactor() * _renderingSettings.Width;
	}

	protected override int GetPixelHeight()
	{
		return GetAntiAliasSizeFactor() * _renderingSettings.Height;
	}

	private int GetAntiAliasSizeFactor()
	{
		return _renderingSettings.Antialiasing ? 2 : 1;
	}

	public void BeginRendering(RenderingSettings settings)
	{
		_renderingSettings = settings;
		// Half the logical processors minus one, but at least one, e.g. 8 processors give 3
		// workers and 2 give 1.
		var serializationThreadCount = Mathf.Max(1, System.Environment.ProcessorCount / 2 - 1);
		var initialVolume = AudioPlayer.Instance.Volume;
		AudioPlayer.Instance.Volume = 0;

		var soundtrackShortCode = Track.Metadata.SoundtrackShortCode.Value;
		DebugUtility.LogDebug("soundtrackShortCode " + soundtrackShortCode);
		// The serializer gets the unscaled size; with antialiasing it expects 2x2 source pixels
		// per output pixel, matching GetPixelWidth and GetPixelHeight.
		_frameQueue = _frameSerializer.BeginSaveFrames(settings.Width, settings.Height, settings.Antialiasing, GetDirectory(), serializationThreadCount, ImageExtension, Track.Metadata.Name.Value, soundtrackShortCode);
		if (_frameQueue == null)
		{
			AudioPlayer.Instance.Volume = initialVolume;
			return;
		}

		PrepareRendering();

		var stopwatch = Stopwatch.StartNew();
		var frameCount = RenderFrames(Track.Metadata.LengthBeats.Value);
		stopwatch.Stop();
		DebugUtility.LogDebug("Rendered " + frameCount + " frames in " + stopwatch.ElapsedMilliseconds / 1000f + " seconds.");
		DebugUtility.LogDebug(_frameQueue.FrameCount + " frames queued for encoding.");
		_frameSerializer.EndSaveFramesAndEncodeVideo();

		EndRendering();

		_renderingSettings = null;
		AudioPlayer.Instance.Volume = initialVolume;
	}

	protected override void SaveFrame()
	{
		// ReadPixels copies from the render target bound in PrepareRendering; EnqueueFrame may
		// stall here while the queue is full.
		_saveTexture.ReadPixels(_targetRect, 0, 0);
		var pixels = _saveTexture.GetPixels32();
		_frameQueue.EnqueueFrame(pixels);
	}
}
