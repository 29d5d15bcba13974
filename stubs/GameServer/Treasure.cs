// The treasure map pieces, the relic pieces and the relic items that each account holds, kept while this
// process runs. The client counts and rolls everything itself and sends what it holds: the map pieces (6152 asks,
// 6154 sets the six counts), the relic pieces (6148 asks, 6150 sets the six counts) and the relic items (6144 lists,
// 6146 updates one, 6156 adds one, 6158 removes one by its id; 6160 lists another account's). A new account holds none.
using System.Collections.Generic;

namespace GameServer
{
    public static class Treasure
    {
        public const int TYPE_COUNT = 6;   // map piece kinds (SYSMgr_TreasureMapPiece) and relic piece kinds (RelicInfo)

        // A relic item as RelicItemInfo.Pack writes it.
        public class RelicItem
        {
            public int ID, Code, KillerRate, RestateCount, Level, Exp;
            public long ItemID;
            public int[] States = new int[TYPE_COUNT];
        }

        class Held { public readonly int[] MapPieces = new int[TYPE_COUNT], RelicPieces = new int[TYPE_COUNT]; public readonly List<RelicItem> Relics = new List<RelicItem>(); }
        static readonly Dictionary<int, Held> s_held = new Dictionary<int, Held>();

        static Held Of(int accID)
        {
            Held held;
            if (!s_held.TryGetValue(accID, out held)) s_held[accID] = held = new Held();
            return held;
        }

        public static int[] MapPiecesOf(int accID) { lock (s_held) return (int[])Of(accID).MapPieces.Clone(); }
        public static int[] RelicPiecesOf(int accID) { lock (s_held) return (int[])Of(accID).RelicPieces.Clone(); }
        public static List<RelicItem> RelicsOf(int accID) { lock (s_held) return new List<RelicItem>(Of(accID).Relics); }

        public static void GiveRelicPieces(int accID, int kind, int count) { lock (s_held) Of(accID).RelicPieces[kind] += count; }
        public static void GiveRelic(int accID, RelicItem relic) { lock (s_held) Of(accID).Relics.Add(relic); }

        static RelicItem ReadRelic(PacketReader q)
        {
            RelicItem r = new RelicItem { ID = q.ReadInt(), ItemID = q.ReadLong(), Code = q.ReadInt() };
            for (int i = 0; i < TYPE_COUNT; i++) r.States[i] = q.ReadInt();
            r.KillerRate = q.ReadInt(); r.RestateCount = q.ReadInt(); r.Level = q.ReadInt(); r.Exp = q.ReadInt();
            return r;
        }

        static void WriteRelics(PacketWriter a, List<RelicItem> list)
        {
            a.Write((short)list.Count);
            foreach (RelicItem r in list)
            {
                a.Write(r.ID).Write(r.ItemID).Write(r.Code);
                foreach (int v in r.States) a.Write(v);
                a.Write(r.KillerRate).Write(r.RestateCount).Write(r.Level).Write(r.Exp);
            }
        }

        // Runs a change on the logged-in account's holdings and answers success.
        static System.Action<PacketReader, PacketWriter, Server> Change(System.Action<PacketReader, Held> change)
        {
            return (q, a, s) => { lock (s_held) change(q, Of(Answers.CurrentAccID)); a.Write(Answers.SUCCESS); };
        }

        static void Counts(PacketWriter a, int[] counts) { a.Write(Answers.SUCCESS); foreach (int c in counts) a.Write(c); }
        static void ReadCounts(PacketReader q, int[] counts) { for (int i = 0; i < counts.Length; i++) counts[i] = q.ReadInt(); }

        public static void Register()
        {
            Dictionary<int, System.Action<PacketReader, PacketWriter, Server>> byCode = Answers.ByCode;
            byCode[6152] = (q, a, s) => Counts(a, MapPiecesOf(Answers.CurrentAccID));
            byCode[6154] = Change((q, h) => ReadCounts(q, h.MapPieces));
            byCode[6148] = (q, a, s) => Counts(a, RelicPiecesOf(Answers.CurrentAccID));
            byCode[6150] = Change((q, h) => ReadCounts(q, h.RelicPieces));
            byCode[6144] = (q, a, s) => { a.Write(Answers.SUCCESS); WriteRelics(a, RelicsOf(Answers.CurrentAccID)); };
            byCode[6146] = Change((q, h) => { RelicItem r = ReadRelic(q); int i = h.Relics.FindIndex(x => x.ID == r.ID); if (i >= 0) h.Relics[i] = r; });
            byCode[6156] = Change((q, h) => h.Relics.Add(ReadRelic(q)));
            byCode[6158] = Change((q, h) => { int id = q.ReadInt(); h.Relics.RemoveAll(x => x.ID == id); });
            byCode[6160] = (q, a, s) => { int accID = q.ReadInt(); a.Write(Answers.SUCCESS).Write(accID); WriteRelics(a, RelicsOf(accID)); };
        }
    }
}
