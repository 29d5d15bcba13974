// The aquariums and the fish in them that the server keeps for each account (the logged-in one's): a new user's first
// aquarium is open and main, the next is locked (state 2, for sale) until bought. The client sends an aquarium's whole
// state (MyAquairiumInfo.Pack) whenever it changes it (bought, upgraded, points, reward taken), a fish whole
// (AquariumFishData.Pack) when it keeps it or feeds it, the fish's id when it takes it out; the list answers give back
// what is kept, and a visitor is answered another account's aquarium with its fish.
using System.Collections.Generic;

namespace GameServer
{
    public static class Aquariums
    {
        public const int MAIN = 1;
        public class Aquarium { public int ID, Code, Points, Upgrades, RewardLevel; public byte State; public long Time; }
        public class Fish { public long ID, FedTime; public int AquID, Code, Length, Weight, Feedings; public short Grade; public byte Upgraded; }
        static readonly Dictionary<int, List<Aquarium>> s_aquariums = new Dictionary<int, List<Aquarium>>();
        static readonly Dictionary<int, List<Fish>> s_fish = new Dictionary<int, List<Fish>>();

        // EB001 (main 65, sub 1) and EB002, as the client packs codes.
        public static List<Aquarium> Of(int accID)
        {
            lock (s_aquariums)
            {
                List<Aquarium> list;
                if (!s_aquariums.TryGetValue(accID, out list))
                    s_aquariums[accID] = list = new List<Aquarium> { new Aquarium { ID = MAIN, Code = 6500010 }, new Aquarium { ID = 2, Code = 6500020, State = 2 } };
                return list;
            }
        }

        public static List<Fish> FishOf(int accID)
        {
            lock (s_fish)
            {
                List<Fish> list;
                if (!s_fish.TryGetValue(accID, out list)) s_fish[accID] = list = new List<Fish>();
                return list;
            }
        }

        static Fish ReadFish(PacketReader q)
        {
            return new Fish { ID = q.ReadLong(), AquID = q.ReadInt(), Code = q.ReadInt(), Grade = q.ReadShort(), Length = q.ReadInt(), Weight = q.ReadInt(), Upgraded = q.ReadByte(), Feedings = q.ReadInt(), FedTime = q.ReadLong() };
        }

        static void WriteFish(PacketWriter a, List<Fish> list)
        {
            a.Write((short)list.Count);
            foreach (Fish f in list) a.Write(f.ID).Write(f.AquID).Write(f.Code).Write(f.Grade).Write(f.Length).Write(f.Weight).Write(f.Upgraded).Write(f.Feedings).Write(f.FedTime);
        }

        public static void Register(Dictionary<int, System.Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0x700] = (q, a, s) =>
            {
                List<Aquarium> list = Of(Answers.CurrentAccID);
                lock (list)
                {
                    a.Write(Answers.SUCCESS).Write((short)list.Count);
                    foreach (Aquarium k in list) a.Write(k.ID).Write(k.State).Write(k.Code).Write(k.Points).Write(k.Upgrades).Write(k.RewardLevel).Write(k.Time);
                }
            };
            byCode[0x702] = (q, a, s) =>
            {
                Aquarium sent = new Aquarium { ID = q.ReadInt(), State = q.ReadByte(), Code = q.ReadInt(), Points = q.ReadInt(), Upgrades = q.ReadInt(), RewardLevel = q.ReadInt(), Time = q.ReadLong() };
                List<Aquarium> list = Of(Answers.CurrentAccID);
                lock (list) { list.RemoveAll(k => k.ID == sent.ID); list.Add(sent); list.Sort((x, y) => x.ID.CompareTo(y.ID)); }
                a.Write(Answers.SUCCESS);
            };
            byCode[0x708] = (q, a, s) =>   // the fish kept in all the account's aquariums
            {
                List<Fish> list = FishOf(Answers.CurrentAccID);
                lock (list) WriteFish(a.Write(Answers.SUCCESS), list);
            };
            byCode[0x70A] = byCode[0x70C] = (q, a, s) =>   // a fish kept (added) or fed (updated): kept as sent
            {
                Fish sent = ReadFish(q);
                List<Fish> list = FishOf(Answers.CurrentAccID);
                lock (list) { list.RemoveAll(f => f.ID == sent.ID); list.Add(sent); }
                a.Write(Answers.SUCCESS);
            };
            byCode[0x70E] = (q, a, s) =>   // a fish taken out
            {
                long id = q.ReadLong();
                List<Fish> list = FishOf(Answers.CurrentAccID);
                lock (list) list.RemoveAll(f => f.ID == id);
                a.Write(Answers.SUCCESS);
            };
            byCode[0x710] = (q, a, s) =>   // another account's aquarium (OtherUserAquariumInfo.UnPack): its code, upgrades and fish
            {
                int accID = q.ReadInt(), aquID = q.ReadInt();
                List<Aquarium> kept = Of(accID);
                Aquarium aquarium;
                lock (kept) aquarium = kept.Find(k => k.ID == aquID);
                if (aquarium == null) { a.Write((byte)0); return; }
                List<Fish> fish = FishOf(accID);
                lock (fish) WriteFish(a.Write(Answers.SUCCESS).Write(aquarium.Code).Write(aquarium.Upgrades), fish.FindAll(f => f.AquID == aquID));
            };
        }
    }
}
