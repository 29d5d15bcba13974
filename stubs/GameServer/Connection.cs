// One client connection of the stand-in. Packets go out whole, one at a time: the answers on the connection's own thread,
// a server's alerts (packets that answer no request) also from other threads; alerts queued by Later go out right after
// the answer being written, as a server sends its alerts after its answer.
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class Connection
    {
        readonly Stream m_stream;
        readonly List<byte[]> m_later = new List<byte[]>();
        bool m_closed;
        public int AccID;   // the account that this connection said it is (its login, or the first value of its server's init)

        public Connection(Stream stream) { m_stream = stream; }

        public void Later(int code, PacketWriter body) { lock (this) m_later.Add(body.ToPacket(code, 0)); }

        public void Send(int code, PacketWriter body) { Write(body.ToPacket(code, 0)); }

        // An alert: after the answer being written when this is the connection being answered (Server.Current), else at once.
        public void Alert(int code, PacketWriter body) { if (this == Server.Current) Later(code, body); else Send(code, body); }

        public void Answer(byte[] answer)
        {
            lock (this)
            {
                Write(answer);
                foreach (byte[] alert in m_later) Write(alert);
                m_later.Clear();
            }
        }

        public void Close() { lock (this) m_closed = true; }
        public bool Closed { get { return m_closed; } }

        void Write(byte[] packet)
        {
            lock (this)
            {
                if (m_closed) return;
                try { m_stream.Write(packet, 0, packet.Length); }
                catch (System.Exception e) when (e is IOException || e is System.ObjectDisposedException) { m_closed = true; }
            }
        }
    }
}
