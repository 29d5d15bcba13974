// The marbles (jewels), the sockets of the equip items and the count of enchant jewels that each account holds,
// kept while this process runs. The lists (5888 marbles, 5896 sockets) answer the account asked for; the client's
// adds, updates and removes (5890..5894 marbles, 5898..5902 sockets) and the enchant jewel count (5904 asks, 5906 sets)
// are the logged-in account's. The client decides every outcome (socket colours, exp, composition) and sends the result.
using System.Collections.Generic;

namespace GameServer
{
    public static class Marbles
    {
        public class Marble { public long ID; public int Code, Exp; }
        public class Socket { public long ID, EquipID; public int Count; public int[] Color = new int[3]; public long[] MarbleID = new long[3]; }
        class Held { public readonly List<Marble> Marbles = new List<Marble>(); public readonly List<Socket> Sockets = new List<Socket>(); public int ExpMarbles; }
        static readonly Dictionary<int, Held> s_held = new Dictionary<int, Held>();

        static Held Of(int accID)
        {
            Held held;
            if (!s_held.TryGetValue(accID, out held)) s_held[accID] = held = new Held();
            return held;
        }

        public static List<Marble> MarblesOf(int accID) { lock (s_held) return new List<Marble>(Of(accID).Marbles); }
        public static List<Socket> SocketsOf(int accID) { lock (s_held) return new List<Socket>(Of(accID).Sockets); }
        public static int ExpMarblesOf(int accID) { lock (s_held) return Of(accID).ExpMarbles; }

        public static void Give(int accID, long id, int code, int exp) { lock (s_held) Of(accID).Marbles.Add(new Marble { ID = id, Code = code, Exp = exp }); }
        public static void GiveExpMarbles(int accID, int count) { lock (s_held) Of(accID).ExpMarbles += count; }
        public static void GiveSocket(int accID, Socket socket) { lock (s_held) Of(accID).Sockets.Add(socket); }

        static Marble ReadMarble(PacketReader q) { return new Marble { ID = q.ReadLong(), Code = q.ReadInt(), Exp = q.ReadInt() }; }
        static Socket ReadSocket(PacketReader q)
        {
            Socket s = new Socket { ID = q.ReadLong(), EquipID = q.ReadLong(), Count = q.ReadInt() };
            for (int i = 0; i < 3; i++) s.Color[i] = q.ReadInt();
            for (int i = 0; i < 3; i++) s.MarbleID[i] = q.ReadLong();
            return s;
        }

        // Runs a change on the logged-in account's holdings and answers success.
        static System.Action<PacketReader, PacketWriter, Server> Change(System.Action<PacketReader, Held> change)
        {
            return (q, a, s) => { lock (s_held) change(q, Of(Answers.CurrentAccID)); a.Write(Answers.SUCCESS); };
        }

        public static void Register(Dictionary<int, System.Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[5888] = (q, a, s) =>
            {
                int accID = q.ReadInt();
                a.Write(Answers.SUCCESS).Write(accID);
                lock (s_held)
                {
                    List<Marble> list = Of(accID).Marbles;
                    a.Write((short)list.Count);
                    foreach (Marble m in list) a.Write(m.ID).Write(m.Code).Write(m.Exp);
                }
            };
            byCode[5890] = Change((q, h) => { Marble m = ReadMarble(q); int i = h.Marbles.FindIndex(x => x.ID == m.ID); if (i >= 0) h.Marbles[i] = m; });
            byCode[5892] = Change((q, h) => h.Marbles.Add(ReadMarble(q)));
            byCode[5894] = Change((q, h) => { long id = q.ReadLong(); h.Marbles.RemoveAll(x => x.ID == id); });
            byCode[5896] = (q, a, s) =>
            {
                int accID = q.ReadInt();
                a.Write(Answers.SUCCESS).Write(accID);
                lock (s_held)
                {
                    List<Socket> list = Of(accID).Sockets;
                    a.Write((short)list.Count);
                    foreach (Socket k in list)
                    {
                        a.Write(k.ID).Write(k.EquipID).Write(k.Count);
                        foreach (int c in k.Color) a.Write(c);
                        foreach (long id in k.MarbleID) a.Write(id);
                    }
                }
            };
            byCode[5898] = Change((q, h) => { Socket k = ReadSocket(q); int i = h.Sockets.FindIndex(x => x.ID == k.ID); if (i >= 0) h.Sockets[i] = k; });
            byCode[5900] = Change((q, h) => h.Sockets.Add(ReadSocket(q)));
            byCode[5902] = Change((q, h) => { long id = q.ReadLong(); h.Sockets.RemoveAll(x => x.ID == id); });
            byCode[5904] = (q, a, s) => { a.Write(Answers.SUCCESS).Write(ExpMarblesOf(Answers.CurrentAccID)); };
            byCode[5906] = Change((q, h) => h.ExpMarbles = q.ReadInt());
        }
    }
}
