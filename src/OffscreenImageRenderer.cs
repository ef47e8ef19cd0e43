/*
 * Renders one 4096 by 2304 still of the playhead position and saves it as a dated PNG. The frames
 * leading up to the playhead are rendered and discarded, since SaveFrame does nothing here. Only
 * the final frame is read back, and the returned frame count goes into the file name.
 */
using System.IO;
using System.Linq;

using UnityEngine;

public class OffscreenImageRenderer : FrameRenderer
{
	protected override int GetPixelWidth()
	{
		return 4096;
	}

	protected override int GetPixelHeight()
	{
		return (int)(0.5625f * GetPixelWidth());
	}

	public void BeginRendering()
	{
		PrepareRendering();

		var endBeats = ProgressProvider.Instance.ProgressBeats;
		// The window is the last 10 beats up to the playhead, clamped so it never starts before
		// zero.
		var beginBeats = Mathf.Max(0, endBeats - 10);
		var count = RenderFrames(beginBeats, endBeats);
		_saveTexture.ReadPixels(_targetRect, 0, 0);
		SaveToFile(_saveTexture.EncodeToPNG(), count);

		EndRendering();
	}

	private void SaveToFile(byte[] data, int frameIndex)
	{
		var filename = FileUtility.GetCurrentDate() + " " + Track.Metadata.GetName() + " frame " + frameIndex + ".png";
		var filepath = Path.Combine(GetDirectory(), filename);
		using (Stream stream = File.Create(filepath))
		{
			stream.Write(data, 0, data.Length);
		}
		DebugUtility.LogDebug("Saved frame to " + filepath);
	}

	protected override void SaveFrame() { }
}
