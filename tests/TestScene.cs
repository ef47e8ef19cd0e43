using System;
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

	/// <summary>
	/// What the program logged as errors and exceptions since the last start.
	/// </summary>
	public static StringWriter Errors;

	public static void Start(params Type[] testers)
	{
		Folder = Path.Combine(Path.GetTempPath(), "track-editor-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(Folder);
		Restart(testers);
	}

	/// <summary>
	/// A second start of the program on the same folder, the testers given added to the scene.
	/// </summary>
	public static void Restart(params Type[] testers)
	{
		EngineHost.Reset();
		PlayerPrefs.Folder = Folder;
		GameSparksServer.DataFolder = Folder;
		GameSparksServer.Reset();
		NetworkUtility.LocalAddressOverride = System.Net.IPAddress.Loopback;
		Errors = new StringWriter();
		Console.SetError(Errors);
		var scene = StartScene.Build();
		UiScene.Build(scene);
		foreach (var tester in testers)
		{
			var gameObject = new GameObject(tester.Name);
			gameObject.transform.parent = scene.transform;
			gameObject.AddComponent(tester);
		}
		scene.SetActive(true);
		Frames(1);
	}

	/// <summary>
	/// Fills in the sign-up form and sends it, as a new user would; the tracks view opens.
	/// </summary>
	public static void SignUp(string email, string displayName)
	{
		var signUp = UiScene.Find<SignUpBinder>();
		signUp.Email = email;
		signUp.Password = signUp.RepeatPassword = "secret1";
		signUp.DisplayName = displayName;
		signUp.AgreeTermsOfUse = true;
		signUp.ValidateAndBeginLogin();
		Frames(3);
	}

	/// <summary>
	/// Signs a new user up and opens a new track from the create dialog; the editor shows it.
	/// </summary>
	public static TrackModel SignUpWithNewTrack(string email, string displayName)
	{
		SignUp(email, displayName);
		UiScene.Find<CreateNewTrackBinder>().CreateButtonClicked();
		Frames(1);
		return TrackPlayer.Instance.Track;
	}

	/// <summary>
	/// Logs a signed-up user in through the login form, as a returning user would.
	/// </summary>
	public static void LogIn(string email)
	{
		var login = UiScene.Find<LoginBinder>();
		login.EmailTextbox.Text = email;
		login.PasswordTextbox.Text = "secret1";
		login.ValidateAndBeginLogin();
		Frames(5);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Frame(1f / 30f);
		}
	}
}
