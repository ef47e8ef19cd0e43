/*
 * Runs two remote checks at startup. Start asks MailChimpController to subscribe a fixed address
 * to updates. Awake hooks the login connection, and whenever it reports true a GameSparks log
 * event named IsDisplayNameAvailable is sent with DisplayName. The reply map is only logged and
 * printed.
 */
using GameSparks;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ApiTester : MonoBehaviour
{
    public string DisplayName = "Testi Testinen";
    public void Awake()
    {
        LoginController.Instance.IsConnectedChanged += IsConnectedChanged;
    }
    /// <summary>
    /// Subscribed in Awake: the display-name check runs once the connection is up.
    /// </summary>
    private void IsConnectedChanged(bool isConnected)
    {
        DebugUtility.LogDebug("IsConnectedChanged " + isConnected);
        if (isConnected)
        {
            BeginValidateDisplayNameAvailable();
        }
    }
    public void Start()
    {
        MailChimpController.Instance.SubscribeToUpdates("test.user@mail.example");
    }
    private void BeginValidateDisplayNameAvailable()
    {
        GameSparksSender logEventRequest = GameSparksApi.logEventRequest("IsDisplayNameAvailable");
        logEventRequest.addParameter("displayName", DisplayName);
        // The request completes asynchronously, and the callback does not store the availability
        // result or act on it.
        logEventRequest.sendAsync(ValidateDisplayNameAvailableCallback);
    }
    private void ValidateDisplayNameAvailableCallback(IDictionary<string, object> response)
    {
        DebugUtility.LogDebug("ValidateDisplayNameAvailableCallback");
        JsonMapUtility.PrintParameters(response);
    }
}
