// What the game's operators set, which the real servers hold in their own tables: the stand-in reads it from small readable
// files beside it (tab-separated; '#' starts a comment line), copied next to its program: Notices.tsv, the notice banners that
// the banner list (0x1604) answers; RaidRewards.tsv, the mail that a won raid pays its members by rank (Raid.cs); Events.tsv and
// EventShop.tsv, the running events and the event shop's items (Events.cs); RankRewards.tsv, the ranks' week and their rewards
// by place (Ranks.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public static class Operators
    {
        public static List<string[]> Read(string name)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, name)))
                if (line.Trim().Length > 0 && !line.StartsWith("#")) rows.Add(line.Split('\t'));
            return rows;
        }

        public static void Register()
        {
            // The banner list (the kind asked, 0 system, 1 normal): the notices of the file (id, kind, banner image, page).
            Answers.ByCode[0x1604] = (q, a, s) =>
            {
                int kind = q.ReadInt();
                List<string[]> notices = Read("Notices.tsv").FindAll(n => int.Parse(n[1]) == kind);
                a.Write(Answers.SUCCESS).Write((short)notices.Count);
                foreach (string[] n in notices) a.Write(int.Parse(n[0])).Write(kind).WriteChar(n[2]).WriteChar(n[3]);
            };
        }
    }
}
