/*
 * Supplies the inbox tracks from the remote tracks repository to the shared track-list binder.
 */
using UnityEngine;

public class InboxTracksListBinder : TrackIdsListBinder
{
    public InboxTracksListBinder() { }
    
    protected override ObservableList<TrackMetadata> TrackIdList
    {
        get { return RemoteTracksRepository.Instance.InboxTracks; }
    }
}
