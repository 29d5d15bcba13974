// The championship: the battle server's championship as the game's operators set it, read from Championship.txt (a
// file beside this one, copied beside the program) at the stand-in's start, which is the championship's start (to the minute).
// The info (0x1200: id, title, start, stage, the time until the results are final) and the match games (0x1202: ChampionShipMatchGame
// as the client reads it) answer it. An account enters the match game running now by the server's clock (0x120C) and leaves it
// (0x120E); each account's best record in a match game is kept as its client sends it (0x1208; the rule says which is better), a new
// best told to every account in it (0x1214). The best record (0x120A), the account's own (0x1206), a match game's ranks (0x1204:
// accID, rank, record, nickname, level) and the account's own result (0x1212; none: result 0) come from these records; when a match
// game's time is over, each account still in it is told (0x1211) and is in it no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Championship
    {
        const int SMALLFISH = 2, REWARDS = 6;   // the rule whose smaller record is better; the reward lines of a match game
        const int END_ALERT = 0x1211, BEST_ALERT = 0x1214;

        class Match
        {
            public int ID, Number, Rest, Time, Fish, Rule, Fee, MinLevel, MaxLevel;
            public int[] Rewards = new int[REWARDS * 5];
            public readonly Dictionary<int, long> Records = new Dictionary<int, long>();
        }
        class Player { public Match Match; public Connection Link; }

        static int s_id, s_stage, s_result;
        static string s_title;
        static readonly List<Match> s_matches = new List<Match>();
        static readonly Dictionary<int, Player> s_in = new Dictionary<int, Player>();   // the match game each account is in
        static DateTime s_start;
        static Timer s_clock;

        // The championship's start (UTC, to the minute, as the client is told it): the stand-in's start (tests may move it).
        public static DateTime Start { get { return s_start; } set { s_start = value.AddTicks(-(value.Ticks % TimeSpan.TicksPerMinute)); } }

        // A match game's start and end by the server's clock: each after the one before it and its own rest.
        static DateTime StartOf(Match m)
        {
            DateTime at = Start;
            foreach (Match each in s_matches) { at = at.AddMinutes(each.Rest); if (each == m) break; at = at.AddMinutes(each.Time); }
            return at;
        }
        static DateTime EndOf(Match m) { return StartOf(m).AddMinutes(m.Time); }

        static void Read(string file)
        {
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] cells = line.Split('\t');
                if (line.StartsWith("#") || cells.Length < 2) continue;
                if (cells[0] == "id") s_id = int.Parse(cells[1]);
                else if (cells[0] == "title") s_title = cells[1];
                else if (cells[0] == "stage") s_stage = int.Parse(cells[1]);
                else if (cells[0] == "result") s_result = int.Parse(cells[1]);
                else if (cells[0] == "match")
                {
                    int[] v = Array.ConvertAll(cells, Raid.Code);
                    Match m = new Match { ID = v[1], Number = v[2], Rest = v[3], Time = v[4], Fish = v[5], Rule = v[6], Fee = v[7], MinLevel = v[8], MaxLevel = v[9] };
                    Array.Copy(v, 10, m.Rewards, 0, Math.Min(m.Rewards.Length, v.Length - 10));
                    s_matches.Add(m);
                }
            }
        }

        static bool Better(Match m, long record, long than) { return m.Rule == SMALLFISH ? record < than : record > than; }

        // A match game's records, best first, as (account id, record); none for no match game.
        static List<KeyValuePair<int, long>> Ranking(Match m)
        {
            List<KeyValuePair<int, long>> list = m == null ? new List<KeyValuePair<int, long>>() : new List<KeyValuePair<int, long>>(m.Records);
            list.Sort((x, y) => x.Value != y.Value ? (Better(m, x.Value, y.Value) ? -1 : 1) : x.Key.CompareTo(y.Key));
            return list;
        }

        static PacketWriter Result(PacketWriter a, List<KeyValuePair<int, long>> ranking, int i)
        {
            string nick = Answers.Users().Find(u => u.Key == ranking[i].Key).Value;
            return a.Write(ranking[i].Key).Write(i + 1).Write(ranking[i].Value).Write(nick).Write(Answers.LevelOf(ranking[i].Key));
        }

        static Match Find(int id) { return s_matches.Find(m => m.ID == id); }
        static Match Mine() { Player p; return s_in.TryGetValue(Answers.CurrentAccID, out p) ? p.Match : null; }

        // Each account in a match game whose time is over is told so and is in it no more.
        static void Tick(object state)
        {
            lock (s_matches)
                foreach (KeyValuePair<int, Player> p in new List<KeyValuePair<int, Player>>(s_in))
                    if (EndOf(p.Value.Match) <= DateTime.UtcNow)
                    {
                        s_in.Remove(p.Key);
                        p.Value.Link.Send(END_ALERT, new PacketWriter().Write(Answers.SUCCESS).Write(p.Value.Match.ID));
                    }
        }

        public static void Register()
        {
            Read(Path.Combine(AppContext.BaseDirectory, "Championship.txt"));
            Start = DateTime.UtcNow;
            s_clock = new Timer(Tick, null, 1000, 1000);
            Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode = Answers.ByCode;
            byCode[0x1200] = (q, a, s) =>   // BS_CHAMPIONSHIP_INFO (ChampionShipData.UnPack): none held, result 0
            {
                if (s_matches.Count == 0) { a.Write((byte)0); return; }
                DateTime at = Start;
                a.Write(Answers.SUCCESS).Write(s_id).Write(s_title).Write((short)at.Year).Write((short)at.Month).Write((short)at.Day).Write((short)at.Hour).Write((short)at.Minute)
                    .Write(s_stage).Write(s_result * 60000);
            };
            byCode[0x1202] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_LIST: the match games, their times in milliseconds
            {
                a.Write(s_matches.Count == 0 ? (byte)0 : Answers.SUCCESS).Write((short)s_matches.Count);
                foreach (Match m in s_matches)
                {
                    a.Write(m.ID).Write(m.Number).Write(m.Time * 60000).Write(m.Rest * 60000).Write(m.Fish).Write(m.Rule).Write(m.Fee).Write(m.MinLevel).Write(m.MaxLevel);
                    foreach (int value in m.Rewards) a.Write(value);
                }
            };
            byCode[0x1204] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_RESULTLIST (match game, offset from 1, count): its ranks
            {
                int id = q.ReadInt(), offset = Math.Max(1, q.ReadInt()), count = q.ReadInt();
                lock (s_matches)
                {
                    List<KeyValuePair<int, long>> ranking = Ranking(Find(id));
                    int from = offset - 1, to = Math.Min(ranking.Count, from + Math.Max(0, count));
                    a.Write(Answers.SUCCESS).Write(ranking.Count).Write((short)Math.Max(0, to - from));
                    for (int i = from; i < to; i++) Result(a, ranking, i);
                }
            };
            byCode[0x1212] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_MYRESULT (match game): the account's rank and record; none: 0
            {
                int id = q.ReadInt();
                lock (s_matches)
                {
                    List<KeyValuePair<int, long>> ranking = Ranking(Find(id));
                    int i = ranking.FindIndex(r => r.Key == Answers.CurrentAccID);
                    if (i < 0) a.Write((byte)0); else Result(a.Write(Answers.SUCCESS), ranking, i);
                }
            };
            byCode[0x120C] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_ENTER: into the match game running now; none: result 0
            {
                lock (s_matches)
                {
                    DateTime now = DateTime.UtcNow;
                    Match m = s_matches.Find(e => StartOf(e) <= now && now < EndOf(e));
                    if (m == null) { a.Write((byte)0); return; }
                    s_in[Answers.CurrentAccID] = new Player { Match = m, Link = Server.Current };
                    a.Write(Answers.SUCCESS).Write(m.ID);
                }
            };
            byCode[0x120E] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_EXIT: out of the match game that the account is in
            {
                lock (s_matches)
                {
                    Match m = Mine();
                    s_in.Remove(Answers.CurrentAccID);
                    a.Write(Answers.SUCCESS).Write(m == null ? 0 : m.ID);
                }
            };
            byCode[0x120A] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_BESTRECORD (match game): its best record (0: none)
            {
                int id = q.ReadInt();
                lock (s_matches)
                {
                    List<KeyValuePair<int, long>> ranking = Ranking(Find(id));
                    a.Write(Answers.SUCCESS).Write(ranking.Count == 0 ? 0L : ranking[0].Value);
                }
            };
            byCode[0x1206] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_RECORD: the account's record in the match game it is in (0: none)
            {
                long record;
                lock (s_matches) { Match m = Mine(); if (m == null || !m.Records.TryGetValue(Answers.CurrentAccID, out record)) record = 0; }
                a.Write(Answers.SUCCESS).Write(record);
            };
            byCode[0x1208] = (q, a, s) =>   // BS_CHAMPIONSHIP_MATCHGAME_RECORD_UPDATE (record): kept when better; a new best is told to all in it
            {
                long record = q.ReadLong(), old;
                int me = Answers.CurrentAccID;
                lock (s_matches)
                {
                    Match m = Mine();
                    if (m == null) { a.Write((byte)0); return; }
                    List<KeyValuePair<int, long>> ranking = Ranking(m);
                    if (!m.Records.TryGetValue(me, out old) || Better(m, record, old)) m.Records[me] = record;
                    a.Write(Answers.SUCCESS);
                    if (ranking.Count > 0 && !Better(m, record, ranking[0].Value)) return;
                    foreach (KeyValuePair<int, Player> p in s_in)
                        if (p.Value.Match == m) p.Value.Link.Alert(BEST_ALERT, new PacketWriter().Write(record));
                }
            };
        }
    }
}
