/*
 * Waits for the first successful connection from LoginController, then switches to the login view.
 * If the stored user info has AutoLogin set, it also starts logging in at once.
 */
using UnityEngine;

public class ConnectingView : ViewBase
{
    public LoginBinder LoginBinder;

    bool _hasConnected;

    protected override void Initialize()
    {
        LoginController.Instance.IsConnectedChanged += IsConnectedChanged;
    }

    void IsConnectedChanged(bool isConnected)
    {
        // _hasConnected lets this run only once; later reconnects and disconnect events are
        // ignored.
        if (_hasConnected || !isConnected)
        {
            return;
        }
        
        _hasConnected = true;

        ViewManager.ShowLoginView();

        if (LoginController.Instance.UserInfo.AutoLogin)
        {
            LoginBinder.ValidateAndBeginLogin();
        }
    }
}
