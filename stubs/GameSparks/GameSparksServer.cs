// Stand-in for the GameSparks game server and its cloud-code events, run in the same process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJson;

namespace GameSparks
{
    /// <summary>
    /// Answers each request from what earlier requests stored. With DataFolder null the store lives
    /// in memory; otherwise it is read from DataFolder/GameSparksServer.json at first use and written
    /// after each change. Reset() acts as a restart: the store is read again, nobody is signed in,
    /// and answers not yet delivered are dropped.
    /// </summary>
    public static class GameSparksServer
    {
        public static string DataFolder;

        private static IDictionary<string, object> _store;
        private static string _userId;

        public static void Reset()
        {
            _store = null;
            _userId = null;
            GameSparksUnity.Answers.Clear();
        }

        internal static bool IsAuthenticated
        {
            get { return _userId != null; }
        }

        internal static IDictionary<string, object> Answer(IDictionary<string, object> request)
        {
            var requestClass = (string)request["@class"];
            if (requestClass == ".AuthenticationRequest")
            {
                var id = FindUser("Email", request["userName"]);
                if (id == null || !Equals(User(id)["Password"], request["password"]))
                {
                    return Error("DETAILS", "UNRECOGNISED");
                }
                return SignIn(id);
            }

            if (requestClass == ".RegistrationRequest")
            {
                if (FindUser("Email", request["userName"]) != null)
                {
                    return Error("USERNAME", "TAKEN");
                }
                if (FindUser("DisplayName", request["displayName"]) != null)
                {
                    return Error("DISPLAYNAME", "TAKEN");
                }
                var id = NewId();
                Table("Users")[id] = new Dictionary<string, object>
                {
                    { "Email", request["userName"] },
                    { "Password", request["password"] },
                    { "DisplayName", request["displayName"] },
                    { "Friends", new JsonArray() }
                };
                Save();
                return SignIn(id);
            }

            // Asked before sign-up, so it needs nobody signed in.
            if (Equals(request["eventKey"], "IsDisplayNameAvailable"))
            {
                return Script("Available", FindUser("DisplayName", request["displayName"]) == null);
            }
            if (_userId == null)
            {
                return Error("authentication", "NOT_AUTHORIZED");
            }
            return AnswerEvent((string)request["eventKey"], request);
        }

        private static IDictionary<string, object> AnswerEvent(string eventKey, IDictionary<string, object> request)
        {
            var tracks = Table("Tracks");
            var friends = (JsonArray)User(_userId)["Friends"];
            switch (eventKey)
            {
                case "SaveTrack":
                    var id = (string)request["Id"];
                    if (id == string.Empty)
                    {
                        id = NewId();
                    }
                    else if (!tracks.ContainsKey(id))
                    {
                        return Error("Id", "NOT_FOUND");
                    }
                    var trackMetadata = (IDictionary<string, object>)request["Metadata"];
                    var date = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    trackMetadata["DateModified"] = date;
                    tracks[id] = new Dictionary<string, object> { { "Metadata", trackMetadata }, { "Data", request["Data"] } };
                    Save();
                    return Script("Id", id, "DateModified", date);

                case "LoadTrack":
                    object track;
                    if (!tracks.TryGetValue((string)request["TrackId"], out track))
                    {
                        return Error("TrackId", "NOT_FOUND");
                    }
                    return Script("TrackData", ((IDictionary<string, object>)track)["Data"]);

                case "DeleteTrack":
                    if (tracks.Remove((string)request["TrackId"]))
                    {
                        Save();
                    }
                    return Script();

                case "ListMyTracks":
                    return ListTracks(request, metadata => Equals(metadata["CreatorId"], _userId));

                case "ListInboxTracks":
                    return ListTracks(request, metadata => IsSharedTo(metadata, _userId) && !Equals(metadata["CreatorId"], _userId));

                case "ListPublicTracks":
                    return ListTracks(request, metadata => IsSharedTo(metadata, "all") && !Equals(metadata["CreatorId"], _userId));

                case "ListUsers":
                    var users = new JsonArray();
                    foreach (var entry in Table("Users"))
                    {
                        users.Add(new Dictionary<string, object> { { "Id", entry.Key }, { "DisplayName", User(entry.Key)["DisplayName"] } });
                    }
                    return Script("Users", users);

                case "ListFriends":
                    return Script("Friends", friends);

                case "AddFriend":
                    var friendId = FindUser("DisplayName", request["DisplayName"]);
                    if (friendId == null)
                    {
                        return Error("DisplayName", "NOT_FOUND");
                    }
                    if (!friends.Contains(friendId))
                    {
                        friends.Add(friendId);
                        Save();
                    }
                    return Script("UserId", friendId, "DisplayName", request["DisplayName"]);

                case "ListSoundtracks":
                    return Script("AssetsList", Page(LoadSoundtracks(), request));

                case "GetSoundtrackUrl":
                    if (!LoadSoundtracks().Any(soundtrack => Equals(((IDictionary<string, object>)soundtrack)["ShortCode"], request["ShortCode"])))
                    {
                        return Error("ShortCode", "NOT_FOUND");
                    }
                    var file = Path.Combine(AssemblyFolder(), "soundtracks", request["ShortCode"] + ".ogg");
                    return Script("Url", new Uri(file).AbsoluteUri);
            }
            return Error("eventKey", "INVALID");
        }

