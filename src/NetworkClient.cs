/*
 * Declares an empty NetworkClient class with no members or behavior.
 */
using System.Net.Sockets;

public class NetworkClient
{
}
