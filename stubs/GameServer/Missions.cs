// The story quest and the achievements that the server keeps for each player (one set an account): the client sends the
// quest's whole state (MyMissionData.Pack: code, count, state) whenever it changes, and each achievement it adds or updates;
// the lists answer what is kept (a new user: quest code 0, which the client takes as its first quest; no achievements).
// The day's and the week's missions are the server's choice: a new user gets the sets below, each list's last mission the
// "all done" one (its goal the count of the others, which the client counts); the client sends each one's count and state
// when they change (a race, a reward taken) and the lists answer them so.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GameServer
{
    public static class Missions
    {
        public class Mission { public int Code; public short Count, State; }
        public class Other : Mission { public short Max; public int RewardCode, RewardCount; }
        public class Kept
        {
            public Mission Quest = new Mission(); public readonly List<Mission> Achieves = new List<Mission>();
            public readonly List<Other> Daily = new List<Other>   // MG002 race once, MG007 all done; gold rewards
            { new Other { Code = 19800020, Max = 1, RewardCode = 20400010, RewardCount = 100 }, new Other { Code = 19800070, RewardCode = 20400010, RewardCount = 300 } };
            public readonly List<Other> Weekly = new List<Other>   // MG011 five daily missions done, MG014 all done
            { new Other { Code = 19800110, Max = 5, RewardCode = 20400010, RewardCount = 500 }, new Other { Code = 19800140, RewardCode = 20400010, RewardCount = 1000 } };
        }
        static readonly ConditionalWeakTable<Server, Kept> s_kept = new ConditionalWeakTable<Server, Kept>();   // the next new account's
        static readonly ConditionalWeakTable<Server, Dictionary<int, Kept>> s_accounts = new ConditionalWeakTable<Server, Dictionary<int, Kept>>();
        // The current account's set, else the set that the next new account takes.
        public static Kept Of(Server server)
        {
            Dictionary<int, Kept> all = s_accounts.GetValue(server, s => new Dictionary<int, Kept>()); Kept k;
            lock (all) return all.TryGetValue(Answers.CurrentAccID, out k) ? k : s_kept.GetValue(server, s => new Kept());
        }
        // The current account's set: a new account takes the next one.
        static Kept Mine(Server server)
        {
            Dictionary<int, Kept> all = s_accounts.GetValue(server, s => new Dictionary<int, Kept>()); Kept k;
            lock (all) if (!all.TryGetValue(Answers.CurrentAccID, out k)) { all[Answers.CurrentAccID] = k = Of(server); s_kept.Remove(server); }
            return k;
        }

        static Mission Read(PacketReader q) { return new Mission { Code = q.ReadInt(), Count = q.ReadShort(), State = q.ReadShort() }; }
        static void Write(PacketWriter a, Mission m) { a.Write(m.Code).Write(m.Count).Write(m.State); }

        public static void Register(Dictionary<int, System.Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0x900] = (q, a, s) => { Kept k = Mine(s); lock (k) { a.Write(Answers.SUCCESS); Write(a, k.Quest); } };
            byCode[0x902] = (q, a, s) => { Kept k = Mine(s); lock (k) k.Quest = Read(q); a.Write(Answers.SUCCESS); };
            byCode[0x908] = (q, a, s) =>
            {
                Kept k = Mine(s);
                lock (k) { a.Write(Answers.SUCCESS).Write((short)k.Achieves.Count); foreach (Mission m in k.Achieves) Write(a, m); }
            };
            RegisterOther(byCode, 0x90E, k => k.Daily);     // the day's: list 2318, extra info 2320, update 2322
            RegisterOther(byCode, 0x914, k => k.Weekly);    // the week's: 2324, 2326, 2328
            byCode[0x90A] = byCode[0x90C] = (q, a, s) =>
            {
                Mission m = Read(q); Kept k = Mine(s);
                lock (k) { k.Achieves.RemoveAll(x => x.Code == m.Code); k.Achieves.Add(m); }
                a.Write(Answers.SUCCESS);
            };
        }

        static void RegisterOther(Dictionary<int, System.Action<PacketReader, PacketWriter, Server>> byCode, int list, System.Func<Kept, List<Other>> of)
        {
            byCode[list] = (q, a, s) =>
            {
                Kept k = Mine(s);
                lock (k) { a.Write(Answers.SUCCESS).Write((short)of(k).Count); foreach (Other m in of(k)) Write(a, m); }
            };
            byCode[list + 2] = (q, a, s) =>
            {
                Kept k = Mine(s);
                lock (k)
                {
                    List<Other> all = of(k);
                    a.Write(Answers.SUCCESS).Write((short)(all.Count - 1));
                    for (int i = 0; i < all.Count - 1; i++) a.Write(all[i].Max).Write(all[i].RewardCode).Write(all[i].RewardCount);
                    a.Write(all[all.Count - 1].RewardCode).Write(all[all.Count - 1].RewardCount);
                }
            };
            byCode[list + 4] = (q, a, s) =>
            {
                Mission sent = Read(q); Kept k = Mine(s);
                lock (k) foreach (Other m in of(k)) if (m.Code == sent.Code) { m.Count = sent.Count; m.State = sent.State; }
                a.Write(Answers.SUCCESS);
            };
        }
    }
}
