// What the stand-in answers. Every request (code C, subCode S) gets the packet (C + 1, S): the game's
// client matches an answer to its request by code + 1 and the same subCode (RequestAsync.CheckCompleteProcess),
// and NetWorkProtocol.CommandCode pairs each *_REQ with *_RES = *_REQ + 1.
// A code listed in ByCode writes its own body (the fields that the client's Response method reads);
// any other code is answered with success: the result byte 1 (RESULT.SUCCESS) and then zeros, which the
// client reads as 0, empty strings and empty lists whether it reads the result as a byte, short or int.
// To add an answer: ByCode[0x102] = (request, answer, server) => { answer.Write((byte)1).Write(accountId)...; };
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Answers
    {
        public const byte SUCCESS = 1;
        public const int ZERO_FILL = 256;

        public static readonly Dictionary<int, Action<PacketReader, PacketWriter, Server>> ByCode = new Dictionary<int, Action<PacketReader, PacketWriter, Server>>();

        // The accounts that joined while this process runs: by their e-mail id, guest device key or Facebook id.
        class Account { public int AccID; public string Nick, Password; }
        static readonly Dictionary<string, Account> s_accounts = new Dictionary<string, Account>();
        static int s_lastAccID = 1000;
        public const byte WRONG_PASSWORD = 2, NO_ACCOUNT_ID = 3, NO_ACCOUNT = 5, DUPLICATED = 5;
        public const int START_LEVEL = 1, START_GOLD = 1000, START_CASH = 10, START_ENERGY = 10;
        public const short START_LICENCE = 1;   // the first licence ("Natural"), as the lotto's patterns begin with it
        public static int NewGold = START_GOLD;   // a new user's gold (the start's third argument or a test may give more)
        public static int NewLevel = START_LEVEL;   // a new user's level (the operators' grant that the start's second argument sets)

        static Answers()
        {
            ByCode[258] = (q, a, s) => { q.ReadInt(); Login(a, s, MAIL + q.ReadString(), q.ReadCharString(), WRONG_PASSWORD, NO_ACCOUNT_ID); };
            ByCode[260] = (q, a, s) => { string id = q.ReadString(), pw = q.ReadCharString(); a.Write(Join(MAIL + id, q.ReadString(), pw)); };
            ByCode[262] = (q, a, s) => { string nick = q.ReadString(); a.Write(string.IsNullOrEmpty(nick) || Users().Exists(u => u.Value == nick) ? DUPLICATED : SUCCESS); };   // the nickname check
            ByCode[264] = (q, a, s) => { q.ReadInt(); Login(a, s, "fb:" + q.ReadCharString(), null, 0, NO_ACCOUNT); };
            ByCode[266] = (q, a, s) => { string id = q.ReadCharString(); a.Write(Join("fb:" + id, q.ReadString(), null)).Write((short)0); };
            ByCode[276] = (q, a, s) => { q.ReadInt(); Login(a, s, "guest:" + q.ReadCharString(), null, 0, NO_ACCOUNT); };
            ByCode[278] = (q, a, s) => { string nick = q.ReadString(); a.Write(Join("guest:" + Guest(q.ReadCharString()), nick, null)); };
            ByCode[268] = (q, a, s) => { int accID = q.ReadInt(); a.Write(Connect(accID, "fb:" + q.ReadCharString())).Write((short)0); };   // no gift for it
            ByCode[274] = (q, a, s) => { int accID = q.ReadInt(); a.Write(Connect(accID, "google:" + q.ReadCharString())); };
            // GS_INIT (user info): a new user's basic info (UserBasicInfo.Unpack), then the stamina time stamp.
            ByCode[0x500] = (q, a, s) => { int accID = Identify(q.ReadInt()); UserInfo(a.Write(SUCCESS), accID, Character(accID)).Write(Kept(accID).StaminaTime); };    // stamina time
            // GS_USER_OTHERUSERINFO (a profile, a friend's info): that account's basic info as its client last sent it, its nickname and last access.
            ByCode[0x514] = (q, a, s) =>
            {
                int accID = q.ReadInt();
                byte character;
                lock (s_characters) s_characters.TryGetValue(accID, out character);
                DateTime at = LastAccess(accID);
                UserInfo(a.Write(SUCCESS).Write(accID), accID, character).Write(Users().Find(u => u.Key == accID).Value).Write((short)at.Year).Write((short)at.Month).Write((short)at.Day).Write((short)at.Hour);
            };
            // GS_USER_INFO_UPDATE: the user's basic info (UserBasicInfo.Pack), the character chosen first: it stays with the account.
            ByCode[0x502] = (q, a, s) =>
            {
                KeepCharacter(CurrentAccID, q.ReadByte()); lock (s_gold) { s_gold[CurrentAccID] = q.ReadInt(); s_cash[CurrentAccID] = q.ReadInt(); }
                int energy = q.ReadInt(); KeepLevel(CurrentAccID, q.ReadInt());
                Progress kept = new Progress { Energy = energy, Exp = q.ReadInt(), Licence = q.ReadShort(), FishCode = q.ReadInt(), FishGrade = q.ReadShort(), FishLength = q.ReadInt(), FishWeight = q.ReadInt() };   // exp, licence, the biggest fish
                q.ReadByte(); q.ReadByte(); q.ReadByte(); q.ReadShort(); q.ReadInt(); q.ReadByte();   // characters open, slots, aquarium, step jump
                kept.StaminaTime = q.ReadLong();   // the stamina's last recovery
                lock (s_progress) s_progress[CurrentAccID] = kept;
                a.Write(SUCCESS).WriteZeros(ZERO_FILL);
            };
            ByCode[1330] = ByCode[1332] = (q, a, s) => { Identify(q.ReadInt()); a.Write(SUCCESS).WriteZeros(ZERO_FILL); };   // the chat and battle servers' inits
            ByCode[0x510] = (q, a, s) => a.Write(SUCCESS).Write(DateTimeOffset.UtcNow.ToUnixTimeSeconds());   // GS_USER_TIME: the server's clock
            // The yacht (racing) records of this week, kept by racing map index: the logged-in account's record update answers
            // its rank; the rank is the account's own, this week's and last week's (the lists: Ranks.cs).
            ByCode[0xF04] = (q, a, s) => { int map = q.ReadInt(); long rec = q.ReadLong(); a.Write(SUCCESS).Write(map).Write(Record(map, rec)).Write(rec); };
            ByCode[0xF0A] = (q, a, s) => { int map = q.ReadInt(); Ranks.WriteLast(a.Write(SUCCESS).Write(map).Write(Record(map, -1)).Write(Score(map)), Ranks.RACING, map, CurrentAccID); };
            // A fishing stage's best scores, kept as the racing maps' records are (key STAGE + the stage's index): the update
            // answers the rank and the score, the stage's rank the account's own.
            ByCode[0xF00] = (q, a, s) => { int stage = q.ReadInt(); long score = q.ReadLong(); a.Write(SUCCESS).Write(stage).Write(Record(STAGE + stage, score)).Write((int)Score(STAGE + stage)); };
            ByCode[0xF08] = (q, a, s) => { int stage = q.ReadInt(); Ranks.WriteLast(a.Write(SUCCESS).Write(stage).Write(Record(STAGE + stage, -1)).Write(Score(STAGE + stage)), Ranks.STAGE, stage, CurrentAccID); };
            Items.Register();   // the equip items each account holds (Items.cs)
            Aquariums.Register(ByCode);   // the aquarium list and updates (Aquariums.cs)
            Missions.Register(ByCode);   // the story quest and the achievements (Missions.cs)
            Friends.Register(ByCode);   // the friend search and requests (Friends.cs)
            Lotto.Register();   // the lottos each account holds (Lotto.cs)
            Vip.Register();   // the VIP level and points (Vip.cs)
            Jackpot.Register();   // the stages' jackpots (Jackpot.cs)
            Marbles.Register(ByCode);   // the marbles, sockets and enchant jewels each account holds (Marbles.cs)
            Treasure.Register();   // the treasure map pieces, relic pieces and relic items each account holds (Treasure.cs)
            Versus.Register();   // the VS mode's matches, games and rank (Versus.cs)
            Ranks.Register();   // the rank lists, this week's and last week's, and their rewards (Ranks.cs)
            FishBook.Register();   // the fish book's records and bonuses, the world records of each fish (FishBook.cs)
            Guild.Register();   // the guilds, their members, the guild skills and contributions (Guild.cs)
            Mail.Register();   // the mailboxes (Mail.cs)
            Chat.Register();   // the chat channels (Chat.cs)
            Raid.Register();   // the raids found, joined, their damage, ranks and rewards (Raid.cs)
            Championship.Register();   // the championship, its match games, the records and results (Championship.cs)
            Events.Register();   // the running events, each account's progress in them, the event shop's items (Events.cs)
            CleanPoints.Register();   // the clean points each account gathered (CleanPoints.cs)
            Counts.Register();   // the lotto coupons and the teleports (Counts.cs)
            Operators.Register();   // the notices, from the operators' file (Operators.cs)
        }

        // A user's basic info (UserBasicInfo.Unpack): what its client last sent (a new user's at first), with its character and VS record.
        static PacketWriter UserInfo(PacketWriter a, int accID, byte character)
        {
            int gold, cash;
            lock (s_gold) { if (!s_gold.TryGetValue(accID, out gold)) gold = NewGold; if (!s_cash.TryGetValue(accID, out cash)) cash = START_CASH; }
            Progress kept = Kept(accID);
            return a.Write(character).Write(gold).Write(cash).Write(kept.Energy).Write(LevelOf(accID))
                .Write(kept.Exp).Write(kept.Licence).Write(Guild.IdOf(accID)).Write(Versus.Of(accID).Wins).Write(Versus.Of(accID).Losses).Write(Versus.Of(accID).Points)   // exp, licence, guild, wins, losses, win points
                .Write(kept.FishCode).Write(kept.FishGrade).Write(kept.FishLength).Write(kept.FishWeight)   // the biggest fish
                .Write((byte)1).Write((byte)1).Write((byte)0).Write((short)0).Write(Aquariums.MAIN).Write((byte)0).Write(Guild.PositionOf(accID)) // characters open, slots, aquarium, step jump, guild position
                .Write((short)0).Write((short)0).Write((short)0);               // tournament places
        }

        // When each account joined or last logged in (UTC).
        static readonly Dictionary<int, DateTime> s_access = new Dictionary<int, DateTime>();
        public static DateTime LastAccess(int accID) { DateTime at; lock (s_access) return s_access.TryGetValue(accID, out at) ? at : DateTime.UtcNow; }

        static Account s_current;   // the account that logged in last: the account of a call made on no connection (a test's)
        // The account of the connection being answered, as its client said (each connection its own); on no connection, s_current.
        static Account Current { get { int me = CurrentAccID; lock (s_accounts) foreach (Account a in s_accounts.Values) if (a.AccID == me) return a; return null; } }
        static int Identify(int accID) { if (Server.Current != null) Server.Current.AccID = accID; return accID; }
        public const int STAGE = 1000000;   // the records' key of fishing stage 0 (below it: the racing maps')
        static readonly Dictionary<int, Dictionary<Account, long>> s_records = new Dictionary<int, Dictionary<Account, long>>();
        static List<KeyValuePair<Account, long>> Records(int map)
        {
            lock (s_records)
            {
                List<KeyValuePair<Account, long>> list = s_records.ContainsKey(map) ? new List<KeyValuePair<Account, long>>(s_records[map]) : new List<KeyValuePair<Account, long>>();
                list.Sort((x, y) => y.Value.CompareTo(x.Value));
                return list;
            }
        }
        // A map's records by score, best first, as (account id, nickname, record), for the areas' own files (Ranks.cs).
        public static List<Tuple<int, string, long>> RecordList(int map) { return Records(map).ConvertAll(r => Tuple.Create(r.Key.AccID, r.Key.Nick, r.Value)); }
        // Every map's records as RecordList has them, by map, none kept after (a week's end: Ranks.cs).
        public static Dictionary<int, List<Tuple<int, string, long>>> TakeRecords()
        {
            lock (s_records)
            {
                Dictionary<int, List<Tuple<int, string, long>>> taken = new Dictionary<int, List<Tuple<int, string, long>>>();
                foreach (int map in s_records.Keys) taken[map] = RecordList(map);
                s_records.Clear();
                return taken;
            }
        }
        static long Score(int map) { Account me = Current; foreach (var r in Records(map)) if (r.Key == me) return r.Value; return 0; }
        // Keeps a better record of the current account (record < 0: none); answers its rank (0: none).
        static int Record(int map, long record)
        {
            Account me = Current;
            if (me == null) return 0;
            lock (s_records)
            {
                if (!s_records.ContainsKey(map)) s_records[map] = new Dictionary<Account, long>();
                long old;
                if (record >= 0 && (!s_records[map].TryGetValue(me, out old) || record > old)) s_records[map][me] = record;
            }
            List<KeyValuePair<Account, long>> list = Records(map);
            return list.FindIndex(r => r.Key == me) + 1;
        }

        // The client cuts a guest key to 15 characters when it logs in; the join sends it whole.
        static string Guest(string key) { return key.Length > 15 ? key.Substring(0, 15) : key; }

        public const string MAIL = "mail:";

        // The character that each account chose, by account id (a new account has none, 0, and the game opens character select).
        static readonly Dictionary<int, byte> s_characters = new Dictionary<int, byte>();
        public static byte Character(int accID) { byte character; lock (s_characters) return s_characters.TryGetValue(accID, out character) ? character : (byte)0; }
        public static void KeepCharacter(int accID, byte character) { lock (s_characters) s_characters[accID] = character; }
        // The stamina, exp, licence and biggest fish that each account's client last sent in its user info update, with the stamina's
        // last recovery (a new account: START_ENERGY, none recovered, so its client fills it).
        class Progress { public int Energy = START_ENERGY, Exp, FishCode, FishLength, FishWeight; public short Licence, FishGrade; public long StaminaTime; }
        static readonly Dictionary<int, Progress> s_progress = new Dictionary<int, Progress>();
        static Progress Kept(int accID) { Progress kept; lock (s_progress) return s_progress.TryGetValue(accID, out kept) ? kept : new Progress { Licence = START_LICENCE }; }
        // The level that each account's client last sent in its user info update (a new account: NewLevel).
        static readonly Dictionary<int, int> s_levels = new Dictionary<int, int>();
        public static int LevelOf(int accID) { int level; lock (s_levels) return s_levels.TryGetValue(accID, out level) ? level : NewLevel; }
        public static void KeepLevel(int accID, int level) { lock (s_levels) s_levels[accID] = level; }
        // The gold and cash that each account's client last sent in its user info update (the guild's costs, the slots unlocked stay
        // paid; a new account: NewGold, START_CASH).
        static readonly Dictionary<int, int> s_gold = new Dictionary<int, int>(), s_cash = new Dictionary<int, int>();
        public static int AccID(string key) { Account account = Find(key); return account != null ? account.AccID : 0; }
        public static int CurrentAccID { get { Connection link = Server.Current; if (link != null && link.AccID != 0) return link.AccID; Account c = s_current; return c == null ? 0 : c.AccID; } }
        public static List<KeyValuePair<int, string>> Users() { lock (s_accounts) { var users = new List<KeyValuePair<int, string>>(); foreach (Account a in s_accounts.Values) users.Add(new KeyValuePair<int, string>(a.AccID, a.Nick)); return users; } }

        public static byte Join(string key, string nick, string password)
        {
            lock (s_accounts)
            {
                if (s_accounts.ContainsKey(key) || string.IsNullOrEmpty(nick)) return DUPLICATED;
                foreach (Account other in s_accounts.Values) if (other.Nick == nick) return DUPLICATED;
                s_accounts[key] = new Account { AccID = ++s_lastAccID, Nick = nick, Password = password };
                Items.Start(s_lastAccID);
                lock (s_access) s_access[s_lastAccID] = DateTime.UtcNow;
                return SUCCESS;
            }
        }

        // A login's answer: the account id, nickname and the game, chat and battle servers' addresses (this server's own).
        static void Login(PacketWriter answer, Server server, string key, string password, byte wrongPassword, byte noAccount)
        {
            Account account = Find(key);
            if (account == null) { answer.Write(noAccount); return; }
            if (password != null && password != account.Password) { answer.Write(wrongPassword); return; }
            s_current = account;
            Identify(account.AccID);
            lock (s_access) s_access[account.AccID] = DateTime.UtcNow;
            answer.Write(SUCCESS).Write(account.AccID).Write(account.Nick);
            for (int i = 0; i < 3; i++) answer.WriteChar(Server.HOST).Write(server.Port);
        }

        // The Facebook and Google users connected to an account (the lounge menu's connect): either logs in to it. A user
        // with an account of its own, or connected to another account, is refused.
        static readonly Dictionary<string, Account> s_connected = new Dictionary<string, Account>();
        static Account Find(string key)
        {
            Account account;
            lock (s_accounts) return s_accounts.TryGetValue(key, out account) || s_connected.TryGetValue(key, out account) ? account : null;
        }
        static byte Connect(int accID, string key)
        {
            lock (s_accounts)
            {
                Account account = null, other = Find(key);
                foreach (Account a in s_accounts.Values) if (a.AccID == accID) account = a;
                if (account == null || (other != null && other != account)) return DUPLICATED;
                s_connected[key] = account;
                return SUCCESS;
            }
        }

        public static byte[] Answer(PacketReader request, Server server)
        {
            PacketWriter answer = new PacketWriter();
            Action<PacketReader, PacketWriter, Server> write;
            if (ByCode.TryGetValue(request.Code, out write)) write(request, answer, server);
            else answer.Write(SUCCESS).WriteZeros(ZERO_FILL);
            return answer.ToPacket(request.Code + 1, request.SubCode);
        }
    }
}
