/*
 * Singleton directory of users keyed by id, plus an ordered Friends list that begins with
 * Everyone. When LoginController reports authentication, it requests ListUsers. A successful
 * response starts the track metadata load and the friends request, then adds the returned users.
 * Friend ids are resolved through Users. SaveNewFriend adds a friend by display name and creates
 * the user when the id is unknown. AddUser never replaces an existing entry.
 */
using System.Collections.Generic;
using System.Collections;

public class UsersController : SingletonDependency<UsersController>
{
    public readonly Dictionary<string, UserModel> Users = new Dictionary<string, UserModel>();
    public readonly OrderableList<UserModel> Friends = new OrderableList<UserModel>();

    public UsersController()
    {
        Friends.Add(UserModel.Everyone);
        AddUser(UserModel.Everyone);

        // LoginController.Instance is created or fetched here, so this subscription ties user
        // loading to each successful authentication.
        LoginController.Instance.UserAuthenticated += UserAuthenticated;
    }

    private void UserAuthenticated()
    {
        LoadUsers();
    }

    private void LoadUsers()
    {
        var request = GameSparks.GameSparksApi.logEventRequest("ListUsers");
        request.sendAsync((response) =>
        {
            if (JsonMapUtility.IsErrorSet(response))
            {
                DebugUtility.LogDebug("Failed to load users list.");
                return;
            }

            // Track metadata loading waits until the user list request has succeeded.
            RemoteTracksRepository.Instance.BeginLoadMetadata();

            // LoadFriends looks up friend ids in Users, which the loop below fills in this same
            // callback.
            LoadFriends();

            var users = DeserializeUsersArray(response, "Users");
            foreach (var user in users)
            {
                AddUser(user);
            }
        });
    }

    private UserModel GetUser(string id)
    {
        DebugUtility.Assert(Users.ContainsKey(id));
        // The assert only reports a missing id; the dictionary indexer still throws
        // KeyNotFoundException for an unknown id.
        return Users[id];
    }

    public void AddUser(UserModel user)
    {
        // The first entry stored for an id is kept; later users with the same id are ignored.
        if (!Users.ContainsKey(user.Id))
        {
            Users[user.Id] = user;
        }
    }

    private void LoadFriends()
    {
        var request = GameSparks.GameSparksApi.logEventRequest("ListFriends");

        request.sendAsync((response) =>
        {
            if (JsonMapUtility.IsErrorSet(response))
            {
                return;
            }

            var ids = DeserializeArray<string>(response, "Friends");

            foreach (var id in ids)
            {
                // Friends are appended after Everyone, with no duplicate check.
                Friends.Add(GetUser(id));
            }
        });
    }

    private static IEnumerable<UserModel> DeserializeUsersArray(
        IDictionary<string, object> response,
        string arrayKey)
    {
        return DeserializeArray<UserModel>(response, arrayKey);
    }

    private static ItemType[] DeserializeArray<ItemType>(
        IDictionary<string, object> response,
        string arrayKey)
    {
        // The response value must be a JsonArray, or the cast throws. It is written back to JSON
        // text so JsonUtility can deserialize it into typed items.
        var scriptArray = (SimpleJson.JsonArray)JsonMapUtility.GetResponseScriptData(response, arrayKey);
        var json = JsonMapUtility.JsonArrayToString(scriptArray);
        return JsonUtility.Deserialize<ItemType[]>(json);
    }

    public void SaveNewFriend(string displayName, Notification failedHandler)
    {
        var request = GameSparks.GameSparksApi.logEventRequest("AddFriend");
        request.addParameter("DisplayName", displayName);
        request.sendAsync((response) =>
        {
            if (JsonMapUtility.IsErrorSet(response))
            {
                DelegateUtility.SafeInvoke(failedHandler);
                return;
            }

            var userId = JsonMapUtility.GetResponseDataString(response, "UserId");
            var responseDisplayName = JsonMapUtility.GetResponseDataString(response, "DisplayName");

            // The server is expected to echo back the display name that was requested.
            DebugUtility.Assert(
                displayName == responseDisplayName,
                "displayName " + displayName + ", responseDisplayName " + responseDisplayName);

            // A known user is reused, so Friends and Users hold the same object.
            if (Users.ContainsKey(userId))
            {
                Friends.Add(Users[userId]);
            }
            else
            {
                var user = new UserModel(userId, responseDisplayName);
                AddUser(user);
                Friends.Add(user);
            }
        });
    }

    public string GetDisplayName(string creatorId)
    {
        if (Users.ContainsKey(creatorId))
        {
            return Users[creatorId].DisplayName;
        }
        // Ids not found in Users get the fixed text "Unknown".
        return "Unknown";
    }
}
