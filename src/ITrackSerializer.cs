/// <summary>
/// Saves, loads and deletes tracks, and loads track metadata lists from three sources. Results
/// arrive through the success or failure handler rather than as return values.
/// </summary>
public interface ITrackSerializer {
	void SaveTrack(TrackModel track, bool updateVersion, Notification successHandler, Notification failedHandler);
	void LoadTrack(TrackMetadata metadata, Notification<TrackModel> successHandler, Notification failedHandler);
	void DeleteTrack(TrackMetadata metadata);
	void LoadMyTracksMetadata(Notification<TrackMetadata[]> successHandler, Notification failedHandler);
	void LoadInboxTracksMetadata(Notification<TrackMetadata[]> successHandler, Notification failedHandler);
	void LoadPublicTracksMetadata(Notification<TrackMetadata[]> successHandler, Notification failedHandler);
}
