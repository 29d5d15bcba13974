// The weekly ranks. This week's lists come from what the clients send: a fishing stage's best scores and a racing
// map's best records (kept in Answers by stage and map), each account's damage to the raids (Raid.cs), the ranking points of the
// accounts that played a VS random match (Versus.cs); each by score, best first (RankListData: accID, rank, score, nickname, level).
// The stand-in ends its week by its own clock, the week's length as the operators set it (RankRewards.tsv, its "week" line in
// minutes): this week's lists become last week's and the new week's begin empty. Each rank's reward list (this week's rewards by
// rank, then last week's: six lines each, RewardDataClass) comes from the same file. An account placed in one of last week's lists
// where a reward line takes its place is told by the rank reward check (0x520) that the reward waits, and takes it once: the server
// mails each reward of the line (one line for each stage or map list it is placed in); the client does nothing more.
// The leaderboard keeps the score sent.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public static class Ranks
    {
        public const byte THIS_WEEK = 0, LAST_WEEK = 1, FAIL = 0;
        public const int VS = 0, STAGE = 1, RACING = 2, RAID = 3;   // the ranks, in the order that the rank reward check answers them
        static readonly string[] NAMES = { "vs", "stage", "racing", "raid" };   // their names in RankRewards.tsv
        const int REWARDS = 6, MAIL_RANK = 3;   // a week's reward lines (SYSMgr_Rank.MAXREWARD); the client's eRegistItemType.RANK
        public const int WEEK_SECONDS = 7 * 24 * 3600;
        public static int WeekSeconds = WEEK_SECONDS;   // the week's length (the file's, read at the start)
        public static DateTime WeekStart = DateTime.UtcNow;   // when this week began (tests may put it back to end the week)
        static Timer s_clock;

        static readonly object s_lock = new object();
        // Last week's lists by rank and stage or map (0 for the VS and raid ranks), as they stood at the week's end.
        static Dictionary<Tuple<int, int>, List<Tuple<int, string, long>>> s_last = new Dictionary<Tuple<int, int>, List<Tuple<int, string, long>>>();
        static readonly HashSet<Tuple<int, int>> s_taken = new HashSet<Tuple<int, int>>();   // (account, rank) whose reward of last week was taken
        static readonly Dictionary<int, int> s_scores = new Dictionary<int, int>();   // the leaderboard's score by account

        static List<Tuple<int, string, long>> ThisWeek(int rank, int map)
        {
            if (rank == STAGE) return Answers.RecordList(Answers.STAGE + map);
            if (rank == RACING) return Answers.RecordList(map);
            List<KeyValuePair<int, long>> scores = rank == RAID ? Raid.Damages() : Versus.Ranking().ConvertAll(r => new KeyValuePair<int, long>(r.Key, r.Value.Points));
            List<KeyValuePair<int, string>> users = Answers.Users();
            return scores.ConvertAll(e => Tuple.Create(e.Key, users.Find(u => u.Key == e.Key).Value, e.Value));
        }

        static List<Tuple<int, string, long>> List(int rank, int map, byte week)
        {
            if (week == THIS_WEEK) return ThisWeek(rank, map);
            List<Tuple<int, string, long>> list;
            lock (s_lock) return s_last.TryGetValue(Tuple.Create(rank, map), out list) ? list : new List<Tuple<int, string, long>>();
        }

        // The week's end: this week's lists become last week's; no reward of the new last week taken yet.
        static void EndWeek()
        {
            lock (s_lock)
            {
                if (DateTime.UtcNow < WeekStart.AddSeconds(WeekSeconds)) return;
                Dictionary<Tuple<int, int>, List<Tuple<int, string, long>>> last = new Dictionary<Tuple<int, int>, List<Tuple<int, string, long>>>();
                foreach (KeyValuePair<int, List<Tuple<int, string, long>>> r in Answers.TakeRecords())
                    last[r.Key >= Answers.STAGE ? Tuple.Create(STAGE, r.Key - Answers.STAGE) : Tuple.Create(RACING, r.Key)] = r.Value;
                last[Tuple.Create(RAID, 0)] = ThisWeek(RAID, 0);
                Raid.NewWeek();
                last[Tuple.Create(VS, 0)] = ThisWeek(VS, 0);
                Versus.NewWeek();
                s_last = last;
                s_taken.Clear();
                WeekStart = DateTime.UtcNow;
            }
        }

        // A list's places from offset (from 1), count of them: accID, rank, score (the VS rank's points an int), nickname, level.
        static void Write(PacketWriter a, List<Tuple<int, string, long>> list, int offset, int count, bool points)
        {
            int from = Math.Max(1, offset) - 1, to = Math.Min(list.Count, from + Math.Max(0, count));
            a.Write((short)Math.Max(0, to - from));
            for (int i = from; i < to; i++)
            {
                a.Write(list[i].Item1).Write(i + 1);
                if (points) a.Write((int)list[i].Item3); else a.Write(list[i].Item3);
                a.Write(list[i].Item2).Write(Answers.LevelOf(list[i].Item1));
            }
        }

        // The account's place and score in last week's list (0: none), after its own of this week (RankData, the VS rank's points ints).
        public static PacketWriter WriteLast(PacketWriter a, int rank, int map, int accID)
        {
            List<Tuple<int, string, long>> list = List(rank, map, LAST_WEEK);
            int i = list.FindIndex(e => e.Item1 == accID);
            long score = i < 0 ? 0 : list[i].Item3;
            return rank == VS ? a.Write(i + 1).Write((int)score) : a.Write(i + 1).Write(score);
        }

        // The rank's reward lines as the file sets them (a reward's code and count, a second one's, the places that take it).
        static List<int[]> Rewards(int rank)
        {
            List<int[]> lines = new List<int[]>();
            foreach (string[] row in Operators.Read("RankRewards.tsv"))
                if (row[0] == NAMES[rank] && lines.Count < REWARDS) lines.Add(Array.ConvertAll(row[1..6], Raid.Code));
            return lines;
        }

        // The reward lists of the rank, this week's and last week's: six lines each (none: zeros, a line the client hides).
        static void WriteRewards(PacketWriter a, int rank)
        {
            List<int[]> lines = Rewards(rank);
            for (int week = 0; week < 2; week++)
                for (int i = 0; i < REWARDS; i++)
                    foreach (int value in i < lines.Count ? lines[i] : new int[5]) a.Write(value);
        }

        // The reward line that takes the place (from 1); null: none.
        static int[] Reward(int rank, int place)
        {
            int from = 1;
            foreach (int[] line in Rewards(rank))
            {
                if (line[4] == 0 || place < from + line[4]) return line;   // no places: all those after the lines above
                from += line[4];
            }
            return null;
        }

        // The reward lines that the account is owed for its places in last week's lists of the rank (none once taken).
        static List<int[]> Owed(int accID, int rank)
        {
            List<int[]> owed = new List<int[]>();
            lock (s_lock)
            {
                if (s_taken.Contains(Tuple.Create(accID, rank))) return owed;
                foreach (KeyValuePair<Tuple<int, int>, List<Tuple<int, string, long>>> last in s_last)
                {
                    int place = last.Value.FindIndex(e => e.Item1 == accID) + 1;
                    int[] line = last.Key.Item1 != rank || place == 0 ? null : Reward(rank, place);
                    if (line != null) owed.Add(line);
                }
            }
            return owed;
        }

        // The rank's reward of last week taken, once: each reward of the lines owed mailed to the account.
        static void Take(PacketWriter a, int rank)
        {
            int me = Answers.CurrentAccID;
            List<int[]> owed;
            lock (s_lock)
            {
                owed = Owed(me, rank);
                if (owed.Count > 0) s_taken.Add(Tuple.Create(me, rank));
            }
            if (owed.Count == 0) { a.Write(FAIL); return; }
            foreach (int[] line in owed)
                for (int r = 0; r < 4; r += 2)
                    if (line[r] != 0) Mail.Send(me, MAIL_RANK, line[r], line[r + 1]);
            a.Write(Answers.SUCCESS);
        }

        public static void Register()
        {
            string[] week = Operators.Read("RankRewards.tsv").Find(r => r[0] == "week");
            if (week != null) WeekSeconds = int.Parse(week[1]) * 60;
            s_clock = new Timer(_ => EndWeek(), null, 100, 100);   // EndWeek looks at the clock itself
            var byCode = Answers.ByCode;
            byCode[0xF02] = (q, a, s) =>   // GS_RANK_STAGE_LIST_SCOR (week, stage, offset from 1, count)
            {
                byte type = q.ReadByte(); int stage = q.ReadInt(), offset = q.ReadInt(), count = q.ReadInt();
                Write(a.Write(Answers.SUCCESS).Write(type).Write(stage), List(STAGE, stage, type), offset, count, false);
            };
            byCode[0xF06] = (q, a, s) =>   // GS_RANK_YACHT_LIST_RECORD (week, racing map, offset from 1, count)
            {
                byte type = q.ReadByte(); int map = q.ReadInt(), offset = q.ReadInt(), count = q.ReadInt();
                Write(a.Write(Answers.SUCCESS).Write(type).Write(map), List(RACING, map, type), offset, count, false);
            };
            byCode[0xF1C] = (q, a, s) =>   // GS_RANK_RAID_RANKLIST (week, offset from 1, count)
            {
                byte type = q.ReadByte(); int offset = q.ReadInt(), count = q.ReadInt();
                Write(a.Write(Answers.SUCCESS).Write(type), List(RAID, 0, type), offset, count, false);
            };
            byCode[0xF0E] = (q, a, s) =>   // GS_RANK_VSMODE_RANK_LIST (week, offset from 1, count)
            {
                byte type = q.ReadByte(); int offset = q.ReadInt(), count = q.ReadInt();
                Write(a.Write(Answers.SUCCESS).Write(type), List(VS, 0, type), offset, count, true);
            };
            byCode[0xF1E] = (q, a, s) =>   // GS_RANK_RAID_MYRANK: the account's rank and damage this week and last week (0: none)
            {
                List<Tuple<int, string, long>> list = ThisWeek(RAID, 0);
                int i = list.FindIndex(e => e.Item1 == Answers.CurrentAccID);
                WriteLast(a.Write(Answers.SUCCESS).Write(i + 1).Write(i < 0 ? 0L : list[i].Item3), RAID, 0, Answers.CurrentAccID);
            };
            byCode[0x520] = (q, a, s) =>   // GS_USER_RANK_REWARD_CHEK: whether a reward of last week waits, the VS, stage, racing and raid ranks'
            {
                a.Write(Answers.SUCCESS);
                for (int rank = VS; rank <= RAID; rank++) a.Write((byte)(Owed(Answers.CurrentAccID, rank).Count > 0 ? 1 : 0));
            };
            byCode[0xF16] = (q, a, s) => WriteRewards(a.Write(Answers.SUCCESS), VS);   // the reward lists: the VS rank's
            byCode[0xF18] = (q, a, s) => WriteRewards(a.Write(Answers.SUCCESS).Write(q.ReadInt()), STAGE);   // a stage's
            byCode[0xF1A] = (q, a, s) => WriteRewards(a.Write(Answers.SUCCESS).Write(q.ReadInt()), RACING);   // a racing map's
            byCode[0xF20] = (q, a, s) => WriteRewards(a.Write(Answers.SUCCESS), RAID);   // the world raid rank's
            byCode[0xF10] = (q, a, s) => Take(a, VS);   // the rewards taken
            byCode[0xF12] = (q, a, s) => Take(a, STAGE);
            byCode[0xF14] = (q, a, s) => Take(a, RACING);
            byCode[0xF22] = (q, a, s) => Take(a, RAID);
            byCode[0x1902] = (q, a, s) =>   // GS_SCORE_UPDATE (the leaderboard's score): kept by account
            {
                int score = q.ReadInt();
                lock (s_scores) s_scores[Answers.CurrentAccID] = score;
                a.Write(Answers.SUCCESS);
            };
            byCode[0x1900] = (q, a, s) =>   // GS_SCORE: the account's leaderboard score as kept (0: none)
            {
                int score;
                lock (s_scores) s_scores.TryGetValue(Answers.CurrentAccID, out score);
                a.Write(Answers.SUCCESS).Write(score);
            };
        }
    }
}
