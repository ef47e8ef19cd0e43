using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The local network on 127.0.0.1 only: multicast discovery and the TCP server.
/// </summary>
public class NetworkTests
{
	static bool WaitFor(Func<bool> condition)
	{
		var clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > 5)
			{
				return false;
			}
			Thread.Sleep(20);
		}
		return true;
	}

	[Fact]
	public void HostFinderReportsAnotherHostOnceAndSkipsItsOwnAndOtherFormats()
	{
		NetworkUtility.LocalAddressOverride = IPAddress.Loopback;
		var errors = new StringWriter();
		var log = new StringWriter();
		var output = Console.Out;
		Console.SetError(errors);
		Console.SetOut(log);
		var finder = new HostFinder();
		var found = new List<string>();
		finder.HostFound += delegate(HostData host) { lock (found) found.Add(host.HostName + " " + host.IpAddress); };
		finder.StartSendReceive();
		using (var sender = new UdpClient())
		{
			sender.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.Loopback.GetAddressBytes());
			sender.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 2);
			// Sent again on each poll: the finder's socket may not have joined the group yet.
			Assert.True(WaitFor(delegate
			{
				foreach (var text in new[] { "hostname:" + Dns.GetHostName() + ":127.0.0.1", "hello:stranger:127.0.0.3",
					"hostname:other:127.0.0.2", "hostname:other:127.0.0.2" })
				{
					var bytes = Encoding.ASCII.GetBytes(text);
					sender.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Parse("232.0.2.2"), 10998));
				}
				lock (found) return found.Count > 0 && log.ToString().Contains("hello:stranger");
			}));
		}
		finder.StopSendReceive();
		Console.SetOut(output);

		Assert.Equal(new[] { "other 127.0.0.2" }, found);
		Assert.Equal(new[] { "other" }, finder.GetHostNames());
		Assert.Equal("other", finder.DefaultHostName);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void ServerSendsTextToConnectedClientsAndSaysWhenNoneGotIt()
	{
		NetworkUtility.LocalAddressOverride = IPAddress.Loopback;
		var errors = new StringWriter();
		Console.SetError(errors);
		// Disposed at once, now and then before its thread listens (so a hundred of them): the port stays free.
		for (int i = 0; i < 100; i++)
		{
			new NetworkServer(null).Dispose();
		}
		var server = new NetworkServer(null);
		Assert.False(server.Send("nobody\n"));
		// A client that leaves is dropped at its first failed write, so that failure is logged once.
		Connect().Close();
		Assert.True(WaitFor(delegate { server.Send("gone\n"); return errors.ToString() != ""; }));
		var logged = errors.ToString();
		var client = Connect();
		using (var reader = new StreamReader(client.GetStream()))
		{
			client.ReceiveTimeout = 5000;
			Assert.True(WaitFor(delegate { return server.Send("hello\n"); }));
			Assert.Equal("hello", reader.ReadLine());
			server.Dispose();
			Assert.Null(reader.ReadLine());
		}
		Assert.Throws<SocketException>(delegate { new TcpClient("127.0.0.1", NetworkServer.ServerPort); });
		Assert.Equal(logged, errors.ToString());
	}

	static TcpClient Connect()
	{
		TcpClient client = null;
		Assert.True(WaitFor(delegate
		{
			try { client = new TcpClient("127.0.0.1", NetworkServer.ServerPort); } catch (SocketException) { }
			return client != null;
		}));
		return client;
	}
}
