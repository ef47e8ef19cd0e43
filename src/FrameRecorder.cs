/*
 * Toggles screen capture with a key and, while capturing, writes one screenshot per Update into a
 * numbered folder under the current directory. Whether it is recording lives only in
 * Time.captureFramerate, which is nonzero exactly while recording, so game time advances a fixed
 * 1/30 s per captured frame.
 */
using System;
using System.IO;
using UnityEngine;

public class FrameRecorder : SingletonBehaviour<FrameRecorder>
{
	private const int CaptureFrameRate = 30;
	public KeyCode RecordingTrigger = KeyCode.F1;
	public Texture2D MousePointer;
	private int _folderNameCounter = 1;
	private int _frameCount;

	public void Update()
	{
		if (Input.GetKeyDown(RecordingTrigger))
		{
			ToggleRecordingState();
		}
		if (IsCapturing)
		{
			SaveFrame();
		}
	}

	public void ToggleRecordingState()
	{
		if (IsCapturing)
		{
			StopCapturing();
		}
		else
		{
			StartCapturing();
			Cursor.SetCursor(MousePointer, new Vector2(0, 0), CursorMode.ForceSoftware);
		}
	}

	private void SaveFrame()
	{
		// The counter restarts at each start and is padded to four digits, e.g. frame 12 becomes
		// 0012.png.
		var filename = string.Format("{0:0000}", _frameCount++) + ".png";
		var directory = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + DateTime.Now.ToString("yy-MM-dd") + " " + _folderNameCounter;
		var path = Path.Combine(directory, filename);
		if (!Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}
		Application.CaptureScreenshot(path);
		Debug.Log("Saved screenshot to " + path);
	}

	public static bool IsCapturing
	{
		get { return Time.captureFramerate != 0; }
	}

	private void StartCapturing()
	{
		_frameCount = 0;
		Time.captureFramerate = CaptureFrameRate;
		DebugUtility.LogMessage("Frame capturing started at " + Time.captureFramerate + " Hz, folder is " + Directory.GetCurrentDirectory());
	}

	private void StopCapturing()
	{
		// Incrementing here sends the next recording to a new folder, e.g. the date followed by 2
		// after the first stop.
		_folderNameCounter++;
		ResetCaptureFramerate();
		DebugUtility.LogMessage("Frame capturing stopped");
	}

	private static void ResetCaptureFramerate()
	{
		Time.captureFramerate = 0;
	}
}
