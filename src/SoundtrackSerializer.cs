/*
 * Turns pages of the server's soundtrack list into SoundtrackModel objects and requests a
 * soundtrack's download address. DeserializeAssetsPage maps each JSON entry through
 * LoadSoundtrack, and GetEventName names the server event whose response supplies those pages.
 * LoadSoundtrackUrl sends a separate GetSoundtrackUrl event and passes either the returned Url or
 * an error message to its handlers.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Reads the server's soundtrack list and asks it for the download address of a soundtrack.
/// </summary>
public class SoundtrackSerializer : AssetSerializer<SoundtrackModel, SoundtrackSerializer, SoundtrackSerializer>
{
    protected override string GetEventName()
    {
        return "ListSoundtracks";
    }

    protected override SoundtrackModel[] DeserializeAssetsPage(JsonArray data)
    {
        var soundtracks = new SoundtrackModel[data.Count];
        // Filling the array by a running index keeps the entries' JSON order.
        int i = 0;
        // Each element is cast to a dictionary, so an element of any other kind throws.
        foreach (IDictionary<string, object> entry in data)
        {
            soundtracks[i++] = LoadSoundtrack(entry);
        }
        return soundtracks;
    }

    /// <summary>
    /// A soundtrack without sections gets no annotation.
    /// </summary>
    private static SoundtrackModel LoadSoundtrack(IDictionary<string, object> entry)
    {
        var lengthBeats = Convert.ToSingle(entry["LengthBeats"]);
        // A missing key and a value that is not an array both leave sections null.
        var sections = entry.ContainsKey("Sections") ? entry["Sections"] as JsonArray : null;
        SoundtrackAnnotation annotation = null;
        if (sections != null && sections.Count > 0)
        {
            // The annotation uses the same length in beats that is passed to the model.
            annotation = new SoundtrackAnnotation(lengthBeats);
            foreach (IDictionary<string, object> section in sections)
            {
                // Sections are added in array order, so each one's index in the annotation is its
                // position; Convert.ToSingle accepts whatever numeric type the JSON parser
                // produced.
                annotation.AddInterval((string)section["Name"], Convert.ToSingle(section["BeginBeats"]), Convert.ToSingle(section["EndBeats"]));
            }
        }
        return new SoundtrackModel((string)entry["ShortCode"], (string)entry["Name"], Convert.ToSingle(entry["Bpm"]), lengthBeats, annotation);
    }

    public void LoadSoundtrackUrl(string shortCode, Notification<string> successHandler, Notification<string> failedHandler)
    {
        var sender = GameSparks.GameSparksApi.logEventRequest("GetSoundtrackUrl");
        sender.addParameter("ShortCode", shortCode);
        AssetSerializerUtility.InvokeSender(sender,
            response => successHandler(response.GetResponseDataString("Url")),
            () => failedHandler("Failed to get the address of soundtrack " + shortCode));
    }
}
