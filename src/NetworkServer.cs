using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class NetworkServer
{
    public const int ServerPort = 10234;

    private readonly List<TcpClient> _clients = new List<TcpClient>();
    private TcpListener _listener;
    private bool _disposed;

    /// <summary>
    /// The hostFinder argument is not used.
    /// </summary>
    public NetworkServer(HostFinder hostFinder)
    {
        var thread = new Thread(RunService);
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// Starts the listener on a background thread and accepts connections until Dispose stops it;
    /// failures are only logged.
    /// </summary>
    private void RunService()
    {
        try
        {
            var listener = new TcpListener(
                NetworkUtility.GetLocalHostIPV4Address(),
                ServerPort);

            lock (_clients)
            {
                // A Dispose that came before the listener existed keeps it from starting.
                if (_disposed)
                {
                    return;
                }
                listener.Start();
                _listener = listener;
            }

            while (true)
            {
                var client = listener.AcceptTcpClient();
                lock (_clients)
                {
                    _clients.Add(client);
                }
            }
        }
        catch (SocketException exception)
        {
            // Dispose stops the listener, which interrupts the accept.
            if (exception.SocketErrorCode != SocketError.Interrupted)
            {
                DebugUtility.LogException(exception);
            }
        }
        catch (Exception exception)
        {
            DebugUtility.LogException(exception);
        }
    }

    /// <summary>
    /// Writes the text to every connected client; true when at least one write succeeded.
    /// </summary>
    public bool Send(string data)
    {
        var bytes = Encoding.UTF8.GetBytes(data);
        var sent = false;
        lock (_clients)
        {
            foreach (var client in _clients.ToArray())
            {
                try
                {
                    client.GetStream().Write(bytes, 0, bytes.Length);
                    sent = true;
                }
                catch (Exception exception)
                {
                    DebugUtility.LogException(exception);
                    // A client whose write fails has gone, so it is dropped.
                    _clients.Remove(client);
                    client.Close();
                }
            }
        }
        return sent;
    }

    public void Dispose()
    {
        lock (_clients)
        {
            _disposed = true;
            if (_listener != null)
            {
                _listener.Stop();
            }
            foreach (var client in _clients)
            {
                client.Close();
            }
        }
    }
}
