// Stand-in for the GameSparks Unity SDK (legacy static API): GameSparksMessageReceivedEventArgs.
using System;
using System.Collections.Generic;

namespace GameSparks
{
    public class GameSparksMessageReceivedEventArgs : EventArgs
    {
        public IDictionary<string, object> Message { get; private set; }
    }
}
