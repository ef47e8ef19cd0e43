/*
 * Supplies the user's own tracks from the remote tracks repository to the shared track-list
 * binder.
 */
using UnityEngine;

public class MyTracksListBinder : TrackIdsListBinder
{
    public MyTracksListBinder() { }

    protected override ObservableList<TrackMetadata> TrackIdList
    {
        get { return RemoteTracksRepository.Instance.MyTracks; }
    }
}
