/*
 * Wraps Newtonsoft JSON serialization with one shared settings object, so that polymorphic fields
 * such as ProgressTransformDto read back as their concrete types. Save writes indented UTF-8 text
 * to a stream. Deserializing from a stream reads the whole stream as text first.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Text;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

public static class JsonUtility {
    /// <summary>
    /// Auto writes $type only when the runtime type differs from the declared one; Simple leaves
    /// version and key details out of assembly names.
    /// </summary>
    static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
        TypeNameHandling = TypeNameHandling.Auto,
        TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple
    };

    /// <summary>
    /// Writes the bytes but leaves flushing and closing the stream to the caller.
    /// </summary>
    public static void Save (object target, Stream stream) {
        var json = Serialize(target);
        var encodedText = Encoding.UTF8.GetBytes(json);
        stream.Write(encodedText, 0, encodedText.Length);
    }

    public static string LoadText (Stream source) {
        // Disposing the reader also closes the source stream.
        using (var reader = new StreamReader(source)) {
            return reader.ReadToEnd();
        }
    }

    public static DataType Deserialize<DataType> (Stream source) {
        return Deserialize<DataType>(LoadText(source));
    }

    public static DataType Deserialize<DataType> (string jsonData) {
        return JsonConvert.DeserializeObject<DataType>(jsonData, Settings);
    }

    public static string SerializeWithoutIndentation (object target) {
        return JsonConvert.SerializeObject(target, Formatting.None, Settings);
    }

    public static string Serialize (object target) {
        return JsonConvert.SerializeObject(target, Formatting.Indented, Settings);
    }

}