        private static IDictionary<string, object> ListTracks(IDictionary<string, object> request, Func<IDictionary<string, object>, bool> filter)
        {
            var list = new JsonArray();
            foreach (var entry in Table("Tracks"))
            {
                var metadata = (IDictionary<string, object>)((IDictionary<string, object>)entry.Value)["Metadata"];
                if (filter(metadata))
                {
                    var id = new Dictionary<string, object> { { "$oid", entry.Key } };
                    list.Add(new Dictionary<string, object> { { "_id", id }, { "Metadata", metadata } });
                }
            }
            return Script("AssetsList", Page(list, request));
        }

        private static bool IsSharedTo(IDictionary<string, object> metadata, string userId)
        {
            object sharedTo;
            metadata.TryGetValue("SharedTo", out sharedTo);
            return sharedTo is JsonArray && ((JsonArray)sharedTo).Contains(userId);
        }

        private static JsonArray Page(JsonArray list, IDictionary<string, object> request)
        {
            var size = Convert.ToInt32(request["PageSize"]);
            var page = new JsonArray();
            page.AddRange(list.Skip(size * Convert.ToInt32(request["PageIndex"])).Take(size));
            return page;
        }

        private static JsonArray LoadSoundtracks()
        {
            return (JsonArray)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(Path.Combine(AssemblyFolder(), "soundtracks.json")));
        }

        private static string AssemblyFolder()
        {
            return Path.GetDirectoryName(typeof(GameSparksServer).Assembly.Location);
        }

        private static IDictionary<string, object> SignIn(string id)
        {
            _userId = id;
            // The answer holds only displayName and userId, while a GameSparks authentication
            // response also has fields such as authToken and newPlayer.
            return new Dictionary<string, object> { { "displayName", User(id)["DisplayName"] }, { "userId", id } };
        }

        private static string FindUser(string key, object value)
        {
            foreach (var entry in Table("Users"))
            {
                if (Equals(User(entry.Key)[key], value))
                {
                    return entry.Key;
                }
            }
            return null;
        }

        private static IDictionary<string, object> User(string id)
        {
            return (IDictionary<string, object>)Table("Users")[id];
        }

        private static IDictionary<string, object> Table(string name)
        {
            if (_store == null)
            {
                var path = DataFolder == null ? null : Path.Combine(DataFolder, "GameSparksServer.json");
                _store = path != null && File.Exists(path)
                    ? (IDictionary<string, object>)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(path))
                    : new Dictionary<string, object> { { "Users", new Dictionary<string, object>() }, { "Tracks", new Dictionary<string, object>() } };
            }
            return (IDictionary<string, object>)_store[name];
        }

        private static void Save()
        {
            if (DataFolder != null)
            {
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(Path.Combine(DataFolder, "GameSparksServer.json"), SimpleJson.SimpleJson.SerializeObject(_store));
            }
        }

        private static string NewId()
        {
            // This gives 24 hex digits, the length of a MongoDB ObjectId, but they are random,
            // whereas an ObjectId begins with its creation time.
            return Guid.NewGuid().ToString("N").Substring(0, 24);
        }

        private static IDictionary<string, object> Error(string key, string value)
        {
            // GameSparks responses also carry @class and requestId, but the answers built here
            // hold only their error, scriptData or sign-in fields.
            return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { key, value } } } };
        }

        /// <summary>
        /// An event answer whose scriptData holds the given keys and values, in pairs.
        /// </summary>
        private static IDictionary<string, object> Script(params object[] keysAndValues)
        {
            var scriptData = new Dictionary<string, object>();
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                scriptData[(string)keysAndValues[i]] = keysAndValues[i + 1];
            }
            return new Dictionary<string, object> { { "scriptData", scriptData } };
        }
    }
}
