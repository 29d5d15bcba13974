// The equip items (costumes, gear, boats) that each account holds, kept while this process runs: the list
// answer (0x600) reads them, and the client's add (0x604), update (0x602) and remove (0x606) change them
// for the account that last asked for its own list (the client asks it at login, before any change); the parts
// (what each character wears: 0x610 lists, 0x612 sets), the using items (baits and the like: 0x608 lists, 0x60A updates, 0x60C adds,
// 0x60E removes) and the inventory slots unlocked (0x550 lists, 0x552 sets) likewise. A new account holds what the game's server gives
// it (Start).
using System.Collections.Generic;

namespace GameServer
{
    public static class Items
    {
        public class Equip { public long ID; public int Code; public short Enchant; }
        static readonly Dictionary<int, List<Equip>> s_equips = new Dictionary<int, List<Equip>>();
        static readonly Dictionary<int, long[]> s_parts = new Dictionary<int, long[]>();   // by account and character type: the 9 parts' item ids
        public static long[] Parts(int accID, byte character)
        {
            lock (s_equips)
            {
                long[] parts;
                if (!s_parts.TryGetValue(accID * 16 + character, out parts)) s_parts[accID * 16 + character] = parts = new long[9];
                return parts;
            }
        }

        static readonly Dictionary<int, short[]> s_unlocks = new Dictionary<int, short[]>();
        public static short[] Unlocks(int accID)
        {
            lock (s_unlocks)
            {
                short[] unlocks;
                if (!s_unlocks.TryGetValue(accID, out unlocks)) s_unlocks[accID] = unlocks = new short[4];
                return unlocks;
            }
        }

        public static List<Equip> Of(int accID)
        {
            lock (s_equips)
            {
                List<Equip> list;
                if (!s_equips.TryGetValue(accID, out list)) s_equips[accID] = list = new List<Equip>();
                return list;
            }
        }

        public static void Give(int accID, long id, int code, short enchant = 0)
        {
            lock (s_equips) Of(accID).Add(new Equip { ID = id, Code = code, Enchant = enchant });
        }

        // What a new account holds: each character wears a rod, a reel and a yacht (the lounge's tutorial sends a new user straight to
        // the fishing button, which needs them on), and the account holds ten of the casting list's first bait, the auto bait (the
        // tutorial's cast skips the bait check and spends the bait chosen).
        public static readonly int[] START_GEAR = { 500010, 600010, 800010 };   // rod, reel, yacht (parts 5, 6, 7)
        public const int START_BAIT = 900130, START_BAITS = 10;
        public static void Start(int accID)
        {
            for (byte character = 1; character <= 2; character++)
                for (int i = 0; i < START_GEAR.Length; i++)
                {
                    long id = character * 10 + i;
                    Give(accID, id, START_GEAR[i]);
                    Parts(accID, character)[5 + i] = id;
                }
            lock (s_using) UsingOf(accID).Add(new Using { ID = 1, Code = START_BAIT, Count = START_BAITS });
        }

        public class Using { public long ID; public int Code, Count; }
        static readonly Dictionary<int, List<Using>> s_using = new Dictionary<int, List<Using>>();
        public static List<Using> UsingOf(int accID)
        {
            lock (s_using)
            {
                List<Using> list;
                if (!s_using.TryGetValue(accID, out list)) s_using[accID] = list = new List<Using>();
                return list;
            }
        }

        static Equip Read(PacketReader q) { return new Equip { ID = q.ReadLong(), Code = q.ReadInt(), Enchant = q.ReadShort() }; }

        public static void Register()
        {
            Answers.ByCode[0x600] = (q, a, s) =>
            {
                int accID = q.ReadInt();
                a.Write(Answers.SUCCESS).Write(accID);
                lock (s_equips)
                {
                                        List<Equip> list = Of(accID);
                    a.Write((short)list.Count);
                    foreach (Equip e in list) a.Write(e.ID).Write(e.Code).Write(e.Enchant);
                }
            };
            Answers.ByCode[0x604] = Answers.ByCode[0x602] = (q, a, s) =>
            {
                Equip e = Read(q);
                lock (s_equips) { List<Equip> list = Of(Answers.CurrentAccID); list.RemoveAll(x => x.ID == e.ID); list.Add(e); }
                a.Write(Answers.SUCCESS);
            };
            Answers.ByCode[0x608] = (q, a, s) =>
            {
                int accID = q.ReadInt();
                a.Write(Answers.SUCCESS).Write(accID);
                lock (s_using)
                {
                    List<Using> list = UsingOf(accID);
                    a.Write((short)list.Count);
                    foreach (Using u in list) a.Write(u.ID).Write(u.Code).Write(u.Count);
                }
            };
            Answers.ByCode[0x60A] = Answers.ByCode[0x60C] = (q, a, s) =>
            {
                Using u = new Using { ID = q.ReadLong(), Code = q.ReadInt(), Count = q.ReadInt() };
                lock (s_using) { List<Using> list = UsingOf(Answers.CurrentAccID); list.RemoveAll(x => x.ID == u.ID); list.Add(u); }
                a.Write(Answers.SUCCESS);
            };
            Answers.ByCode[0x60E] = (q, a, s) =>
            {
                long id = q.ReadLong();
                lock (s_using) UsingOf(Answers.CurrentAccID).RemoveAll(x => x.ID == id);
                a.Write(Answers.SUCCESS);
            };
            Answers.ByCode[0x610] = (q, a, s) =>
            {
                int accID = q.ReadInt(); byte character = q.ReadByte();
                a.Write(Answers.SUCCESS).Write(accID).Write(character);
                foreach (long id in Parts(accID, character)) a.Write(id);
            };
            Answers.ByCode[0x612] = (q, a, s) =>
            {
                long[] parts = Parts(Answers.CurrentAccID, q.ReadByte());
                for (int i = 0; i < parts.Length; i++) parts[i] = q.ReadLong();
                a.Write(Answers.SUCCESS);
            };
            // The inventory slots unlocked, a count a category (cloth, marble, gear, boat): the client's update (0x552) keeps them.
            Answers.ByCode[0x550] = (q, a, s) => { a.Write(Answers.SUCCESS); foreach (short n in Unlocks(Answers.CurrentAccID)) a.Write(n); };
            Answers.ByCode[0x552] = (q, a, s) =>
            {
                short[] unlocks = Unlocks(Answers.CurrentAccID);
                for (int i = 0; i < unlocks.Length; i++) unlocks[i] = q.ReadShort();
                a.Write(Answers.SUCCESS);
            };
            Answers.ByCode[0x606] = (q, a, s) =>
            {
                long id = q.ReadLong();
                lock (s_equips) Of(Answers.CurrentAccID).RemoveAll(x => x.ID == id);
                a.Write(Answers.SUCCESS);
            };
        }
    }
}
