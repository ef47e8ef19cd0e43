/*
 * Immutable pairing of a host name with its IP address.
 */
using System.Net;

public class HostData {
	public readonly string HostName;

	public readonly IPAddress IpAddress;

	public HostData(string hostName, IPAddress ipAddress) {
		HostName = hostName;
		IpAddress = ipAddress;
	}
}
