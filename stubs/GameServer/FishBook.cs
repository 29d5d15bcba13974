// The fish book, kept by account while this process runs: its records (a fish's best grade, length and weight) and
// its collection bonuses (each bonus's five checks), as the client adds and updates them; the world records, an account's best
// of each fish as the catch sent it, with the day it came; the friend records are the account's own (the stand-in keeps no friends).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class FishBook
    {
        public const int BONUS_CHECKS = 5;   // FishBookBonusData.MAXFISHCOUNT
        const int RANKS = 3;   // the client shows the best three

        class Record { public int AccID; public short Grade; public int Length, Weight; public DateTime Day; }
        static readonly Dictionary<int, SortedDictionary<int, Record>> s_books = new Dictionary<int, SortedDictionary<int, Record>>();
        static readonly Dictionary<int, SortedDictionary<int, byte[]>> s_bonuses = new Dictionary<int, SortedDictionary<int, byte[]>>();
        static readonly Dictionary<int, Dictionary<int, Record>> s_world = new Dictionary<int, Dictionary<int, Record>>();   // by fish, by account

        static SortedDictionary<int, T> Of<T>(Dictionary<int, SortedDictionary<int, T>> all, int accID)
        {
            SortedDictionary<int, T> one;
            if (!all.TryGetValue(accID, out one)) all[accID] = one = new SortedDictionary<int, T>();
            return one;
        }

        // FishData.Pack: code, grade, length, weight.
        static int ReadFish(PacketReader q, out Record record)
        {
            int code = q.ReadInt();
            record = new Record { AccID = Answers.CurrentAccID, Grade = q.ReadShort(), Length = q.ReadInt(), Weight = q.ReadInt(), Day = DateTime.UtcNow.Date };
            return code;
        }

        // Better: a higher grade, or as high and longer (as SYSMgr_FishBook.ADDCard judges).
        static bool Better(Record x, Record y) { return x.Grade > y.Grade || x.Grade == y.Grade && x.Length > y.Length; }

        // The best records of a fish (FishRankStruct.UnPack: accID, nickname, grade, length, weight, year, month, day).
        static void Ranks(PacketWriter a, int fish, Predicate<Record> whose)
        {
            List<Record> list;
            lock (s_world) list = s_world.ContainsKey(fish) ? new List<Record>(s_world[fish].Values).FindAll(whose) : new List<Record>();
            list.Sort((x, y) => Better(x, y) ? -1 : Better(y, x) ? 1 : 0);
            if (list.Count > RANKS) list.RemoveRange(RANKS, list.Count - RANKS);
            List<KeyValuePair<int, string>> users = Answers.Users();
            a.Write(Answers.SUCCESS).Write(fish).Write((short)list.Count);
            foreach (Record r in list)
                a.Write(r.AccID).Write(users.Find(u => u.Key == r.AccID).Value).Write(r.Grade).Write(r.Length).Write(r.Weight)
                    .Write((short)r.Day.Year).Write((short)r.Day.Month).Write((short)r.Day.Day);
        }

        public static void Register()
        {
            Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode = Answers.ByCode;
            byCode[0x800] = (q, a, s) =>   // the book: its records
            {
                lock (s_books)
                {
                    SortedDictionary<int, Record> book = Of(s_books, Answers.CurrentAccID);
                    a.Write(Answers.SUCCESS).Write((short)book.Count);
                    foreach (var r in book) a.Write(r.Key).Write(r.Value.Grade).Write(r.Value.Length).Write(r.Value.Weight);
                }
            };
            byCode[0x802] = byCode[0x804] = (q, a, s) =>   // a record updated, a fish added
            {
                Record record;
                int code = ReadFish(q, out record);
                lock (s_books) Of(s_books, Answers.CurrentAccID)[code] = record;
                a.Write(Answers.SUCCESS);
            };
            byCode[0x808] = (q, a, s) =>   // the collection bonuses: code and checks
            {
                lock (s_bonuses)
                {
                    SortedDictionary<int, byte[]> bonuses = Of(s_bonuses, Answers.CurrentAccID);
                    a.Write(Answers.SUCCESS).Write((short)bonuses.Count);
                    foreach (var b in bonuses) { a.Write(b.Key); foreach (byte check in b.Value) a.Write(check); }
                }
            };
            byCode[0x80A] = byCode[0x80C] = (q, a, s) =>   // a bonus's checks updated, a bonus added
            {
                int code = q.ReadInt();
                byte[] checks = new byte[BONUS_CHECKS];
                for (int i = 0; i < checks.Length; i++) checks[i] = q.ReadByte();
                lock (s_bonuses) Of(s_bonuses, Answers.CurrentAccID)[code] = checks;
                a.Write(Answers.SUCCESS);
            };
            byCode[0x810] = (q, a, s) =>   // a catch's record: kept where it is the account's best of the fish
            {
                Record record, old;
                int code = ReadFish(q, out record);
                lock (s_world)
                {
                    if (!s_world.ContainsKey(code)) s_world[code] = new Dictionary<int, Record>();
                    if (!s_world[code].TryGetValue(record.AccID, out old) || Better(record, old)) s_world[code][record.AccID] = record;
                }
                a.Write(Answers.SUCCESS);
            };
            byCode[0x812] = (q, a, s) => Ranks(a, q.ReadInt(), r => true);   // the world's best of a fish
            byCode[0x814] = (q, a, s) => { int me = Answers.CurrentAccID; Ranks(a, q.ReadInt(), r => r.AccID == me); };   // the friends' best: the account's own
        }
    }
}
