// The lottos (normal, premium) that each account holds, kept while this process runs: the client picks a lotto's pattern
// (a LottoData row) and draws its products itself, and sends both lottos whole (0xD02: the pattern's code and a flag a
// product still to draw); the list (0xD00) answers what was sent last (nothing yet: code 0, no products). The refresh
// request (0xD04) answers when the lottos were last refreshed (the start of this UTC day) and when the account last sent them.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Lotto
    {
        public const int PRODUCTS = 15;
        public class Held { public int[] Codes = new int[2]; public byte[][] Remain = { new byte[PRODUCTS], new byte[PRODUCTS] }; public long Time; }
        static readonly Dictionary<int, Held> s_held = new Dictionary<int, Held>();

        public static Held Of(int accID)
        {
            lock (s_held)
            {
                Held held;
                if (!s_held.TryGetValue(accID, out held)) s_held[accID] = held = new Held();
                return held;
            }
        }

        static long Seconds(DateTime time) { return (long)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }

        public static void Register()
        {
            Answers.ByCode[0xD00] = (q, a, s) =>
            {
                Held held = Of(Answers.CurrentAccID);
                a.Write(Answers.SUCCESS);
                lock (held) for (int i = 0; i < 2; i++) { a.Write(held.Codes[i]); foreach (byte b in held.Remain[i]) a.Write(b); }
            };
            Answers.ByCode[0xD02] = (q, a, s) =>
            {
                Held held = Of(Answers.CurrentAccID);
                lock (held)
                {
                    for (int i = 0; i < 2; i++) { held.Codes[i] = q.ReadInt(); for (int p = 0; p < PRODUCTS; p++) held.Remain[i][p] = q.ReadByte(); }
                    held.Time = Seconds(DateTime.UtcNow);
                    a.Write(Answers.SUCCESS).Write(held.Time);
                }
            };
            Answers.ByCode[0xD04] = (q, a, s) => a.Write(Answers.SUCCESS).Write(Seconds(DateTime.UtcNow.Date)).Write(Of(Answers.CurrentAccID).Time);
        }
    }
}
