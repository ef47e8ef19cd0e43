/*
 * Helpers over JSON maps, the string-keyed dictionaries that SimpleJson produces. They convert
 * objects and strings to maps and back, and read the error, _id and scriptData parts of response
 * maps. An object is first turned into compact JSON by JsonUtility's Newtonsoft settings, then
 * parsed into a map by SimpleJson. The class also logs parameter dictionaries and converts
 * millisecond epoch timestamps to local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;

public static class JsonMapUtility {
    const string ErrorKey = "error";

    /// <summary>
    /// Only checks that the error key is present; its value can be anything, including null.
    /// </summary>
    public static bool IsErrorSet (this IDictionary<string, object> response) {
        return response.Keys.Contains(ErrorKey);
    }

    /// <summary>
    /// Throws when no error key is present. Because the lookup indexes directly, an error value
    /// that is not a map leaves errorData null and the lookup throws. A non-string value yields
    /// null.
    /// </summary>
    public static string GetErrorValue (this IDictionary<string, object> response, string key) {
        if (!response.IsErrorSet()) {
            throw new InvalidOperationException("Error is not set");
        }
        var errorData = response[ErrorKey] as IDictionary<string, object>;
        return errorData[key] as string;
    }

    /// <summary>
    /// Returns false instead of throwing when the error is missing or is not a map. A missing key
    /// gives null, so passing a null value matches a missing or non-string entry. Example: with
    /// error {code: "x"}, key "code" and value "x", the result is true.
    /// </summary>
    public static bool IsErrorSet (this IDictionary<string, object> response, string key, string value) {
        if (!response.IsErrorSet()) {
            return false;
        }
        var errorData = response[ErrorKey] as IDictionary<string, object>;
        if (errorData == null) {
            return false;
        }

        object errorValue;
        errorData.TryGetValue(key, out errorValue);
        var error = errorValue as string;
        return error == value;
    }

    /// <summary>
    /// Because the JsonUtility settings write type names only when needed, $type entries can appear
    /// in the resulting map.
    /// </summary>
    public static IDictionary<string, object> ToJsonMap (object instance) {
        var json = JsonUtility.SerializeWithoutIndentation(instance);
        return ToJsonMap(json);
    }

    /// <summary>
    /// Uses "as", so JSON whose root is not an object gives null. JsonStringToMap uses a cast
    /// instead and throws in that case.
    /// </summary>
    public static IDictionary<string, object> ToJsonMap (string json) {
        return SimpleJson.SimpleJson.DeserializeObject(json) as IDictionary<string, object>;
    }

    public static string JsonMapToString (IDictionary<string, object> jsonMap) {
        return SimpleJson.SimpleJson.SerializeObject(jsonMap);
    }

    public static string JsonArrayToString (JsonArray jsonArray) {
        return SimpleJson.SimpleJson.SerializeObject(jsonArray);
    }

    public static IDictionary<string, object> JsonStringToMap (string json) {
        return (IDictionary<string, object>)(SimpleJson.SimpleJson.DeserializeObject(json));
    }

    /// <summary>
    /// Returns an empty string when there is no _id. Otherwise it expects _id to be a map holding a
    /// string under $oid.
    /// </summary>
    public static string GetId (this IDictionary<string, object> response) {
        if (!response.ContainsKey("_id")) {
            return string.Empty;
        }

        var id = response["_id"] as IDictionary<string, object>;
        return (string)id["$oid"];
    }

    public static string GetResponseDataString (this IDictionary<string, object> response, string key) {
        return response.GetResponseScriptData(key) as string;
    }

    public static JsonArray GetResponseDataArray (this IDictionary<string, object> response, string key) {
        return response.GetResponseScriptData(key) as JsonArray;
    }

    /// <summary>
    /// Returns null when scriptData or the key is absent. As a result, the string and array getters
    /// return null both for absent values and for values of the wrong type.
    /// </summary>
    public static object GetResponseScriptData (this IDictionary<string, object> response, string key) {
        if (!response.ContainsKey("scriptData")) {
            return null;
        }

        var scriptData = response["scriptData"] as IDictionary<string, object>;
        return scriptData.ContainsKey(key) ? scriptData[key] : null;
    }

    /// <summary>
    /// Prints the parameters.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    public static void PrintParameters (IDictionary<string, string> parameters) {
        // Copies the values into an object-valued dictionary so the other overload can be reused.
        var convertedParams = new Dictionary<string, object>();
        foreach (var key in parameters.Keys) {
            convertedParams[key] = parameters[key];
        }
        PrintParameters(convertedParams);
    }

    /// <summary>
    /// Prints the parameters.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    public static void PrintParameters (IDictionary<string, object> parameters) {
        // Builds one "key : value" line per entry and logs them all as a single debug message.
        var sb = new System.Text.StringBuilder();

        foreach (var key in parameters.Keys) {
            sb.Append(key + " : " + parameters[key] + Environment.NewLine);    
        }
        DebugUtility.LogDebug(sb.ToString ());
    }

    /// <summary>
    /// Treats the value as milliseconds since the Unix epoch in UTC. Example: 1500 gives the epoch
    /// plus 1.5 seconds, which is then shown in local time.
    /// </summary>
    public static DateTime ParseDateModified (long dateModified) {
        var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return epoch.AddMilliseconds(dateModified).ToLocalTime();
    }

    public static DateTime ParseDateModifiedFromScriptData (this IDictionary<string, object> response) {
        // An unboxing cast, so the value must be boxed as a long; a missing value (null) or any
        // other boxed type throws.
        var date = (long)response.GetResponseScriptData("DateModified");

        return ParseDateModified(date);
    }
}
