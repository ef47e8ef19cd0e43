using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

public static class NetworkUtility
{
    /// <summary>
    /// Environment variable that, when set, gives the address to use instead of looking it up.
    /// </summary>
    public const string LocalAddressVariable = "LOCAL_IPV4_ADDRESS";

    /// <summary>
    /// When set, used instead of the environment variable and the lookup.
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
        var configuredAddress = Environment.GetEnvironmentVariable(LocalAddressVariable);
        if (!string.IsNullOrEmpty(configuredAddress))
        {
            return IPAddress.Parse(configuredAddress);
        }
        return Dns.GetHostEntry(Dns.GetHostName()).AddressList
            .FirstOrDefault(address => address.AddressFamily == AddressFamily.InterNetwork);
    }
}
