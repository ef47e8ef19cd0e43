using System.Linq;
using System.Net;
using System.Net.Sockets;

public static class NetworkUtility
{
    /// <summary>
    /// When set, used instead of the lookup.
    /// </summary>
    public static IPAddress LocalAddressOverride { get; set; }

    /// <summary>
    /// The first IPv4 address of this machine's host name, or null when it has none.
    /// </summary>
    public static IPAddress GetLocalHostIPV4Address()
    {
        if (LocalAddressOverride != null)
        {
            return LocalAddressOverride;
        }
        return Dns.GetHostEntry(Dns.GetHostName()).AddressList
            .FirstOrDefault(address => address.AddressFamily == AddressFamily.InterNetwork);
    }
}
