// Stand-in for SimpleJson (single-file JSON library): SimpleJson, reading and writing through Newtonsoft.Json.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
    /// <summary>
    /// Objects become JsonObject (keys in document order), arrays JsonArray,
    /// numbers long or double.
    /// </summary>
    public static class SimpleJson
    {
        /// <summary>
        /// Malformed text throws Newtonsoft's JsonReaderException here, where SimpleJson throws
        /// SerializationException.
        /// </summary>
        public static object DeserializeObject(string json)
        {
            var reader = new JsonTextReader(new StringReader(json));
            reader.DateParseHandling = DateParseHandling.None;
            return ToObject(JToken.ReadFrom(reader));
        }

        /// <summary>
        /// Newtonsoft throws for a value it cannot write, where SimpleJson returns null.
        /// </summary>
        public static string SerializeObject(object json)
        {
            var writer = new StringWriter(CultureInfo.InvariantCulture);
            JsonSerializer.Create().Serialize(writer, json);
            return writer.ToString();
        }

        private static object ToObject(JToken token)
        {
            if (token.Type == JTokenType.Object)
            {
                var map = new JsonObject();
                foreach (var property in ((JObject)token).Properties())
                {
                    map[property.Name] = ToObject(property.Value);
                }
                return map;
            }

            if (token.Type == JTokenType.Array)
            {
                var array = new JsonArray();
                foreach (var item in token)
                {
                    array.Add(ToObject(item));
                }
                return array;
            }

            return ((JValue)token).Value;
        }
    }
}
