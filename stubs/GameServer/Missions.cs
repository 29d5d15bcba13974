// The story quest and the achievements that the server keeps for its player (one set a server): the client sends the
// quest's whole state (MyMissionData.Pack: code, count, state) whenever it changes, and each achievement it adds or updates;
// the lists answer what is kept (a new user: quest code 0, which the client takes as its first quest; no achievements).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GameServer
{
    public static class Missions
    {
        public class Mission { public int Code; public short Count, State; }
        public class Kept { public Mission Quest = new Mission(); public readonly List<Mission> Achieves = new List<Mission>(); }
        static readonly ConditionalWeakTable<Server, Kept> s_kept = new ConditionalWeakTable<Server, Kept>();
        public static Kept Of(Server server) { return s_kept.GetValue(server, s => new Kept()); }

        static Mission Read(PacketReader q) { return new Mission { Code = q.ReadInt(), Count = q.ReadShort(), State = q.ReadShort() }; }
        static void Write(PacketWriter a, Mission m) { a.Write(m.Code).Write(m.Count).Write(m.State); }

        public static void Register(Dictionary<int, System.Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0x900] = (q, a, s) => { Kept k = Of(s); lock (k) { a.Write(Answers.SUCCESS); Write(a, k.Quest); } };
            byCode[0x902] = (q, a, s) => { Kept k = Of(s); lock (k) k.Quest = Read(q); a.Write(Answers.SUCCESS); };
            byCode[0x908] = (q, a, s) =>
            {
                Kept k = Of(s);
                lock (k) { a.Write(Answers.SUCCESS).Write((short)k.Achieves.Count); foreach (Mission m in k.Achieves) Write(a, m); }
            };
            byCode[0x90A] = byCode[0x90C] = (q, a, s) =>
            {
                Mission m = Read(q); Kept k = Of(s);
                lock (k) { k.Achieves.RemoveAll(x => x.Code == m.Code); k.Achieves.Add(m); }
                a.Write(Answers.SUCCESS);
            };
        }
    }
}
