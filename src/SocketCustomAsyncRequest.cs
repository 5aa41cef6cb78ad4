/*
 * Two plain holders for socket work: StateObject pairs a socket with a fixed 48-byte receive
 * buffer and a StringBuilder that gathers received text, and ResolveState carries a host name with
 * its resolved address entry.
 */
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Net.Sockets;
using UnityEngine;

// State object for reading client data asynchronously

public class StateObject
{
    // Client socket.  
    public Socket workSocket = null;
    // Size of receive buffer.  
    public const int BufferSize = 48;
    // Receive buffer.  
    public byte[] buffer = new byte[BufferSize];
    // Received data string.  
    public StringBuilder sb = new StringBuilder();
}

/// <summary>
/// Keeps a host name with the IPHostEntry resolved for it; IPs stays null until something assigns
/// it.
/// </summary>
public class ResolveState
{
    private string hostName;
    private System.Net.IPHostEntry resolvedIPs;

    public ResolveState(string host)
    {
        this.hostName = host;
    }

    public System.Net.IPHostEntry IPs
    {
        get
        {
            return resolvedIPs;
        }
        set
        {
            resolvedIPs = value;
        }
    }

    public string host
    {
        get
        {
            return hostName;
        }
        set
        {
            hostName = value;
        }
    }
}
