/*
 * Rewrites track JSON text from an older format: "$type" markers become "@type", and the ",
 * Assembly-CSharp" suffix is removed from quoted type names.
 */
using System.IO;

public static class TrackFormatUpdater
{
    public static string UpdateTrackFormat(string json)
    {
        var result = json.Replace("$type", "@type");
        return result.Replace(", Assembly-CSharp\"", "\"");
    }

    public static string UpdateTrackFormat(Stream stream)
    {
        // Rewinds first so that a stream which has already been read is still read from the start.
        // Disposing the StreamReader also disposes the stream.
        stream.Seek(0, SeekOrigin.Begin);
        using (var reader = new StreamReader(stream))
        {
            var json = reader.ReadToEnd();

            return UpdateTrackFormat(json);
        }
    }
}
