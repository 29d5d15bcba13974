// The fishing stages' rank lists (issue 16), from the best scores that the catches sent (kept in Answers by stage): this week's
// list by score (RankListData: accID, rank, score, nickname, level); last week's is empty, the stand-in keeping no week past.
// The world raid rank lists the accounts by their damage to the raids (Raid.cs), the leaderboard keeps the score sent.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Ranks
    {
        public const byte THIS_WEEK = 0;
        static readonly Dictionary<int, int> s_scores = new Dictionary<int, int>();   // the leaderboard's score by account

        public static void Register()
        {
            Answers.ByCode[0xF02] = (q, a, s) =>
            {
                byte type = q.ReadByte(); int stage = q.ReadInt(), offset = Math.Max(1, q.ReadInt()), count = q.ReadInt();
                List<Tuple<int, string, long>> list = type == THIS_WEEK ? Answers.RecordList(Answers.STAGE + stage) : new List<Tuple<int, string, long>>();
                int from = offset - 1, to = Math.Min(list.Count, from + Math.Max(0, count));
                a.Write(Answers.SUCCESS).Write(type).Write(stage).Write((short)Math.Max(0, to - from));
                for (int i = from; i < to; i++) a.Write(list[i].Item1).Write(i + 1).Write(list[i].Item3).Write(list[i].Item2).Write(Answers.LevelOf(list[i].Item1));
            };
            Answers.ByCode[0xF1C] = (q, a, s) =>   // GS_RANK_RAID_RANKLIST (week, offset from 1, count): accID, rank, damage, nickname, level
            {
                byte type = q.ReadByte(); int offset = Math.Max(1, q.ReadInt()), count = q.ReadInt();
                List<KeyValuePair<int, long>> list = type == THIS_WEEK ? Raid.Damages() : new List<KeyValuePair<int, long>>();
                List<KeyValuePair<int, string>> users = Answers.Users();
                int from = offset - 1, to = Math.Min(list.Count, from + Math.Max(0, count));
                a.Write(Answers.SUCCESS).Write(type).Write((short)Math.Max(0, to - from));
                for (int i = from; i < to; i++) a.Write(list[i].Key).Write(i + 1).Write(list[i].Value).Write(users.Find(u => u.Key == list[i].Key).Value).Write(Answers.LevelOf(list[i].Key));
            };
            Answers.ByCode[0xF1E] = (q, a, s) =>   // GS_RANK_RAID_MYRANK: the account's rank and damage this week (0: none), last week's none
            {
                List<KeyValuePair<int, long>> list = Raid.Damages();
                int i = list.FindIndex(e => e.Key == Answers.CurrentAccID);
                a.Write(Answers.SUCCESS).Write(i + 1).Write(i < 0 ? 0L : list[i].Value).Write(0).Write(0L);
            };
            Answers.ByCode[0x1902] = (q, a, s) =>   // GS_SCORE_UPDATE (the leaderboard's score): kept by account
            {
                int score = q.ReadInt();
                lock (s_scores) s_scores[Answers.CurrentAccID] = score;
                a.Write(Answers.SUCCESS);
            };
            Answers.ByCode[0x1900] = (q, a, s) =>   // GS_SCORE: the account's leaderboard score as kept (0: none)
            {
                int score;
                lock (s_scores) s_scores.TryGetValue(Answers.CurrentAccID, out score);
                a.Write(Answers.SUCCESS).Write(score);
            };
        }
    }
}
