// The guilds, kept while this process runs: a guild is made with the name and mark that its master sent (a new guild:
// level 1, the first of the game's guild level table, and the game's first member limit, 10), joined by a request that its master
// allows, and keeps the notice, intro, mark, gold, exp and member positions that its members send. The user info answers each
// account's guild and position (Answers.UserInfo); each account's guild skill levels and contribution are kept as the client sends them.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Guild
    {
        public const byte ETC_FAIL = 0, NAME_TAKEN = 4, ALREADY_JOINED = 5, MASTER_OUT = 6, FULL = 7, NOT_FOUND = 8;
        public const short NORMAL = 0, SUBMASTER = 1, MASTER = 2;
        public const int FIRST_LEVEL = 1, FIRST_MAX_MEMBERS = 10, SKILLS = 8;

        public class Info
        {
            public int ID, Mark, Level = FIRST_LEVEL, MaxMembers = FIRST_MAX_MEMBERS, Gold, Exp;
            public string Name, Notice = "", Intro = "";
            public readonly Dictionary<int, short> Members = new Dictionary<int, short>();   // account id: position
            public readonly List<int> Waiting = new List<int>();                             // the accounts that asked to join
            public int Master { get { foreach (var m in Members) if (m.Value == MASTER) return m.Key; return 0; } }
        }

        static readonly List<Info> s_guilds = new List<Info>();
        static int s_lastID;
        static readonly Dictionary<int, int> s_donations = new Dictionary<int, int>();   // account id: gold given to its guild
        static readonly Dictionary<int, int> s_contributions = new Dictionary<int, int>();
        static readonly Dictionary<int, int[]> s_skills = new Dictionary<int, int[]>();

        public static Info Find(int id) { lock (s_guilds) return s_guilds.Find(g => g.ID == id); }
        public static Info Of(int accID) { lock (s_guilds) return s_guilds.Find(g => g.Members.ContainsKey(accID)); }
        public static int IdOf(int accID) { Info g = Of(accID); return g == null ? 0 : g.ID; }
        public static short PositionOf(int accID) { Info g = Of(accID); return g == null ? NORMAL : g.Members[accID]; }
        public static int[] SkillsOf(int accID) { lock (s_skills) { int[] s; if (!s_skills.TryGetValue(accID, out s)) s_skills[accID] = s = new int[SKILLS]; return s; } }

        // Makes a guild with its master (NAME_TAKEN, ALREADY_JOINED: none made).
        public static byte Create(int master, string name, int mark, out Info guild)
        {
            lock (s_guilds)
            {
                guild = null;
                if (Of(master) != null) return ALREADY_JOINED;
                if (s_guilds.Exists(g => g.Name == name)) return NAME_TAKEN;
                guild = new Info { ID = ++s_lastID, Name = name, Mark = mark };
                guild.Members[master] = MASTER;
                s_guilds.Add(guild);
                return Answers.SUCCESS;
            }
        }

        // An account asks to join a guild: its master sees it in the join list.
        public static byte Ask(int accID, int guildID)
        {
            lock (s_guilds)
            {
                Info g = Find(guildID);
                if (g == null) return NOT_FOUND;
                if (Of(accID) != null) return ALREADY_JOINED;
                if (!g.Waiting.Contains(accID)) g.Waiting.Add(accID);
                return Answers.SUCCESS;
            }
        }

        // The guilds by exp, the most first (the rank is the place in it).
        static List<Info> Ranked() { lock (s_guilds) { List<Info> list = new List<Info>(s_guilds); list.Sort((x, y) => x.Exp != y.Exp ? y.Exp.CompareTo(x.Exp) : x.ID.CompareTo(y.ID)); return list; } }
        static int RankOf(Info g) { return Ranked().IndexOf(g) + 1; }

        // GuildListData.UnPack a guild (id, members, member limit, name, level, rank, mark).
        static void ListGuild(PacketWriter a, Info g) { a.Write(g.ID).Write(g.Members.Count).Write(g.MaxMembers).Write(g.Name).Write(g.Level).Write(RankOf(g)).Write(g.Mark); }
        static void ListGuilds(PacketWriter a, List<Info> list) { a.Write(Answers.SUCCESS).Write((short)list.Count); foreach (Info g in list) ListGuild(a, g); }

        static string Nick(int accID) { return Answers.Users().Find(u => u.Key == accID).Value; }
        static int Get(Dictionary<int, int> d, int accID) { lock (d) { int v; return d.TryGetValue(accID, out v) ? v : 0; } }

        public static void Register()
        {
            var byCode = Answers.ByCode;
            byCode[0xA00] = (q, a, s) =>   // the guild list: offset (the guilds already listed), count
            {
                int offset = Math.Max(0, q.ReadInt()), count = q.ReadInt();
                List<Info> list = Ranked();
                ListGuilds(a, list.GetRange(Math.Min(offset, list.Count), Math.Max(0, Math.Min(count, list.Count - offset))));
            };
            byCode[0xA06] = (q, a, s) => { string text = q.ReadString(); ListGuilds(a, Ranked().FindAll(g => g.Name.Contains(text))); };   // the search by name
            byCode[0xA02] = (q, a, s) =>   // create: name, mark; answers the new guild's id
            {
                string name = q.ReadString(); int mark = q.ReadInt();
                Info g;
                byte result = Create(Answers.CurrentAccID, name, mark, out g);
                a.Write(result);
                if (g != null) a.Write(g.ID);
            };
            byCode[0xA04] = (q, a, s) =>   // GuildInfoData.UnPack
            {
                Info g = Find(q.ReadInt());
                if (g == null) { a.Write(NOT_FOUND); return; }
                a.Write(Answers.SUCCESS).Write(g.Name).Write(g.Level).Write(g.Members.Count).Write(g.MaxMembers).Write(g.Gold).Write(g.Master).Write(Nick(g.Master))
                    .Write(g.Intro).Write(g.Notice).Write(RankOf(g)).Write(g.Exp).Write(g.Mark);
            };
            byCode[0xA08] = (q, a, s) => a.Write(Ask(Answers.CurrentAccID, q.ReadInt()) == Answers.SUCCESS ? Answers.SUCCESS : (byte)2);   // join: asked (else VFAIL)
            byCode[0xA0A] = (q, a, s) =>   // out: a master leaves only a guild of its own alone (the guild goes with it)
            {
                int me = Answers.CurrentAccID;
                lock (s_guilds)
                {
                    Info g = Find(q.ReadInt());
                    if (g == null || !g.Members.ContainsKey(me)) { a.Write(NOT_FOUND); return; }
                    if (g.Members[me] == MASTER && g.Members.Count > 1) { a.Write(MASTER_OUT); return; }
                    g.Members.Remove(me);
                    if (g.Members.Count == 0) s_guilds.Remove(g);
                }
                lock (s_donations) s_donations.Remove(me);
                a.Write(Answers.SUCCESS);
            };
            byCode[0xA0C] = (q, a, s) =>   // GuildMemberListData.UnPack a member (id, nickname, level, gold given, position, last access)
            {
                Info g = Find(q.ReadInt());
                List<KeyValuePair<int, short>> members;
                lock (s_guilds) members = g == null ? new List<KeyValuePair<int, short>>() : new List<KeyValuePair<int, short>>(g.Members);
                a.Write(Answers.SUCCESS).Write((short)members.Count);
                foreach (var m in members)
                {
                    DateTime at = Answers.LastAccess(m.Key);
                    a.Write(m.Key).Write(Nick(m.Key)).Write(Answers.LevelOf(m.Key)).Write(Get(s_donations, m.Key)).Write(m.Value)
                        .Write((short)at.Year).Write((short)at.Month).Write((short)at.Day).Write((short)at.Hour);
                }
            };
            byCode[0xA0E] = (q, a, s) => { Info g = Find(q.ReadInt()); int acc = q.ReadInt(); lock (s_guilds) if (g != null) g.Members.Remove(acc); a.Write(Answers.SUCCESS); };   // kick out
            byCode[0xA10] = (q, a, s) =>   // the join list: UserSimpleData a user
            {
                Info g = Find(q.ReadInt());
                List<int> waiting;
                lock (s_guilds) waiting = g == null ? new List<int>() : new List<int>(g.Waiting);
                a.Write(Answers.SUCCESS).Write((short)waiting.Count);
                foreach (int acc in waiting) Friends.User(a, new KeyValuePair<int, string>(acc, Nick(acc)));
            };
            byCode[0xA12] = (q, a, s) =>   // allow: accID, guildID (FULL at the member limit, ALREADY_JOINED when it joined another)
            {
                int acc = q.ReadInt();
                lock (s_guilds)
                {
                    Info g = Find(q.ReadInt());
                    if (g == null) { a.Write(NOT_FOUND); return; }
                    g.Waiting.Remove(acc);
                    if (Of(acc) != null) { a.Write(ALREADY_JOINED); return; }
                    if (g.Members.Count >= g.MaxMembers) { a.Write(FULL); return; }
                    g.Members[acc] = NORMAL;
                }
                a.Write(Answers.SUCCESS);
            };
            byCode[0xA14] = (q, a, s) => { int acc = q.ReadInt(); Info g = Find(q.ReadInt()); lock (s_guilds) if (g != null) g.Waiting.Remove(acc); a.Write(Answers.SUCCESS); };   // reject
            byCode[0xA1A] = (q, a, s) => { Info g = Find(q.ReadInt()); string text = q.ReadString(); if (g != null) g.Notice = text; a.Write(Answers.SUCCESS); };
            byCode[0xA1C] = (q, a, s) => { Info g = Find(q.ReadInt()); string text = q.ReadString(); if (g != null) g.Intro = text; a.Write(Answers.SUCCESS); };
            byCode[0xA1E] = (q, a, s) => { Info g = Find(q.ReadInt()); int mark = q.ReadInt(); if (g != null) g.Mark = mark; a.Write(Answers.SUCCESS); };
            byCode[0xA22] = (q, a, s) =>   // gold given by the logged-in member to its guild
            {
                int me = Answers.CurrentAccID, gold = q.ReadInt();
                Info g = Of(me);
                if (g == null) { a.Write(NOT_FOUND); return; }
                lock (s_guilds) g.Gold += gold;
                lock (s_donations) s_donations[me] = Get(s_donations, me) + gold;
                a.Write(Answers.SUCCESS);
            };
            byCode[0xA24] = (q, a, s) => { Info g = Find(q.ReadInt()); int gold = q.ReadInt(); lock (s_guilds) if (g != null) g.Gold -= gold; a.Write(Answers.SUCCESS); };
            byCode[0xA26] = (q, a, s) =>   // a member's position: guildID, accID, position
            {
                Info g = Find(q.ReadInt()); int acc = q.ReadInt(); short position = q.ReadShort();
                lock (s_guilds) { if (g == null || !g.Members.ContainsKey(acc)) { a.Write(ETC_FAIL); return; } g.Members[acc] = position; }
                a.Write(Answers.SUCCESS);
            };
            byCode[0xA2A] = (q, a, s) =>   // the master's place goes to a member; the master becomes a member
            {
                Info g = Find(q.ReadInt()); int acc = q.ReadInt();
                lock (s_guilds) { if (g == null || !g.Members.ContainsKey(acc)) { a.Write(ETC_FAIL); return; } g.Members[g.Master] = NORMAL; g.Members[acc] = MASTER; }
                a.Write(Answers.SUCCESS);
            };
            byCode[0xA2C] = (q, a, s) => { Info g = Of(Answers.CurrentAccID); int exp = q.ReadInt(); lock (s_guilds) if (g != null) g.Exp += exp; a.Write(Answers.SUCCESS); };
            byCode[0xA2E] = (q, a, s) => { Info g = Find(q.ReadInt()); int more = q.ReadInt(); if (g == null) { a.Write(NOT_FOUND); return; } lock (s_guilds) g.MaxMembers += more; a.Write(Answers.SUCCESS); };
            byCode[0x52A] = (q, a, s) => { a.Write(Answers.SUCCESS); foreach (int level in SkillsOf(Answers.CurrentAccID)) a.Write(level); };   // the guild skills' levels
            byCode[0x52C] = (q, a, s) => { int[] skills = SkillsOf(Answers.CurrentAccID); int i = q.ReadInt(); lock (s_skills) if (i >= 0 && i < SKILLS) skills[i]++; a.Write(Answers.SUCCESS); };
            byCode[0x52E] = (q, a, s) => a.Write(Answers.SUCCESS).Write(Get(s_contributions, Answers.CurrentAccID));   // the contribution
            byCode[0x53C] = (q, a, s) =>   // contribution added: the sum
            {
                int me = Answers.CurrentAccID, sum;
                lock (s_contributions) s_contributions[me] = sum = Get(s_contributions, me) + q.ReadInt();
                a.Write(Answers.SUCCESS).Write(sum);
            };
        }
    }
}
