/*
 * Drives GameSparks login and registration for the app. LogIn and SignUpNewUser store the caller's
 * success and failure callbacks, then send an asynchronous request. The response callback turns
 * known error codes into user-facing messages or fills UserInfo and registers the user with
 * UsersController. IsAuthenticated and IsConnected raise their events only when the value changes.
 * UserAuthenticated fires on the change to true, which starts UsersController loading users.
 * Availability changes from the SDK are applied through MainThreadQueue.
 */
using System;
using System.Collections.Generic;

public class LoginController : SingletonDependency<LoginController>
{
    private const string ErrorKey = "error";
    private const string DisplayNameKey = "displayName";
    private const string UserIdKey = "userId";

    /// <summary>
    /// Holds the callbacks from the latest LogIn or SignUpNewUser call. Each new call overwrites
    /// those of a request still pending.
    /// </summary>
    private Notification _loginSuccessful;
    private Notification<string> _loginFailed;

    private bool _isAuthenticated;
    private bool _isConnected;
    /// <summary>
    /// One UserInfo instance lives for the controller's whole life; its fields are filled in place.
    /// </summary>
    private readonly UserInfo _userInfo = new UserInfo();

    public event Notification UserAuthenticated;
    public event Notification<bool> IsAuthenticatedChanged;
    public event Notification<bool> IsConnectedChanged;
    
    public LoginController()
    {
        GameSparks.GameSparksApi.GameSparksMessageReceived +=
            HandleGameSparksMessageReceived;

        GameSparks.GameSparksApi.GameSparksAvailable +=
            GameSparksConnected;
    }

    public UserInfo UserInfo
    {
        get
        {
            return _userInfo;
        }
    }

    private void InvokeLoginSuccess()
    {
        // The success callback runs before IsAuthenticated is updated, so inside that callback the
        // property still shows its old value.
        DelegateUtility.SafeInvoke(_loginSuccessful);
        // The value is read back from the SDK rather than assumed to be true after a successful
        // response.
        IsAuthenticated = GameSparks.GameSparksApi.isAuthenticated();
    }

    public bool IsAuthenticated
    {
        get
        {
            return _isAuthenticated;
        }
        private set
        {
            if (value != _isAuthenticated)
            {
                _isAuthenticated = value;
                DelegateUtility.SafeInvoke(IsAuthenticatedChanged, _isAuthenticated);

                // UserAuthenticated fires only on the change from false to true, not again while
                // the user stays authenticated.
                if (_isAuthenticated)
                {
                    DelegateUtility.SafeInvoke(UserAuthenticated);
                }
            }
        }
    }

    public void LogIn(
        Notification loginSuccessful,
        Notification<string> loginFailed)
    {
        _loginSuccessful = loginSuccessful;
        _loginFailed = loginFailed;

        // UserInfo.Email and UserInfo.Password must be set before calling LogIn.
        GameSparks.GameSparksApi.authenticationRequest(
            UserInfo.Email,
            UserInfo.Password)
            .sendAsync(LogInCallback);
    }

    private void LogInCallback(IDictionary<string, object> response)
    {
        // Only the DETAILS/UNRECOGNISED error maps to the credentials message. Any other response
        // without the user keys ends in "Unknown error".
        if (JsonMapUtility.IsErrorSet(response, "DETAILS", "UNRECOGNISED"))
        {
            DelegateUtility.SafeInvoke(
                _loginFailed,
                "Invalid username or password");

            return;
        }
        
        // TryPopulateUserInfo also checks displayName, together with userId; a response missing
        // either key is reported as an unknown error.
        if (response.ContainsKey(DisplayNameKey) && TryPopulateUserInfo(response))
        {
            InvokeLoginSuccess();
            return;
        }

        InvokeLoginFailedUnknownError();
    }

    private void InvokeLoginFailedUnknownError()
    {
        DelegateUtility.SafeInvoke(_loginFailed, "Unknown error");
    }

    private bool TryPopulateUserInfo(IDictionary<string, object> response)
    {
        if (response.ContainsKey(DisplayNameKey) && response.ContainsKey(UserIdKey))
        {
            // The casts expect both response values to be strings.
            UserInfo.DisplayName = (string)response[DisplayNameKey];
            UserInfo.UserId = (string)response[UserIdKey];

            // An existing entry for this id is kept as is, including its display name.
            if (!UsersController.Instance.Users.ContainsKey(UserInfo.UserId))
            {
                UsersController.Instance.AddUser(
                    new UserModel(
                        UserInfo.UserId,
                        UserInfo.DisplayName));
            }

            return true;
        }

        return false;
    }

    public void SignUpNewUser(
        string username,
        string password,
        string displayName,
        Notification loginSuccessful,
        Notification<string> loginFailed)
    {
        _loginSuccessful = loginSuccessful;
        _loginFailed = loginFailed;

        GameSparks.GameSparksApi.registrationRequest(
            username,
            password,
            displayName)
            .sendAsync(SignUpNewUserCallback);
    }

    private void SignUpNewUserCallback(IDictionary<string, object> response)
    {
        if (JsonMapUtility.IsErrorSet(response, "USERNAME", "TAKEN"))
        {
            // The message shows UserInfo.Email as it stands when the response arrives, not the
            // username argument.
            DelegateUtility.SafeInvoke(
                _loginFailed,
                "An account has already been created for " +
                UserInfo.Email +
                "." +
                Environment.NewLine +
                "Log in with your existing account or use another email address.");

            return;
        }

        if (JsonMapUtility.IsErrorSet(response, "DISPLAYNAME", "TAKEN"))
        {
            DelegateUtility.SafeInvoke(
                _loginFailed,
                "Display Name " +
                UserInfo.DisplayName +
                " is already taken." +
                Environment.NewLine +
                "Please select another display name.");

            return;
        }

        // Registration success needs both displayName and userId in the response, the same test
        // TryPopulateUserInfo applies on login.
        if (TryPopulateUserInfo(response))
        {
            InvokeLoginSuccess();
            return;
        }

        InvokeLoginFailedUnknownError();
    }

    public bool IsConnected
    {
        get
        {
            return _isConnected;
        }
        private set
        {
            if (value != _isConnected)
            {
                _isConnected = value;
                DelegateUtility.SafeInvoke(
                    IsConnectedChanged,
                    _isConnected);
            }
        }
    }

    private void GameSparksConnected(
        object sender,
        GameSparks.GameSparksAvailabilityEventArgs e)
    {
        // The setter and its IsConnectedChanged listeners run from the main-thread queue, not on
        // the thread that raised the SDK event.
        MainThreadQueue.Instance.Enqueue(
            delegate
            {
                IsConnected = e.available;
            });
    }

    private static void HandleGameSparksMessageReceived(
        object sender,
        GameSparks.GameSparksMessageReceivedEventArgs e)
    {
        // Every SDK message is only logged, with its parameters; nothing else reacts to it here.
        DebugUtility.LogDebug("HandleGameSparksMessageReceived");
        PrintParameters(e.Message);
    }

    private static void PrintParameters(IDictionary<string, object> parameters)
    {
        JsonMapUtility.PrintParameters(parameters);
    }
}
