// Stand-in for the GameSparks Unity SDK (legacy static API): GameSparksSender.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameSparks
{
    /// <summary>
    /// Request and answer cross the "wire" as JSON text, so the callback gets fresh SimpleJson maps
    /// (numbers as long or double), never the objects that were sent.
    /// </summary>
    public class GameSparksSender
    {
        private readonly Dictionary<string, object> _request = new Dictionary<string, object>();

        internal GameSparksSender(string requestClass)
        {
            _request["@class"] = requestClass;
        }

        public GameSparksSender addParameter(string name, object value)
        {
            _request[name] = value;
            return this;
        }

        /// <summary>
        /// The server handles the request at once; GameSparksUnity.Update delivers the answer in a later
        /// frame.
        /// </summary>
        public void sendAsync(Action<IDictionary<string, object>> callback)
        {
            var request = Read(SimpleJson.SimpleJson.SerializeObject(_request));
            var answer = SimpleJson.SimpleJson.SerializeObject(GameSparksServer.Answer(request));
            if (callback != null)
            {
                Action deliver = delegate { callback(Read(answer)); };
                GameSparksUnity.Answers.Enqueue(new KeyValuePair<int, Action>(Time.frameCount, deliver));
            }
        }

        private static IDictionary<string, object> Read(string json)
        {
            return (IDictionary<string, object>)SimpleJson.SimpleJson.DeserializeObject(json);
        }
    }
}
