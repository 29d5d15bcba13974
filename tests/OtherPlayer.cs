// A second player beside the game in a test: its own connection to the server stand-in, speaking the client's packets
// (GameServer's PacketWriter), as another device's client would. It joins and logs in as a new guest and says who it is
// on its connection as the client's user info request does.
using System;
using System.Net.Sockets;
using GameServer;

public sealed class OtherPlayer : IDisposable
{
    readonly TcpClient m_client;
    readonly NetworkStream m_stream;
    public readonly int AccID;

    public OtherPlayer(int port, string nickname)
    {
        m_client = new TcpClient("127.0.0.1", port);
        m_stream = m_client.GetStream();
        // Bounds each wait in Next to 10 seconds without a packet.
        m_stream.ReadTimeout = 10000;
        // "other-" is 6 characters, so the key is the prefix and the whole nickname, cut to 15. A
        // 6-character nickname gives a 12-character key. The cut length never exceeds the string's
        // own length, so Substring cannot throw.
        string key = ("other-" + nickname).Substring(0, Math.Min(15, 6 + nickname.Length));   // as the client cuts a guest key
        Request(278, new PacketWriter().Write(nickname).WriteChar(key));   // the guest join
        PacketReader login = Request(276, new PacketWriter().Write(0).WriteChar(key));
        // The login answer's first byte is passed over; the account id follows it.
        login.ReadByte();
        AccID = login.ReadInt();
        Request(0x500, new PacketWriter().Write(AccID));   // the user info: this connection is the account's
    }

    public void Send(int code, PacketWriter body) { byte[] packet = body.ToPacket(code, 0); m_stream.Write(packet, 0, packet.Length); }

    // The next packet of the code, the others that come before it passed over (null: none within the read timeout).
    public PacketReader Next(int code)
    {
        // A NetworkStream read that times out throws IOException, so a silent server ends the wait
        // with null, as a closed stream does.
        try { for (PacketReader p; (p = PacketWriter.Read(m_stream)) != null; ) if (p.Code == code) return p; }
        catch (System.IO.IOException) { }
        return null;
    }

    // Sends the request and reads its answer (code + 1).
    public PacketReader Request(int code, PacketWriter body) { Send(code, body); return Next(code + 1); }

    public void Dispose() { m_client.Close(); }
}
