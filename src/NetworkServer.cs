using System;
using System.Net.Sockets;
using System.Threading;

public class NetworkServer
{
    public const int ServerPort = 10234;

    /// <summary>
    /// The hostFinder argument is not used.
    /// </summary>
    public NetworkServer(HostFinder hostFinder)
    {
        var thread = new Thread(RunService);
        thread.Start();
    }

    /// <summary>
    /// Starts the listener on a background thread but never accepts connections; failures are only
    /// logged.
    /// </summary>
    private void RunService()
    {
        try
        {
            var listener = new TcpListener(
                NetworkUtility.GetLocalHostIPV4Address(),
                ServerPort);

            listener.Start();
        }
        catch (Exception exception)
        {
            DebugUtility.LogException(exception);
        }
    }

    public bool Send(string data)
    {
        return true;
    }

    public void Dispose()
    {
    }
}
