/*
 * Supplies the public tracks from the remote tracks repository to the shared track-list binder.
 */
using UnityEngine;

public class PublicTracksListBinder : TrackIdsListBinder
{
    public PublicTracksListBinder() { }
    
    protected override ObservableList<TrackMetadata> TrackIdList
    {
        get { return RemoteTracksRepository.Instance.PublicTracks; }
    }
}
