/*
 * Finds other hosts on the local network over UDP multicast. After StartSendReceive, a thread-pool
 * timer sends an ASCII "hostname:<name>:<ip>" datagram to a fixed group every second. A chain of
 * asynchronous receives decodes incoming datagrams, and each completion posts the next receive.
 * Names other than the local DNS host name are added to _hostNames and announced through
 * HostFound. The list is locked on itself because the timer, the receive completions and outside
 * callers reach it from different threads. StartSendReceive does nothing unless the constructor
 * bound the socket, and Dispose stops the timer before closing the socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class HostFinder
{
    /// <summary>
    /// Sending and listening use the same port. Every instance therefore also receives its own
    /// announcements, and ReceiveCompleted drops those by host name.
    /// </summary>
    private const int MulticastPort = 10998;
    /// <summary>
    /// A time-to-live of 2 lets announcements cross at most one router beyond the sender's subnet.
    /// </summary>
    private const int TimeToLive = 2;
    private const int SendPeriodMilliseconds = 1000;

    /// <summary>
    /// Stays null or unbound if setup in the constructor fails; StartSendReceive then leaves
    /// discovery off.
    /// </summary>
    private readonly Socket _socket;
    private readonly IPAddress _localIp;
    /// <summary>
    /// Every instance joins this group and also sends its announcements to it.
    /// </summary>
    private readonly IPAddress _multicastIp = IPAddress.Parse("232.0.2.2");

    /// <summary>
    /// Host names are kept in the order they were discovered, with no duplicates. Every access
    /// locks this list.
    /// </summary>
    private readonly List<string> _hostNames = new List<string>();

    /// <summary>
    /// One buffer is reused by every receive. Each message is decoded into a string before the
    /// buffer is cleared and the next receive is posted.
    /// </summary>
    private readonly byte[] _receiveBuffer;

    private Timer _sendTimer;
    /// <summary>
    /// Set by StartSendReceive and cleared by StopSendReceive; ReceiveCompleted reads it to decide
    /// whether the receive chain continues.
    /// </summary>
    private bool _receiveMessages;

    public event Notification<HostData> HostFound;
    public event Notification<string> HostRemoved;

    private static void Log(string message)
    {
        DebugUtility.LogMessage(message);
    }

    private static void LogException(string message, Exception exception)
    {
        DebugUtility.LogException(message, exception);
    }

    private static void LogError(string message)
    {
        DebugUtility.LogError(message);
    }

    public HostFinder()
    {
        _receiveBuffer = new byte[512];

        _localIp = NetworkUtility.GetLocalHostIPV4Address();
        // A missing IPv4 address is the only failure this constructor throws for; socket failures
        // below are only logged.
        if (_localIp == null)
        {
            throw new Exception("Could not find ipv4 address for local host.");
        }

        try
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            EndPoint endpoint = new IPEndPoint(IPAddress.Any, MulticastPort);

            // The socket is bound to the port on any address, since a socket bound to a unicast
            // address receives no multicast on Linux; the membership and the multicast interface
            // name the local address, so only that interface carries discovery traffic.
            _socket.Bind(endpoint);
            // The group is joined on the local interface, and outgoing multicast uses that same
            // interface.
            _socket.SetSocketOption(
                SocketOptionLevel.IP,
                SocketOptionName.AddMembership,
                new MulticastOption(_multicastIp, _localIp));
            _socket.SetSocketOption(
                SocketOptionLevel.IP,
                SocketOptionName.MulticastInterface,
                _localIp.GetAddressBytes());

            _socket.SetSocketOption(
                SocketOptionLevel.IP,
                SocketOptionName.MulticastTimeToLive,
                TimeToLive);

            Log("Host Finder socket bound to local IP " +
                _localIp + " and port " + MulticastPort + ".");

            Log("Joined multicast group " + _multicastIp + ".");
        }
        catch (SocketException exception)
        {
            // This branch matches on the start of the exception message; any SocketException
            // worded differently goes to the general log below.
            if (exception.Message.StartsWith("Only one usage of each socket address"))
            {
                LogError(String.Format(
                    "The address/protocol/port combination is " +
                    "already in use. port: {0}, address: {1}",
                    MulticastPort,
                    _localIp));

                Log("Failed to initialize HostFinder. " +
                    "Remote host discovery will be disabled.");
            }
            else
            {
                LogException("SocketException occurred while " +
                    "trying to initialize host finder.",
                    exception);
            }
        }
        catch (Exception exception)
        {
            LogException("An exception occurred while " +
                "trying to initialize host finder.",
                exception);
        }
    }

    internal void Dispose()
    {
        // Stops a running send timer, which would otherwise go on sending on the closed socket.
        StopSendReceive();
        // The socket stays null when the Socket constructor itself threw.
        if (_socket != null)
        {
            _socket.Close();
        }
    }

    public void StartSendReceive()
    {
        // Discovery stays off when the constructor could not bind the socket, e.g. the port is in
        // use.
        if (_socket == null || !_socket.IsBound)
        {
            return;
        }

        // The flag is set before the first receive; otherwise that receive's completion would
        // return early and end the chain.
        _receiveMessages = true;

        StartReceive();

        // Calling StartSendReceive twice without a StopSendReceive in between would trip this
        // assert.
        DebugUtility.Assert(_sendTimer == null);

        // A due time of 0 sends the first announcement immediately, then one every 1000 ms on a
        // thread-pool thread.
        _sendTimer = new Timer(
            SendMessage,
            null,
            0,
            SendPeriodMilliseconds);
    }

    /// <summary>
    /// Adapts the parameterless send to the TimerCallback signature.
    /// </summary>
    private void SendMessage(object stateInfo)
    {
        SendMessage();
    }

    /// <summary>
    /// Clears the flag first, so a receive already in flight is dropped and no new receive is
    /// posted. Without a running start there is no timer to dispose.
    /// </summary>
    public void StopSendReceive()
    {
        _receiveMessages = false;
        if (_sendTimer != null)
        {
            _sendTimer.Dispose();
        }
        _sendTimer = null;
    }

    public IEnumerable<string> GetHostNames()
    {
        lock (_hostNames)
        {
            // The copy is made under the lock, so callers can enumerate it while receive threads
            // keep adding.
            return _hostNames.ToArray();
        }
    }

    public string DefaultHostName
    {
        get
        {
            lock (_hostNames)
            {
                // Gives the earliest discovered host, or null when none is known.
                return _hostNames.Count > 0 ? _hostNames[0] : null;
            }
        }
    }

    internal void ClearHosts()
    {
        lock (_hostNames)
        {
            _hostNames.Clear();
        }
    }

    internal void AddHost(HostData hostData)
    {
        var hostName = hostData.HostName;

        lock (_hostNames)
        {
            if (_hostNames.Contains(hostName))
            {
                return;
            }

            // A host must not list itself; the local DNS host name is refused.
            if (hostName == Dns.GetHostName())
            {
                LogError("Attempted to add localhost named " +
                    hostName + " to host finder.");

                return;
            }

            _hostNames.Add(hostName);

            Log("Added host named " +
                hostName + " with ip " +
                hostData.IpAddress + " to host finder.");
        }

        // Called directly, this runs after the lock is released. Called from ReceiveCompleted, the
        // caller still holds the lock, which Monitor lets this method re-enter, so HostFound then
        // runs under it.
        DelegateUtility.SafeInvoke(HostFound, hostData);
    }

    internal void RemoveHost(string hostName)
    {
        lock (_hostNames)
        {
            if (!_hostNames.Contains(hostName))
            {
                Log("Attempted to remove an unknown host named " +
                    hostName + " from host finder.");

                return;
            }

            _hostNames.Remove(hostName);

            Log("Removed host named " + hostName + " from host finder.");

            // Unlike HostFound in AddHost, HostRemoved is raised while the lock is held.
            DelegateUtility.SafeInvoke(HostRemoved, hostName);
        }
    }

    private void SendMessage()
    {
        try
        {
            EndPoint endpoint = new IPEndPoint(_multicastIp, MulticastPort);
            // The message is rebuilt on every send, so the host name and address are looked up
            // afresh each second.
            var bytes = GetMessageBytes();
            _socket.SendTo(bytes, endpoint);
        }
        catch (SocketException exception)
        {
            LogException("SocketException occurred.", exception);
        }
        catch (Exception exception)
        {
            LogException("An exception occurred.", exception);
        }
    }

    private void StartReceive()
    {
        // Each receive gets its own SocketAsyncEventArgs, but all of them share _receiveBuffer.
        var receiveArgs = new SocketAsyncEventArgs();
        receiveArgs.SetBuffer(_receiveBuffer, 0, _receiveBuffer.Length);
        receiveArgs.Completed += ReceiveCompleted;

        // ReceiveAsync returns false when it finished synchronously. In that case the Completed
        // event is not raised, so the handler is called directly below.
        var operationWillCompleteLater = _socket.ReceiveAsync(receiveArgs);
        if (operationWillCompleteLater)
        {
            return;
        }

        Log("ReceiveAsync completed synchronously");
        ReceiveCompleted(this, receiveArgs);
    }

    private void ReceiveCompleted(object sender, SocketAsyncEventArgs e)
    {
        try
        {
            // After StopSendReceive this returns without posting another receive, which ends the
            // chain.
            if (!_receiveMessages)
            {
                return;
            }

            // Only the BytesTransferred bytes are decoded, so stale bytes beyond the message are
            // not read.
            var messageString = Encoding.ASCII.GetString(
                e.Buffer,
                0,
                e.BytesTransferred);

            ClearReceiveBuffer();
            // The next receive is posted before parsing, so a malformed or failing message does
            // not stop reception.
            StartReceive();

            // Splitting into at most three parts keeps any extra colons in the last part;
            // "hostname:alpha:beta:gamma" gives "hostname", "alpha" and "beta:gamma".
            var messageParts = messageString.Split(new[] { ':' }, 3);
            if (messageParts.Length < 3 ||
                !messageParts[0].Equals("hostname"))
            {
                Log("The received message " + messageString + " has invalid format.");
                return;
            }

            var hostName = messageParts[1];
            var ipString = messageParts[2];

            // Own announcements come back through the shared group and port, and are dropped here.
            if (hostName.Equals(Dns.GetHostName()))
            {
                return;
            }

            lock (_hostNames)
            {
                if (!_hostNames.Contains(hostName))
                {
                    Log("Host Finder discovered a remote host named " + hostName + ".");

                    // IPAddress.Parse throws on a malformed address. The exception is caught and
                    // logged below, and the receive chain was already re-armed above.
                    AddHost(new HostData(hostName, IPAddress.Parse(ipString)));
                }
            }
        }
        catch (Exception exception)
        {
            LogException("An error occurred while " +
                "processing remote host dicovery message.",
                exception);
        }
    }

    private void ClearReceiveBuffer()
    {
        for (var i = 0; i < _receiveBuffer.Length; i++)
        {
            _receiveBuffer[i] = 0;
        }
    }

    private static byte[] GetMessageBytes()
    {
        // The parser in ReceiveCompleted expects exactly this layout: a "hostname" tag, the DNS
        // name, then the IPv4 address, separated by colons.
        var messageToSend = String.Format(
            "hostname:{0}:{1}",
            Dns.GetHostName(),
            NetworkUtility.GetLocalHostIPV4Address());

        return Encoding.ASCII.GetBytes(messageToSend);
    }
}
