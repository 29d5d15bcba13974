// The lotto coupons, the teleports and the races that each account's client sends (kept while this process runs): the coupon update
// (0x51E: normal, premium), the teleport update (0x544: free and gold teleports used, when last used) and the race count update
// (0x548, after each race start: free and gold races used, when last used) keep them for the logged-in account, and the asks
// (0x51C, 0x542 at login, 0x546 as the racing view opens) answer them (a new account: none).
using System.Collections.Generic;

namespace GameServer
{
    public static class Counts
    {
        static readonly Dictionary<int, long[]> s_coupons = new Dictionary<int, long[]>(), s_teleports = new Dictionary<int, long[]>(),
            s_races = new Dictionary<int, long[]>();

        static long[] Of(Dictionary<int, long[]> counts)
        {
            lock (counts)
            {
                long[] kept;
                if (!counts.TryGetValue(Answers.CurrentAccID, out kept)) counts[Answers.CurrentAccID] = kept = new long[3];
                return kept;
            }
        }

        public static void Register()
        {
            Answers.ByCode[0x51C] = (q, a, s) => { long[] c = Of(s_coupons); a.Write(Answers.SUCCESS).Write((int)c[0]).Write((int)c[1]); };
            Answers.ByCode[0x51E] = (q, a, s) => { long[] c = Of(s_coupons); c[0] = q.ReadInt(); c[1] = q.ReadInt(); a.Write(Answers.SUCCESS); };
            Answers.ByCode[0x542] = (q, a, s) => { long[] t = Of(s_teleports); a.Write(Answers.SUCCESS).Write((int)t[0]).Write((int)t[1]).Write(t[2]); };
            Answers.ByCode[0x544] = (q, a, s) => { long[] t = Of(s_teleports); t[0] = q.ReadInt(); t[1] = q.ReadInt(); t[2] = q.ReadLong(); a.Write(Answers.SUCCESS); };
            Answers.ByCode[0x546] = (q, a, s) => { long[] r = Of(s_races); a.Write(Answers.SUCCESS).Write((int)r[0]).Write((int)r[1]).Write(r[2]); };
            Answers.ByCode[0x548] = (q, a, s) => { long[] r = Of(s_races); r[0] = q.ReadInt(); r[1] = q.ReadInt(); r[2] = q.ReadLong(); a.Write(Answers.SUCCESS); };
        }
    }
}
