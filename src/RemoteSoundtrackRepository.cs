/// <summary>
/// The soundtracks listed by the server, looked up by short code.
/// </summary>
public class RemoteSoundtrackRepository : RemoteAssetRepository<RemoteSoundtrackRepository, SoundtrackModel, SoundtrackSerializer>
{
}
