// Stand-in for the GameSparks Unity SDK (legacy static API): GameSparksAvailabilityEventArgs.
using System;

namespace GameSparks
{
    public class GameSparksAvailabilityEventArgs : EventArgs
    {
        public GameSparksAvailabilityEventArgs(bool available)
        {
            this.available = available;
        }

        public bool available { get; private set; }
    }
}
