using UnityEngine;

/// <summary>
/// A test helper that logs in with fixed credentials once a connection is made, then saves a track.
/// </summary>
public class TrackStorageTester : MonoBehaviour
{
    public void Awake()
    {
        LoginController.Instance.IsConnectedChanged += Connected;
    }
    private void Connected(bool value)
    {
        // Login is attempted only when the connection comes up, not when it drops.
        if (value)
        {
            LoginController.Instance.UserInfo.Email = "test.user@mail.example";
            LoginController.Instance.UserInfo.Password = "PASSWORD_PLACEHOLDER";
            // SaveTrack runs after login succeeds.
            LoginController.Instance.LogIn(SaveTrack, null);
        }
    }
    private void SaveTrack()
    {
        TrackModel track = TrackModel.CreateWithBrush();
        track.Metadata = new TrackMetadata(LoginController.Instance.UserInfo.UserId, "Storage Test");
        RemoteTracksRepository.Instance.OverwriteTrackVersion(track, null, null);
    }
}
