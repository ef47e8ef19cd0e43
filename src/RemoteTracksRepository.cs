/*
 * Keeps the client's view of remote tracks. TrackMetadata is the master set, and InboxTracks,
 * PublicTracks and MyTracks are category lists holding the same objects. Entries arrive from the
 * serializer's three list requests and from tracks TrackPlayer loads. Removing an entry from the
 * master set triggers TrackRemoved, which sends a delete request and clears it from the category
 * lists. TrackSerializer must be set before any load, save or removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;

public class RemoteTracksRepository : SingletonDependency<RemoteTracksRepository>
{
    /// <summary>
    /// Points to the metadata of the track TrackPlayer has loaded, or null once it unloads.
    /// </summary>
    public readonly Observable<TrackMetadata> SelectedTrackMetadata = new ObservableReference<TrackMetadata>();
    public readonly OrderableList<TrackMetadata> PublicTracks = new OrderableList<TrackMetadata>();
    public readonly OrderableList<TrackMetadata> InboxTracks = new OrderableList<TrackMetadata>();
    public readonly OrderableList<TrackMetadata> MyTracks = new OrderableList<TrackMetadata>();
    /// <summary>
    /// The master set. Any removal from it, from anywhere, leads through TrackRemoved to a delete
    /// request.
    /// </summary>
    public readonly OrderableList<TrackMetadata> TrackMetadata = new OrderableList<TrackMetadata>();
    public readonly Observable<string> CurrentTrackId = new ObservableReference<string>();
    public readonly OrderableList<TrackModelDto> Tracks = new OrderableList<TrackModelDto>();

    public RemoteTracksRepository()
    {
        TrackMetadata.ItemRemoved += TrackRemoved;

        // TrackPlayer.Instance must already exist when this singleton is constructed.
        TrackPlayer.Instance.Loaded += TrackLoaded;
        TrackPlayer.Instance.Unloading += TrackUnloading;
    }

    private void TrackLoaded(TrackModel track)
    {
        var metadata = track.Metadata;
        // Metadata from a loaded track that is not yet known, such as a new track, is treated as
        // the user's own.
        if (!TrackMetadata.Contains(metadata))
        {
            TrackMetadata.Add(metadata);

            DebugUtility.Assert(!MyTracks.Contains(metadata));
            MyTracks.Add(metadata);
        }
        
        // These subscriptions are paired with the unsubscriptions in TrackUnloading, so each
        // loaded track is hooked once.
        metadata.TrackVersionId.Changing += TrackIdChanging;
        metadata.TrackVersionId.Changed += TrackIdChanged;

        SelectedTrackMetadata.Value = track.Metadata;
    }
    
    private void TrackUnloading(TrackModel track)
    {
        var metadata = track.Metadata;

        metadata.TrackVersionId.Changing -= TrackIdChanging;
        metadata.TrackVersionId.Changed -= TrackIdChanged;

        var trackId = metadata.GetTrackVersionId();

        // An empty version id marks a track that was never saved, so its metadata is dropped from
        // the master set on unload. TrackRemoved then takes it off the lists; no delete request is sent.
        if (trackId == string.Empty && TrackMetadata.Contains(metadata))
        {
            DebugUtility.Assert(MyTracks.Contains(metadata));
            TrackMetadata.Remove(metadata);
        }

        SelectedTrackMetadata.Value = null;
    }

    private void TrackIdChanging(string id)
    {
    }
    
    private void TrackIdChanged(string id)
    {
    }

    public bool MetadataExists(string id)
    {
        // Compares version ids one by one across the master set.
        return TrackMetadata.Any((metadata) => metadata.GetTrackVersionId() == id);
    }

    public TrackMetadata GetMetadataById(string id)
    {
        // First throws when no entry has this id, so callers should check MetadataExists first.
        return TrackMetadata.First((metadata) => metadata.GetTrackVersionId() == id);
    }

    public ITrackSerializer TrackSerializer { get; set; }

    /// <summary>
    /// The three requests run independently and may complete in any order. No failure handler is
    /// passed to any of them.
    /// </summary>
    public void BeginLoadMetadata()
    {
        TrackSerializer.LoadInboxTracksMetadata(
            AddInboxTracks, null);

        TrackSerializer.LoadPublicTracksMetadata(
            AddPublicTracks, null);

        TrackSerializer.LoadMyTracksMetadata(
            AddMyTracks, null);
    }

    private void AddInboxTracks(TrackMetadata[] tracks)
    {
        // The master set skips entries it already holds, but the category list is appended without
        // a duplicate check.
        AddMetadataDistinct(tracks);
        InboxTracks.AddRange(tracks);
    }

    private void AddPublicTracks(TrackMetadata[] tracks)
    {
        AddMetadataDistinct(tracks);
        PublicTracks.AddRange(tracks);
    }

    private void AddMyTracks(TrackMetadata[] tracks)
    {
        AddMetadataDistinct(tracks);
        MyTracks.AddRange(tracks);
    }

    private void AddMetadataDistinct(TrackMetadata[] tracks)
    {
        foreach (var track in tracks)
        {
            // Contains decides what counts as a duplicate, so metadata listed under several
            // categories enters the master set once.
            if (!TrackMetadata.Contains(track))
            {
                TrackMetadata.Add(track);
            }
        }
    }

    private void TrackRemoved(TrackMetadata metadata)
    {
        // ItemRemoved fires after the removal, so the entry is already gone from the master set.
        DebugUtility.Assert(!TrackMetadata.Contains(metadata));

        // The TrackSerializer class skips tracks without a version id, so unsaved tracks send no
        // request.
        TrackSerializer.DeleteTrack(metadata);

        CheckRemoveMetadata(metadata, MyTracks);
        CheckRemoveMetadata(metadata, InboxTracks);
        CheckRemoveMetadata(metadata, PublicTracks);
    }

    private static void CheckRemoveMetadata(TrackMetadata metadata, OrderableList<TrackMetadata> list)
    {
        if (list.Contains(metadata))
        {
            list.Remove(metadata);
        }
    }

    public void OverwriteTrackVersion(TrackModel track, Notification successHandler, Notification failedHandler)
    {
        // Passing false keeps the current version id, so the server record with that id is
        // replaced.
        TrackSerializer.SaveTrack(track, false, successHandler, failedHandler);
    }

    public void ArchiveTrackVersion(TrackModel track, Notification successHandler, Notification failedHandler)
    {
        // The copy captures the metadata before SaveTrack starts the version update, so the
        // earlier version can stay listed beside the new one.
        var oldTrackMetadata = track.Metadata.Duplicate();

        TrackSerializer.SaveTrack(track, true, () =>
        {
            // The archived copy takes the modification date returned by the save.
            oldTrackMetadata.DateModified.Value = track.Metadata.DateModified.Value;

            // Adding to the master set sends no request; only removals are acted on.
            TrackMetadata.Add(oldTrackMetadata);
            MyTracks.Add(oldTrackMetadata);

            // The new version starts with an empty SharedTo list.
            track.Metadata.SharedTo.Clear();

            DelegateUtility.SafeInvoke(successHandler);
        }, failedHandler);
    }

    public void LoadTrack(
        TrackMetadata metadata,
        Notification<TrackModel> successHandler,
        Notification failedHandler)
    {
        TrackSerializer.LoadTrack(metadata, successHandler, failedHandler);
    }
}
