/*
 * Implements ITrackSerializer with GameSparks log-event requests. SaveTrack, LoadTrack and
 * DeleteTrack each send one named event carrying the track's version id. The three list methods
 * share LoadAssetsPage and turn each page into metadata with DeserializeAssetsPage. Results come
 * back asynchronously through the handlers passed in. A new-version save is bracketed by
 * BeginUpdateVersion and EndUpdateVersion on the metadata, while an overwrite calls
 * OverwriteVersion.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public class TrackSerializer : ITrackSerializer
{
    public void SaveTrack(
        TrackModel track,
        bool updateVersion,
        Notification successHandler,
        Notification failedHandler)
    {
        if (updateVersion)
        {
            // The version update begins before the metadata is converted, so the metadata JSON is
            // built after BeginUpdateVersion has run.
            track.Metadata.BeginUpdateVersion();
        }
        
        var trackDataJsonMap = track.ToJsonMap();
        var metadataJsonMap = track.Metadata.ToJsonMap();

        // If either conversion returns null, no request is sent and failedHandler is called at
        // once.
        if (trackDataJsonMap == null || metadataJsonMap == null)
        {
            DebugUtility.LogError("Failed to convert track into json.");
            DelegateUtility.SafeInvoke(failedHandler);
            return;
        }

        var request = GameSparks.GameSparksApi.logEventRequest("SaveTrack");
        request.addParameter("Metadata", metadataJsonMap);
        request.addParameter("Data", trackDataJsonMap);

        // The id may be empty for an unsaved track, but not null.
        DebugUtility.Assert(track.Metadata.GetTrackVersionId() != null);

        // A new version sends an empty id. An overwrite sends the current id, which is also empty
        // for a track never saved.
        var trackId = updateVersion ? string.Empty : track.Metadata.GetTrackVersionId();
        request.addParameter("Id", trackId);

        request.sendAsync(delegate (IDictionary<string, object> response)
        {
            if (JsonMapUtility.IsErrorSet(response))
            {
                DelegateUtility.SafeInvoke(failedHandler);
                return;
            }

            var responseId = JsonMapUtility.GetResponseDataString(response, "Id");
            var responseDateModified = JsonMapUtility.ParseDateModifiedFromScriptData(response);

            // With a non-empty sent id, updateVersion is false, so the response must echo that id.
            // For example, overwriting "abc" expects "abc" back, while an empty sent id accepts
            // any returned id.
            DebugUtility.Assert(
                (trackId == string.Empty) ||
                updateVersion == (responseId != trackId));

            if (updateVersion)
            {
                // The id and modification date returned by the server finish the update that
                // BeginUpdateVersion started.
                track.Metadata.EndUpdateVersion(responseId, responseDateModified);
            }
            else
            {
                track.Metadata.OverwriteVersion(responseId, responseDateModified);
            }

            DelegateUtility.SafeInvoke(successHandler);
        });
    }

    public void LoadTrack(
        TrackMetadata metadata,
        Notification<TrackModel> successHandler,
        Notification failedHandler)
    {
        // Only saved tracks, which have a non-empty version id, can be loaded.
        DebugUtility.Assert(!String.IsNullOrEmpty(
            metadata.GetTrackVersionId()));

        var request = GameSparks.GameSparksApi.logEventRequest("LoadTrack");
        request.addParameter("TrackId", metadata.GetTrackVersionId());

        request.sendAsync(delegate(IDictionary<string, object> response)
        {
            if (JsonMapUtility.IsErrorSet(response))
            {
                // Unlike SaveTrack, this method calls its handlers directly, so both must be
                // non-null.
                failedHandler.Invoke();
                return;
            }

            TrackModel track = null;
            
            try
            {
                // The "as" cast gives null when TrackData is missing or is not a JSON object.
                var jsonTrack = JsonMapUtility.GetResponseScriptData(response, "TrackData") as IDictionary<string, object>;
                if (jsonTrack == null)
                {
                    DebugUtility.LogError("Failed to parse track data");
                    failedHandler.Invoke();
                    return;
                }

                track = TrackModel.LoadFromJsonMap(jsonTrack);
            }
            catch (Exception exception)
            {
                // A deserialization exception is only logged; track stays null and the check below
                // reports the failure.
                DebugUtility.LogException("An error occurred while deserializing track.", exception);
            }

            if (track == null)
            {
                DebugUtility.LogDebug("Failed to load track from json map");
                failedHandler.Invoke();
                return;
            }
            
            // The loaded track takes the caller's metadata object, so the instance already held in
            // the repository lists stays in use.
            track.Metadata = metadata;
            successHandler.Invoke(track);
        });
    }

    /// <summary>
    /// A track without an id (never saved) is skipped. The response is ignored.
    /// </summary>
    public void DeleteTrack(TrackMetadata metadata)
    {
        if (string.IsNullOrEmpty(metadata.GetTrackVersionId()))
        {
            return;
        }

        var request = GameSparks.GameSparksApi.logEventRequest("DeleteTrack");

        request.addParameter("TrackId", metadata.GetTrackVersionId());
        request.sendAsync(null);
    }

    public void LoadMyTracksMetadata(Notification<TrackMetadata[]> successHandler, Notification failedHandler)
    {
        LoadAssetsPage("ListMyTracks", successHandler, failedHandler);
    }

    private void LoadAssetsPage(
        string eventName,
        Notification<TrackMetadata[]> successHandler,
        Notification failedHandler)
    {
        // Each list event is read from the "AssetsList" field of the response and turned into
        // metadata by DeserializeAssetsPage.
        AssetSerializerUtility.LoadAssetsPage(
            eventName,
            "AssetsList",
            successHandler,
            failedHandler,
            DeserializeAssetsPage);
    }

    public void LoadInboxTracksMetadata(Notification<TrackMetadata[]> successHandler, Notification failedHandler)
    {
        LoadAssetsPage("ListInboxTracks", successHandler, failedHandler);
    }
    
    public void LoadPublicTracksMetadata(Notification<TrackMetadata[]> successHandler, Notification failedHandler)
    {
        LoadAssetsPage("ListPublicTracks", successHandler, failedHandler);
    }

    protected TrackMetadata[] DeserializeAssetsPage(JsonArray data)
    {
        return TrackMetadata.LoadMetadataArray(data);
    }
}
