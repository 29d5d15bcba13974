// One TCP connection to one of the game's servers (NetworkManager.GetSocketInstance). Connecting and
// sending are asked from the frame loop; a reader thread cuts the stream into packets (CMsg's framing)
// and queues them for the frame loop, which dispatches them.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

public class NetSocket
{
    const float CONNECT_TIMEOUT = 10f;
    /// <summary>
    /// Largest body length a header may give: 16 * 1024 * 1024 = 16777216 bytes. A negative or
    /// larger length ends ReadLoop, which then flags the connection lost if it is still the current
    /// one.
    /// </summary>
    const int MAX_BODY = 16 * 1024 * 1024;

    public SeverType ConnectServerType { get; private set; }
    public NetworkState State { get; set; }
    public string IP;
    public int Port;
    public bool HasAddress { get { return !string.IsNullOrEmpty(IP) && Port > 0; } }

    TcpClient m_client;
    NetworkStream m_stream;
    Task m_connect;
    float m_connectStart;
    /// <summary>
    /// Set by the reader thread or by a failed Send and read by Poll on the frame loop, so it is
    /// volatile.
    /// </summary>
    volatile bool m_lost;
    /// <summary>
    /// Filled by the reader thread and emptied by TryReceive on the frame loop. Each entry is one
    /// whole packet, header included.
    /// </summary>
    readonly ConcurrentQueue<byte[]> m_received = new ConcurrentQueue<byte[]>();

    public NetSocket(SeverType type) { ConnectServerType = type; }

    public void Connect(float now)
    {
        // The old client is dropped first. Its reader thread compares against m_client at the end,
        // so it cannot flag the new connection as lost.
        Close();
        m_lost = false;
        m_client = new TcpClient { NoDelay = true };
        m_connect = m_client.ConnectAsync(IP, Port);
        m_connectStart = now;
        State = NetworkState.CONNECTING;
    }

    // Advances a pending connect and notices a lost connection. Returns true when the state changed.
    public bool Poll(float now)
    {
        NetworkState before = State;
        if (State == NetworkState.CONNECTING && m_connect != null)
        {
            // A faulted or cancelled connect also counts as IsCompleted. Only RanToCompletion
            // opens the stream; the others fall to the branch below.
            if (m_connect.IsCompleted && m_connect.Status == TaskStatus.RanToCompletion)
            {
                m_stream = m_client.GetStream();
                // The thread keeps its own reference, so replacing m_client later does not change
                // which connection it reads.
                TcpClient client = m_client;
                Thread reader = new Thread(() => ReadLoop(client)) { IsBackground = true, Name = "NetSocket " + ConnectServerType };
                reader.Start();
                // Only the login server is READY at once. The others stay CONNECTED until State is
                // set from outside.
                State = ConnectServerType == SeverType.LOGIN ? NetworkState.READY : NetworkState.CONNECTED;
            }
            else if (m_connect.IsCompleted || now - m_connectStart > CONNECT_TIMEOUT)
            {
                Close();
                State = NetworkState.DISCONNECTED;
            }
        }
        else if (m_lost && (State == NetworkState.CONNECTED || State == NetworkState.READY))
        {
            Close();
            State = NetworkState.DISCONNECTED;
        }
        return before != State;
    }

    public bool Send(byte[] packet)
    {
        try { m_stream.Write(packet, 0, packet.Length); return true; }
        catch (Exception) { m_lost = true; return false; }
    }

    public bool TryReceive(out byte[] packet) { return m_received.TryDequeue(out packet); }

    public void Close()
    {
        if (m_client != null) { try { m_client.Close(); } catch (Exception) { } }
        m_client = null;
        m_stream = null;
        m_connect = null;
    }

    void ReadLoop(TcpClient client)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            byte[] header = new byte[CMsg.HEADER_SIZE];
            while (true)
            {
                if (!ReadFully(stream, header, 0, header.Length)) break;
                // Bytes 8 to 11 of the header hold the body length, little-endian. A body of 20
                // gives a packet of HEADER_SIZE + 20 bytes, with the header copied in first.
                int body = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(header, 8, 4));
                if (body < 0 || body > MAX_BODY) break;
                byte[] packet = new byte[CMsg.HEADER_SIZE + body];
                Buffer.BlockCopy(header, 0, packet, 0, header.Length);
                if (!ReadFully(stream, packet, CMsg.HEADER_SIZE, body)) break;
                m_received.Enqueue(packet);
            }
        }
        catch (Exception) { }
        if (client == m_client) m_lost = true;
    }

    static bool ReadFully(NetworkStream stream, byte[] buffer, int offset, int count)
    {
        while (count > 0)
        {
            int n = stream.Read(buffer, offset, count);
            // Read answers 0 when the peer has closed the connection, and that ends the loop.
            if (n <= 0) return false;
            offset += n;
            count -= n;
        }
        return true;
    }
}
