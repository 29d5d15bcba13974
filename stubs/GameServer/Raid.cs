// The raids: the battle server's raid rooms, kept while this process runs.
// A find (0x1408, the raid type) makes a raid from a row of the game's RaidData table (data/source, read as the client's
// data): its fish (the friend's or the guild's, by the type) with that fish's HP (FishBaseData), level 1, found by the
// logged-in account at once (its first battle); the client is told by the find alert (0x1413) and the account's last find time (0x536) is kept.
// An account is a raid's member when it found or joined it (0x140A; a raid over or unknown answers NOT_EXIST_RAID); its
// battles are counted as the client asks (0x140C) and the damage that it sends (0x1410) goes to the raid that it is in until
// it goes out (0x140E). A raid runs BATTLE_SECONDS or until its HP is 0 (won); then its ranks are counted for RankSeconds,
// then its result stands: a member that did damage to a won raid has its rank by damage and may take its reward once (0x1406),
// which the server mails it (the rewards by rank that the operators set: RaidRewards.tsv).
// The lists (0x1400 running, 0x1402 over) hold the raids that the account is a member of, the running list also the friend raids
// (type 0) that its friends found (Friends.cs), which it may join; the rank list (0x1404) the members. Each member's damage goes to
// the raid's one HP, which each answer holds; the raid's end (won, or its time over: a timer, on no connection) is told to every member
// on the connection that it last sent a raid request on (0x1412).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Raid
    {
        public const int BATTLE_SECONDS = 7200, RANK_SECONDS = 600;   // as the client's Define.RAID_BATTLETIME, RAID_RANKTIME
        public static int RankSeconds = RANK_SECONDS;   // the time that the ranks are counted (tests may shorten it)
        const int BATTLE = 1, RANKING = 2, RESULT = 3;   // a raid's state as the client's lists read it
        const byte NOT_EXIST_RAID = 10, NOT_OVER_RAID = 14, NOT_WIN_RAID = 15, ALREADY_GET_REWARD_RAID = 16;   // the client's NetErr
        const int FIND_ALERT = 0x1413, END_ALERT = 0x1412, MAIL_RAID = 11;   // the client's eRegistItemType.RAID
        const int FRIEND = 0;   // the client's eRaidType.FRIEND

        class Member { public int Battles, Damage, Week; public bool Rewarded; public Connection Link; }   // Week: its damage this week (the world raid rank's)
        class Room
        {
            public long ID, Start, End;
            public int Type, Code, MaxHP, HP, Finder;
            public string FinderNick;
            public readonly Dictionary<int, Member> Members = new Dictionary<int, Member>();
            public Timer Clock;   // ends the raid when its battle time is over
        }
        static readonly List<Room> s_rooms = new List<Room>();
        static long s_lastID;
        static readonly Dictionary<int, long> s_in = new Dictionary<int, long>();   // the raid each account is in
        static readonly Dictionary<int, long> s_found = new Dictionary<int, long>();   // when each account last found a raid

        static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        static int State(Room r)
        {
            if (r.HP > 0 && Now < r.Start + BATTLE_SECONDS) return BATTLE;
            return Now < r.End + RankSeconds ? RANKING : RESULT;
        }

        static Room Find(long id) { return s_rooms.Find(r => r.ID == id); }

        // The raid's end told to each member on its connection (the current one after its answer), once.
        static void End(Room r)
        {
            if (r.Clock == null) return;
            r.Clock.Dispose();
            r.Clock = null;
            foreach (Member m in r.Members.Values)
                if (m.Link != null) m.Link.Alert(END_ALERT, new PacketWriter().Write(Answers.SUCCESS));
        }

        // The members by their damage, most first.
        static List<KeyValuePair<int, Member>> Ranking(Room r)
        {
            List<KeyValuePair<int, Member>> list = new List<KeyValuePair<int, Member>>(r.Members);
            list.Sort((x, y) => y.Value.Damage != x.Value.Damage ? y.Value.Damage.CompareTo(x.Value.Damage) : x.Key.CompareTo(y.Key));
            return list;
        }

        // The account's rank in a won raid that it did damage to; else 0.
        static int Result(Room r, int accID)
        {
            Member m;
            if (r.HP > 0 || !r.Members.TryGetValue(accID, out m) || m.Damage == 0) return 0;
            return Ranking(r).FindIndex(e => e.Key == accID) + 1;
        }

        // Each account's damage to all the raids this week, summed, most first (the world raid rank's records: Ranks.cs).
        public static List<KeyValuePair<int, long>> Damages()
        {
            Dictionary<int, long> sum = new Dictionary<int, long>();
            lock (s_rooms)
                foreach (Room r in s_rooms)
                    foreach (KeyValuePair<int, Member> m in r.Members)
                        if (m.Value.Week > 0) { long d; sum.TryGetValue(m.Key, out d); sum[m.Key] = d + m.Value.Week; }
            List<KeyValuePair<int, long>> list = new List<KeyValuePair<int, long>>(sum);
            list.Sort((x, y) => y.Value != x.Value ? y.Value.CompareTo(x.Value) : x.Key.CompareTo(y.Key));
            return list;
        }

        // A new week (Ranks.cs): no damage this week yet.
        public static void NewWeek() { lock (s_rooms) foreach (Room r in s_rooms) foreach (Member m in r.Members.Values) m.Week = 0; }

        // A raid as RaidInfo.UnPack reads it, for the account.
        static void Write(PacketWriter a, Room r, int accID)
        {
            Member m;
            if (!r.Members.TryGetValue(accID, out m)) m = new Member();   // a friend's raid not joined yet
            a.Write(r.ID).Write(r.Type).Write(State(r)).Write(Result(r, accID)).Write(r.Code).Write(1).Write(r.Start).Write(r.End)
                .Write(r.MaxHP).Write(r.HP).Write(r.Finder).Write(r.FinderNick).Write(m.Battles).Write(m.Damage);
        }

        public static void Register()
        {
            Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode = Answers.ByCode;
            byCode[0x536] = (q, a, s) =>   // BS_USER_LASTRAIDTIME: when the account last found a raid, and whether it has
            {
                long at;
                lock (s_rooms) { if (!s_found.TryGetValue(Answers.CurrentAccID, out at)) at = 0; }
                a.Write(Answers.SUCCESS).Write(at).Write(at == 0 ? 0 : 1);
            };
            byCode[0x1408] = (q, a, s) =>   // BS_RAID_FIND (the raid type): a raid made from a RaidData row, told by the find alert
            {
                int type = q.ReadInt(), me = Answers.CurrentAccID;
                List<int[]> rows = Table("RaidData");
                if (rows.Count == 0) { a.Write(NOT_EXIST_RAID); return; }
                int[] row = rows[new Random().Next(rows.Count)];
                int fish = row[type == 0 ? 1 : 4];
                int[] fishRow = Table("FishBaseData").Find(f => f[0] == fish);
                string nick = Answers.Users().Find(u => u.Key == me).Value;
                Room r;
                lock (s_rooms)
                {
                    r = new Room { ID = ++s_lastID, Type = type, Code = row[0], Finder = me, FinderNick = nick, Start = Now };
                    r.MaxHP = r.HP = fishRow == null ? 0 : fishRow[3];
                    r.End = r.Start + BATTLE_SECONDS;
                    r.Members[me] = new Member { Battles = 1, Link = Server.Current };   // the finder fights it at once
                    r.Clock = new Timer(_ => { lock (s_rooms) End(r); }, null, BATTLE_SECONDS * 1000, Timeout.Infinite);
                    s_rooms.Add(r);
                    s_in[me] = r.ID;
                    s_found[me] = r.Start;
                }
                a.Write(Answers.SUCCESS);
                Server.Current.Later(FIND_ALERT, new PacketWriter().Write(r.ID).Write(r.Type).Write(r.Code).Write(r.HP).Write(me).Write(nick));
            };
            byCode[0x140A] = (q, a, s) =>   // BS_RAID_JOIN (the raid's id): a running raid's HP
            {
                long id = q.ReadLong();
                int me = Answers.CurrentAccID;
                lock (s_rooms)
                {
                    Room r = Find(id);
                    if (r == null || State(r) != BATTLE) { a.Write(NOT_EXIST_RAID); return; }
                    if (!r.Members.ContainsKey(me)) r.Members[me] = new Member();
                    r.Members[me].Link = Server.Current;
                    s_in[me] = id;
                    a.Write(Answers.SUCCESS).Write(r.HP);
                }
            };
            byCode[0x140C] = (q, a, s) =>   // BS_RAID_BATTLECOUNT_DISCOUNT (the raid's id): one more battle of the member
            {
                long id = q.ReadLong();
                lock (s_rooms)
                {
                    Room r = Find(id);
                    Member m;
                    if (r == null || !r.Members.TryGetValue(Answers.CurrentAccID, out m)) { a.Write(NOT_EXIST_RAID); return; }
                    a.Write(Answers.SUCCESS).Write(++m.Battles);
                }
            };
            byCode[0x1410] = (q, a, s) =>   // BS_RAID_DAMAGE_SEND (the battle's damage): to the raid that the account is in
            {
                int damage = q.ReadInt(), me = Answers.CurrentAccID;
                lock (s_rooms)
                {
                    long id;
                    Room r = s_in.TryGetValue(me, out id) ? Find(id) : null;
                    if (r == null) { a.Write(NOT_EXIST_RAID); return; }
                    if (State(r) == BATTLE && damage > 0)
                    {
                        r.Members[me].Damage += damage;
                        r.Members[me].Week += damage;
                        r.Members[me].Link = Server.Current;
                        r.HP = Math.Max(0, r.HP - damage);
                        if (r.HP == 0) { r.End = Now; End(r); }
                    }
                    a.Write(Answers.SUCCESS).Write(r.HP);
                }
            };
            byCode[0x140E] = (q, a, s) =>   // BS_RAID_OUT: the account leaves the raid it is in
            {
                lock (s_rooms) s_in.Remove(Answers.CurrentAccID);
                a.Write(Answers.SUCCESS);
            };
            byCode[0x1400] = byCode[0x1402] = (q, a, s) =>   // BS_RAID_BATTLELIST, BS_RAID_ENDLIST: the account's raids running (its friends' too), over
            {
                bool over = q.Code == 0x1402;
                int me = Answers.CurrentAccID;
                lock (s_rooms)
                {
                    List<Room> list = s_rooms.FindAll(r => (r.Members.ContainsKey(me) || !over && r.Type == FRIEND && Friends.Are(me, r.Finder)) && (State(r) != BATTLE) == over);
                    a.Write(Answers.SUCCESS).Write((short)list.Count);
                    foreach (Room r in list)
                    {
                        Write(a, r, me);
                        if (over) a.Write(r.Members[me].Rewarded ? 1 : 0);
                    }
                }
            };
            byCode[0x1404] = (q, a, s) =>   // BS_RAID_BATTLERANKLIST (the raid's id): its members by damage (accID, rank, damage, nickname, level)
            {
                long id = q.ReadLong();
                List<KeyValuePair<int, string>> users = Answers.Users();
                lock (s_rooms)
                {
                    Room r = Find(id);
                    List<KeyValuePair<int, Member>> list = r == null ? new List<KeyValuePair<int, Member>>() : Ranking(r);
                    a.Write(Answers.SUCCESS).Write(id).Write((short)list.Count);
                    for (int i = 0; i < list.Count; i++)
                        a.Write(list[i].Key).Write(i + 1).Write((long)list[i].Value.Damage).Write(users.Find(u => u.Key == list[i].Key).Value).Write(Answers.LevelOf(list[i].Key));
                }
            };
            byCode[0x1406] = (q, a, s) =>   // BS_RAID_REWARD (the raid's id): a won raid's reward, once, after its ranks are counted
            {
                long id = q.ReadLong();
                int me = Answers.CurrentAccID;
                lock (s_rooms)
                {
                    Room r = Find(id);
                    Member m;
                    if (r == null || !r.Members.TryGetValue(me, out m)) a.Write(NOT_EXIST_RAID);
                    else if (State(r) != RESULT) a.Write(NOT_OVER_RAID);
                    else if (Result(r, me) == 0) a.Write(NOT_WIN_RAID);
                    else if (m.Rewarded) a.Write(ALREADY_GET_REWARD_RAID);
                    else
                    {
                        m.Rewarded = true;
                        string[] reward = Operators.Read("RaidRewards.tsv").Find(row => Result(r, me) <= int.Parse(row[0]));
                        if (reward != null) Mail.Send(me, MAIL_RAID, Code(reward[1]), int.Parse(reward[2]));
                        a.Write(Answers.SUCCESS);
                    }
                }
            };
        }

        // A table of the game's data (data/source/*/NAME.tsv, the nearest above the start folder): its rows' numbers, codes
        // written in letters ("OM001") as the client reads them; text cells are 0.
        static List<int[]> Table(string name)
        {
            List<int[]> rows = new List<int[]>();
            string file = null;
            foreach (string from in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo dir = new DirectoryInfo(from); dir != null && file == null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "data", "source", "commondata.assetbundle", name + ".tsv")))
                        file = Path.Combine(dir.FullName, "data", "source", "commondata.assetbundle", name + ".tsv");
            if (file == null) return rows;
            string[] lines = File.ReadAllLines(file);
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                rows.Add(Array.ConvertAll(lines[i].Split('\t'), Code));
            }
            return rows;
        }

        // A cell as a number: a code in letters is main * 100000 + sub * 10 (main from its two letters, base 16 from 'A').
        public static int Code(string cell)
        {
            int n;
            if (int.TryParse(cell, out n)) return n;
            if (cell.Length >= 5 && cell[0] >= 'A' && cell[0] <= 'P' && cell[1] >= 'A' && cell[1] <= 'P' && int.TryParse(cell.Substring(2), out n))
                return ((cell[0] - 'A') * 16 + (cell[1] - 'A')) * 100000 + n * 10;
            return 0;
        }
    }
}
