// The fishing stages' rank lists (issue 16), from the best scores that the catches sent (kept in Answers by stage): this week's
// list by score (RankListData: accID, rank, score, nickname, level); last week's is empty, the stand-in keeping no week past.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Ranks
    {
        public const byte THIS_WEEK = 0;

        public static void Register()
        {
            Answers.ByCode[0xF02] = (q, a, s) =>
            {
                byte type = q.ReadByte(); int stage = q.ReadInt(), offset = Math.Max(1, q.ReadInt()), count = q.ReadInt();
                List<Tuple<int, string, long>> list = type == THIS_WEEK ? Answers.RecordList(Answers.STAGE + stage) : new List<Tuple<int, string, long>>();
                int from = offset - 1, to = Math.Min(list.Count, from + Math.Max(0, count));
                a.Write(Answers.SUCCESS).Write(type).Write(stage).Write((short)Math.Max(0, to - from));
                for (int i = from; i < to; i++) a.Write(list[i].Item1).Write(i + 1).Write(list[i].Item3).Write(list[i].Item2).Write(Answers.START_LEVEL);
            };
        }
    }
}
