// Each account's VIP level and points, kept while this process runs: the update (0x524) keeps what the client sent,
// the VIP request (0x522) answers it (a new account: level 0, no points).
using System.Collections.Generic;

namespace GameServer
{
    public static class Vip
    {
        static readonly Dictionary<int, int[]> s_vip = new Dictionary<int, int[]>();

        public static int[] Of(int accID)
        {
            lock (s_vip)
            {
                int[] vip;
                if (!s_vip.TryGetValue(accID, out vip)) s_vip[accID] = vip = new int[2];
                return vip;
            }
        }

        public static void Register()
        {
            Answers.ByCode[0x522] = (q, a, s) => { int[] vip = Of(Answers.CurrentAccID); a.Write(Answers.SUCCESS).Write(vip[0]).Write(vip[1]); };
            Answers.ByCode[0x524] = (q, a, s) => { int[] vip = Of(Answers.CurrentAccID); vip[0] = q.ReadInt(); vip[1] = q.ReadInt(); a.Write(Answers.SUCCESS); };
        }
    }
}
