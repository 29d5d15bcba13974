// The game's events, as its operators set them in Events.tsv beside this program (each running from this process's start for
// its days), and the event shop's items (EventShop.tsv): the event list (0x300) answers the running ones; the catches that the
// client reports (0x302: a fish and its grade) count in each account's progress as the client counts them (a catch event's
// listed fish of grade 3 or more, the grade event's grade), which the progress request (0x306) answers; a level-up (0x304) is
// taken; the event shop's list (0x30A) answers its ten places.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Events
    {
        public const int ACTIONS = 10, EFFECTS = 2, REWARDS = 10, SHOP_ITEMS = 10, CATCH_FISH = 6;
        public const int LEVELUP = 1, CATCH = 2, GRADE = 3, CATCH_CASH = 8;
        public class Event { public long ID; public int Code; public string Title; public DateTime Start, End; public int[][] Actions, Effects; }
        public static readonly DateTime START = Minute(DateTime.UtcNow);
        public static readonly List<Event> List = new List<Event>();
        public static readonly List<int[]> ShopItems = new List<int[]>();   // item, gold, cash, clean points
        // Each account's progress (EventProgress): the catch event's six fish and their count, the cash mission's six and count,
        // the first charges (Google, GF, iOS), the push login, the cash charge, the grade event's count.
        static readonly Dictionary<int, int[]> s_progress = new Dictionary<int, int[]>();
        const int CB = 0, CB_COUNT = 6, OB = 7, OB_COUNT = 13, STAR = 19, PROGRESS = 20;

        static DateTime Minute(DateTime t) { return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, 0, DateTimeKind.Utc); }

        // "a,b,c;d,e,f" as count lists of numbers (codes in letters as the data writes them), the missing ones zeros.
        static int[][] Numbers(string[] row, int column, int count, int width)
        {
            int[][] list = new int[count][];
            string[] items = row.Length > column && row[column].Length > 0 ? row[column].Split(';') : new string[0];
            for (int i = 0; i < count; i++)
                list[i] = i < items.Length ? Array.ConvertAll(items[i].Split(','), Raid.Code) : new int[width];
            return list;
        }

        static Events()
        {
            foreach (string[] r in Operators.Read("Events.tsv"))
                List.Add(new Event { ID = long.Parse(r[0]), Code = int.Parse(r[1]), Title = r[2], Start = START, End = START.AddDays(int.Parse(r[3])),
                    Actions = Numbers(r, 4, ACTIONS, 3), Effects = Numbers(r, 5, EFFECTS, 2) });
            foreach (string[] r in Operators.Read("EventShop.tsv")) ShopItems.Add(Array.ConvertAll(r, Raid.Code));
        }

        public static Event Running(int code)
        {
            DateTime now = DateTime.UtcNow;
            return List.Find(e => e.Code == code && e.Start <= now && now <= e.End);
        }

        public static int[] Progress(int accID)
        {
            int[] p;
            lock (s_progress) if (!s_progress.TryGetValue(accID, out p)) s_progress[accID] = p = new int[PROGRESS];
            return p;
        }

        // A catch: the running catch event's (else the cash mission's) listed fish, grade 3 or more, up to its count (the cash
        // mission's once); the grade event's grade, up to its count.
        static void Catch(int[] p, int fish, int grade)
        {
            Event e = Running(CATCH);
            bool cb = e != null;
            if (e == null) e = Running(CATCH_CASH);
            if (e != null && grade >= 3)
                for (int i = 0, first = cb ? CB : OB, count = cb ? CB_COUNT : OB_COUNT; i < CATCH_FISH; i++)
                    if (e.Actions[i][2] > 0 && e.Actions[i][1] == fish && p[first + i] < (cb ? e.Actions[i][2] : 1)) { p[first + i]++; p[count] = Math.Min(p[count] + 1, CATCH_FISH); }
            e = Running(GRADE);
            if (e != null && e.Actions[0][2] > 0 && e.Actions[0][1] == grade && p[STAR] < e.Actions[0][2]) p[STAR]++;
        }

        static void Date(PacketWriter a, DateTime t) { a.Write(t.Year).Write(t.Month).Write(t.Day).Write(t.Hour).Write(t.Minute); }

        public static void Register()
        {
            Answers.ByCode[0x300] = (q, a, s) =>
            {
                List<Event> running = List.FindAll(e => Running(e.Code) == e);
                a.Write(Answers.SUCCESS).Write((short)running.Count);
                foreach (Event e in running)
                {
                    a.Write(e.ID).Write(e.Title).Write(e.Code);
                    Date(a, e.Start); Date(a, e.End);
                    foreach (int[] action in e.Actions) a.Write(action[0]).Write(action[1]).Write(action[2]);
                    foreach (int[] effect in e.Effects) a.Write(effect[0]).Write(effect[1]);
                    a.WriteZeros(REWARDS * 3 * 4);   // no rewards
                }
            };
            Answers.ByCode[0x302] = (q, a, s) => { int[] p = Progress(Answers.CurrentAccID); int fish = q.ReadInt(), grade = q.ReadInt(); lock (p) Catch(p, fish, grade); a.Write(Answers.SUCCESS); };
            Answers.ByCode[0x304] = (q, a, s) => a.Write(Answers.SUCCESS);
            Answers.ByCode[0x306] = (q, a, s) => { int[] p = Progress(Answers.CurrentAccID); a.Write(Answers.SUCCESS); lock (p) foreach (int n in p) a.Write(n); };
            Answers.ByCode[0x30A] = (q, a, s) =>
            {
                a.Write(Answers.SUCCESS);
                for (int i = 0; i < SHOP_ITEMS; i++)
                {
                    int[] item = i < ShopItems.Count ? ShopItems[i] : new int[4];
                    a.Write(item[0]).Write(item[2]).Write(item[1]).Write(item[3]);   // item, cash, gold, clean points
                }
            };
        }
    }
}
