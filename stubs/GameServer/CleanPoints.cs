// The clean points that each account gathered (the sea's clean objects give them, the clean shop takes them), kept while this
// process runs: the update (0x54C) keeps what the client sent, the request (0x54A, at login) answers it (a new account: none).
using System.Collections.Generic;

namespace GameServer
{
    public static class CleanPoints
    {
        static readonly Dictionary<int, int> s_points = new Dictionary<int, int>();

        public static int Of(int accID) { int points; lock (s_points) return s_points.TryGetValue(accID, out points) ? points : 0; }

        public static void Register()
        {
            Answers.ByCode[0x54A] = (q, a, s) => a.Write(Answers.SUCCESS).Write(Of(Answers.CurrentAccID));
            Answers.ByCode[0x54C] = (q, a, s) => { int points = q.ReadInt(); lock (s_points) s_points[Answers.CurrentAccID] = points; a.Write(Answers.SUCCESS); };
        }
    }
}
