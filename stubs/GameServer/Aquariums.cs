// The aquariums that the server keeps for its player (one list a server): a new user's first aquarium is open
// and main, the next is locked (state 2, for sale) until bought. The client sends an aquarium's whole state (MyAquairiumInfo.Pack)
// whenever it changes it (bought, upgraded, points, reward taken), and the list answer gives back what is kept.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GameServer
{
    public static class Aquariums
    {
        public const int MAIN = 1;
        public class Aquarium { public int ID, Code, Points, Upgrades, RewardLevel; public byte State; public long Time; }
        static readonly ConditionalWeakTable<Server, List<Aquarium>> s_kept = new ConditionalWeakTable<Server, List<Aquarium>>();

        // EB001 (main 65, sub 1) and EB002, as the client packs codes.
        public static List<Aquarium> Of(Server server)
        {
            return s_kept.GetValue(server, s => new List<Aquarium> { new Aquarium { ID = MAIN, Code = 6500010 }, new Aquarium { ID = 2, Code = 6500020, State = 2 } });
        }

        public static void Register(Dictionary<int, System.Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0x700] = (q, a, s) =>
            {
                List<Aquarium> list = Of(s);
                lock (list)
                {
                    a.Write(Answers.SUCCESS).Write((short)list.Count);
                    foreach (Aquarium k in list) a.Write(k.ID).Write(k.State).Write(k.Code).Write(k.Points).Write(k.Upgrades).Write(k.RewardLevel).Write(k.Time);
                }
            };
            byCode[0x702] = (q, a, s) =>
            {
                Aquarium sent = new Aquarium { ID = q.ReadInt(), State = q.ReadByte(), Code = q.ReadInt(), Points = q.ReadInt(), Upgrades = q.ReadInt(), RewardLevel = q.ReadInt(), Time = q.ReadLong() };
                List<Aquarium> list = Of(s);
                lock (list) { list.RemoveAll(k => k.ID == sent.ID); list.Add(sent); list.Sort((x, y) => x.ID.CompareTo(y.ID)); }
                a.Write(Answers.SUCCESS);
            };
        }
    }
}
