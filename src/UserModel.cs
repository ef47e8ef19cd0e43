/// <summary>
/// Holds a user's id and display name. The shared Everyone instance uses id "all", and ToString
/// puts the name in brackets.
/// </summary>
public class UserModel
{
    public const string EveryoneName = "Everyone";
    public const string EveryoneId = "all";

    public static readonly UserModel Everyone = new UserModel(EveryoneId, EveryoneName);

    public string Id;
    public string DisplayName;

    public UserModel(string id, string displayName)
    {
        Id = id;
        DisplayName = displayName;
    }

    public override string ToString()
    {
        return "[" + DisplayName + "]";
    }
}
