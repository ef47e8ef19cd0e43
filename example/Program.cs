using System;
using GameSparks;
using UnityEngine;

/// <summary>
/// Does the engine's part for the start: builds the scene, then runs frames of 1/30 s until
/// Application.Quit or the frame count given. Arguments: [frames] [data folder].
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 90;
		if (args.Length > 1)
		{
			PlayerPrefs.Folder = args[1];
			GameSparksServer.DataFolder = args[1];
		}
		StartScene.Build().SetActive(true);
		for (int frame = 0; frame < frames && !EngineHost.QuitRequested; frame++)
		{
			EngineHost.Frame(1f / 30f);
		}
		if (!EngineHost.QuitRequested)
		{
			Application.Quit();
		}
		Console.WriteLine("Stopped after " + Time.frameCount + " frames.");
		return 0;
	}
}
