// Stand-in for the GameSparks Unity SDK (legacy static API): GameSparksApi.
using System;

namespace GameSparks
{
    public static class GameSparksApi
    {
        public static event EventHandler<GameSparksAvailabilityEventArgs> GameSparksAvailable;

        // The server stand-in pushes no messages, so this is never raised.
#pragma warning disable 67
        public static event EventHandler<GameSparksMessageReceivedEventArgs> GameSparksMessageReceived;
#pragma warning restore 67

        public static bool isAuthenticated()
        {
            return GameSparksServer.IsAuthenticated;
        }

        internal static void RaiseAvailable(bool available)
        {
            if (GameSparksAvailable != null)
            {
                GameSparksAvailable(null, new GameSparksAvailabilityEventArgs(available));
            }
        }

        public static GameSparksSender authenticationRequest(string userName, string password)
        {
            return new GameSparksSender(".AuthenticationRequest")
                .addParameter("userName", userName)
                .addParameter("password", password);
        }

        public static GameSparksSender registrationRequest(string userName, string password, string displayName)
        {
            return new GameSparksSender(".RegistrationRequest")
                .addParameter("userName", userName)
                .addParameter("password", password)
                .addParameter("displayName", displayName);
        }

        public static GameSparksSender logEventRequest(string eventKey)
        {
            return new GameSparksSender(".LogEventRequest").addParameter("eventKey", eventKey);
        }
    }
}
