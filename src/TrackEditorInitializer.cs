/// <summary>
/// Starts the track editor: a new dependency container, the singletons that others use before they
/// would be created, and the collaborators that nothing else hands on. Runs first in the scene.
/// </summary>
public class TrackEditorInitializer : ApplicationInitializer<TrackEditorInitializer>
{
	public override void Awake()
	{
		Dependencies.Initialize();
		base.Awake();
	}

	protected override void Initialize()
	{
		// The cameras register with CameraController in their Awake, and EditorStateManager must
		// hear the first track's Loaded.
		Dependencies.CreateSingleton<CameraController>();
		Dependencies.CreateSingleton<EditorStateManager>();
		// LoginController must listen before GameSparks becomes available.
		Dependencies.CreateSingleton<LoginController>();
		RemoteTracksRepository.Instance.TrackSerializer = new TrackSerializer();
		RemoteSoundtrackRepository.Instance.AssetSerializer = SoundtrackSerializer.Instance;
		UserSettings.LoadUserInfo();
	}

	protected override void Begin()
	{
		if (AudioPlayer.Exists)
		{
			AudioPlayer.Instance.Volume = UserSettings.GetVolume();
		}
		LoginController.Instance.UserAuthenticated += RemoteSoundtrackRepository.Instance.LoadAssets;
	}

	public void OnApplicationQuit()
	{
		UserSettings.Save();
	}
}
