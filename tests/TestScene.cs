using System.IO;
using GameSparks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program in a fresh scene, with PlayerPrefs and the backend stand-in in a new folder.
/// </summary>
public static class TestScene
{
	public static string Folder;

	public static void Start()
	{
		Folder = Path.Combine(Path.GetTempPath(), "track-editor-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(Folder);
		Restart();
	}

	/// <summary>
	/// A second start of the program on the same folder.
	/// </summary>
	public static void Restart()
	{
		EngineHost.Reset();
		PlayerPrefs.Folder = Folder;
		GameSparksServer.DataFolder = Folder;
		GameSparksServer.Reset();
		NetworkUtility.LocalAddressOverride = System.Net.IPAddress.Loopback;
		StartScene.Build().SetActive(true);
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Frame(1f / 30f);
		}
	}
}
