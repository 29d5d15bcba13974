// The 1vs1 VS mode: the battle server's rooms and the game server's VS rank.
// A random match (0xC00) or an invite (0xC04) makes a room of two sides. Two players: a random match pairs two connected
// clients that both wait; an invite to a friend whose client is connected (its battle init came, its connection is open) reaches
// that client (0xC07), which accepts (0xC0C: the room's second side) or rejects (0xC0E: the inviter is told, 0xC0B); an invite
// cancelled (0xC08) tells the invited (0xC0A). A player alone (no other client waited MATCH_WAIT seconds) or a friend not connected:
// the opponent is an account the stand-in holds (a random match: one whose client is not connected, ranking points nearest the
// player's, the one that joined last among equals; an invite: the friend asked). That opponent plays no part of its own: it is
// ready and loaded at once and sends no points, so its score stays 0. No other account held: the match waits until cancelled.
// The first side, the room's master, sends the rule (0xC20); both sides' ready (0xC12) and map loading (0xC16) start the game;
// each side's points (0xC1A) go to the other. The game is over when its time is (GameSeconds after its start) or, under
// a target rule, when a side has its three targets: each connected side is told its result (eVSMODEWINSTATE: 0 draw,
// 1 win, 2 lose; the higher score wins), and a random match's sides win 10 or lose 5 ranking points (not below 0).
// A side that leaves a game on (0xC1E) loses it. The games, wins, losses and ranking points are kept by account (the user
// info answers them) and ranked for the VS rank (this week's, the accounts that played a random match this week: Ranks.cs).
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public static class Versus
    {
        public const int TIMEOVERSEC = 180, TARGET_COUNT = 3, WIN_POINT = 10, LOSE_POINT = 5, MATCH_WAIT = 3;
        const byte DRAW = 0, WIN = 1, LOSE = 2;
        const int FAST_TARGET = 1, FAST_TARGETGRADE = 2;
        public static int GameSeconds = TIMEOVERSEC;   // a game's time (tests may shorten it)

        public class Record { public int Games, Wins, Losses, Points; }   // Games: this week's
        static readonly Dictionary<int, Record> s_records = new Dictionary<int, Record>();

        public static Record Of(int accID)
        {
            lock (s_records)
            {
                Record record;
                if (!s_records.TryGetValue(accID, out record)) s_records[accID] = record = new Record();
                return record;
            }
        }

        class Side { public int AccID; public Connection Link; public bool Ready, Loaded; public int Score; }
        // A room: matched when both sides are known (until then a random match waits since Start, an invite for its answer).
        class Room { public long No; public Side[] Sides; public Connection Invited; public bool Random, Matched, Started, Over; public int Rule; public int[] RuleInfo = new int[0]; public DateTime Start; }
        static readonly List<Room> s_rooms = new List<Room>();
        static long s_lastNo;
        static Timer s_clock;

        // Each account's battle connection (its client's battle init): the client is connected while it is open.
        static readonly Dictionary<int, Connection> s_links = new Dictionary<int, Connection>();
        static Connection LinkOf(int accID) { Connection link; lock (s_links) return s_links.TryGetValue(accID, out link) && !link.Closed ? link : null; }

        // The room of the connection's side, and that side's index in it.
        static Room RoomOf(Connection link, out int side)
        {
            foreach (Room room in s_rooms)
                for (side = 0; side < 2; side++) if (room.Sides[side].Link == link) return room;
            side = 0;
            return null;
        }

        // An alert to a side's client: after the answer when it is the connection being answered, else at once.
        static void Alert(Side side, int code, PacketWriter body)
        {
            if (side.Link != null) side.Link.Alert(code, body);
        }

        // A new room of the connection being answered, its first side.
        static Room Open(bool random, int opponent)
        {
            Room room = new Room { No = ++s_lastNo, Random = random, Start = DateTime.UtcNow, Sides = new[] { new Side { AccID = Answers.CurrentAccID, Link = Server.Current }, new Side { AccID = opponent } } };
            s_rooms.Add(room);
            return room;
        }

        // An account held plays the room's second side: ready and loaded at once.
        static void Hold(Room room, int opponent)
        {
            room.Sides[1] = new Side { AccID = opponent, Ready = true, Loaded = true };
            Match(room);
        }

        // Both sides known: each is told the other (VsPlayer.UnPack) and whether it is the room's master (the first side).
        static void Match(Room room)
        {
            room.Matched = true;
            for (int i = 0; i < 2; i++)
            {
                int opponent = room.Sides[1 - i].AccID;
                string nick = Answers.Users().Find(u => u.Key == opponent).Value;
                byte character = Answers.Character(opponent);
                PacketWriter match = new PacketWriter().Write(opponent).Write(nick).Write(Of(opponent).Points).Write((int)Answers.START_LICENCE).Write(character).Write((short)8);
                long[] parts = Items.Parts(opponent, character);
                for (int p = 0; p < 8; p++)
                {
                    Items.Equip worn = Items.Of(opponent).Find(e => e.ID == parts[p] && parts[p] != 0);
                    match.Write(worn == null ? 0 : worn.Code);
                }
                Alert(room.Sides[i], 0xC11, match.Write((byte)(i == 0 ? 1 : 0)));
            }
        }

        static void Leave(Connection link)
        {
            int side;
            Room room = RoomOf(link, out side);
            if (room == null) return;
            s_rooms.Remove(room);
            if (room.Over) return;
            if (!room.Matched)
            {
                if (room.Invited != null) room.Invited.Send(0xC0A, new PacketWriter());   // the invite cancelled: the invited is told
                return;
            }
            if (room.Started) End(room, 1 - side);
            Alert(room.Sides[1 - side], 0xC24, new PacketWriter());
        }

        // The game is over: the winner's side (-1: by the scores), each side told its result; a random match's points.
        static void End(Room room, int winner)
        {
            room.Over = true;
            if (winner < 0 && room.Sides[0].Score != room.Sides[1].Score) winner = room.Sides[0].Score > room.Sides[1].Score ? 0 : 1;
            for (int i = 0; i < 2; i++)
            {
                byte result = winner < 0 ? DRAW : winner == i ? WIN : LOSE;
                if (room.Random)
                {
                    Record record = Of(room.Sides[i].AccID);
                    lock (s_records)
                    {
                        record.Games++;
                        if (result == WIN) { record.Wins++; record.Points += WIN_POINT; }
                        if (result == LOSE) { record.Losses++; record.Points = Math.Max(0, record.Points - LOSE_POINT); }
                    }
                }
                Alert(room.Sides[i], 0xC23, new PacketWriter().Write(result));
            }
        }

        // Games whose time is up end; a random match that waited MATCH_WAIT seconds alone gets an account held (a client gone: no room).
        static void Tick(object state)
        {
            lock (s_rooms)
            {
                s_rooms.RemoveAll(r => !r.Matched && r.Sides[0].Link.Closed);
                foreach (Room room in s_rooms)
                {
                    if (room.Started && !room.Over && (DateTime.UtcNow - room.Start).TotalSeconds >= GameSeconds) End(room, -1);
                    if (room.Random && !room.Matched && (DateTime.UtcNow - room.Start).TotalSeconds >= MATCH_WAIT)
                    {
                        int me = room.Sides[0].AccID, points = Of(me).Points;
                        List<KeyValuePair<int, string>> others = Answers.Users().FindAll(u => u.Key != me && LinkOf(u.Key) == null);
                        others.Sort((x, y) => Math.Abs(Of(x.Key).Points - points) != Math.Abs(Of(y.Key).Points - points) ? Math.Abs(Of(x.Key).Points - points).CompareTo(Math.Abs(Of(y.Key).Points - points)) : y.Key.CompareTo(x.Key));
                        if (others.Count > 0) Hold(room, others[0].Key);
                    }
                }
            }
        }

        // The accounts that played a random match this week by their ranking points, best first.
        public static List<KeyValuePair<int, Record>> Ranking()
        {
            lock (s_records)
            {
                List<KeyValuePair<int, Record>> list = new List<KeyValuePair<int, Record>>(s_records);
                list.RemoveAll(r => r.Value.Games == 0);
                list.Sort((x, y) => y.Value.Points != x.Value.Points ? y.Value.Points.CompareTo(x.Value.Points) : x.Key.CompareTo(y.Key));
                return list;
            }
        }

        // A new week (Ranks.cs): no game played this week yet.
        public static void NewWeek() { lock (s_records) foreach (Record r in s_records.Values) r.Games = 0; }

        public static void Register()
        {
            s_clock = new Timer(Tick, null, 100, 100);
            Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode = Answers.ByCode;
            Action<PacketReader, PacketWriter, Server> init = byCode[1332];
            byCode[1332] = (q, a, s) =>   // the battle server's init: the account's client is connected here
            {
                init(q, a, s);
                lock (s_links) s_links[Answers.CurrentAccID] = Server.Current;
            };
            byCode[0xC00] = (q, a, s) =>   // BS_VSMODE_MATCHING_REGISTER (the licence): paired with a client that waits, else it waits
            {
                a.Write(Answers.SUCCESS);
                lock (s_rooms)
                {
                    Leave(Server.Current);
                    Room waiting = s_rooms.Find(r => r.Random && !r.Matched && !r.Sides[0].Link.Closed);
                    if (waiting == null) { Open(true, 0); return; }
                    waiting.Sides[1] = new Side { AccID = Answers.CurrentAccID, Link = Server.Current };
                    Match(waiting);
                }
            };
            byCode[0xC04] = (q, a, s) =>   // BS_VSMODE_MATCHING_FREINDINVITE (the friend's account): invited, or the account held
            {
                int friend = q.ReadInt();
                bool held = Answers.Users().Exists(u => u.Key == friend);
                a.Write(held ? Answers.SUCCESS : (byte)0);
                lock (s_rooms)
                {
                    Leave(Server.Current);
                    if (!held) return;
                    Room room = Open(false, friend);
                    room.Invited = LinkOf(friend);
                    if (room.Invited == null) Hold(room, friend);   // the room number, the inviter's account and nickname
                    else room.Invited.Send(0xC07, new PacketWriter().Write(room.No).Write(room.Sides[0].AccID).Write(Answers.Users().Find(u => u.Key == room.Sides[0].AccID).Value));
                }
            };
            byCode[0xC0C] = byCode[0xC0E] = (q, a, s) =>   // accept, reject an invite (the room, the inviter): the second side, or the inviter told
            {
                long no = q.ReadLong();
                lock (s_rooms)
                {
                    Room room = s_rooms.Find(r => r.No == no && !r.Matched && r.Invited == Server.Current);
                    a.Write(room != null ? Answers.SUCCESS : (byte)0);
                    if (room == null) return;
                    if (q.Code == 0xC0E) { s_rooms.Remove(room); Alert(room.Sides[0], 0xC0B, new PacketWriter()); return; }
                    room.Sides[1].Link = Server.Current;
                    Match(room);
                }
            };
            byCode[0xC02] = byCode[0xC08] = byCode[0xC1E] = (q, a, s) =>   // cancel the match, cancel the invite, leave the game
            {
                lock (s_rooms) Leave(Server.Current);
                a.Write(Answers.SUCCESS);
            };
            byCode[0xC20] = (q, a, s) =>   // BS_VSMODE_RULESET (VSModeRuleInfo.Pack): both sides are told the rule
            {
                int[] rule = new int[2 + 2 * TARGET_COUNT];
                for (int i = 0; i < rule.Length; i++) rule[i] = q.ReadInt();
                a.Write(Answers.SUCCESS);
                lock (s_rooms)
                {
                    int side;
                    Room room = RoomOf(Server.Current, out side);
                    if (room == null) return;
                    room.Rule = rule[0];
                    room.RuleInfo = rule;
                    foreach (Side each in room.Sides)
                    {
                        PacketWriter body = new PacketWriter();
                        foreach (int value in rule) body.Write(value);
                        Alert(each, 0xC25, body);
                    }
                }
            };
            byCode[0xC12] = byCode[0xC16] = (q, a, s) =>   // ready, map loaded: when both sides are, the ready is complete, the game starts
            {
                bool ready = q.Code == 0xC12;
                a.Write(Answers.SUCCESS);
                lock (s_rooms)
                {
                    int side;
                    Room room = RoomOf(Server.Current, out side);
                    if (room == null) return;
                    if (ready) room.Sides[side].Ready = true; else room.Sides[side].Loaded = true;
                    if (!(ready ? room.Sides[0].Ready && room.Sides[1].Ready : room.Sides[0].Loaded && room.Sides[1].Loaded)) return;
                    if (!ready) { room.Started = true; room.Start = DateTime.UtcNow; }
                    foreach (Side each in room.Sides) Alert(each, ready ? 0xC15 : 0xC19, new PacketWriter());
                }
            };
            byCode[0xC1A] = (q, a, s) =>   // BS_VSMODE_GAME_POINTGET (the side's score): to the other side; a target rule's three targets end it
            {
                int score = q.ReadInt();
                a.Write(Answers.SUCCESS);
                lock (s_rooms)
                {
                    int side;
                    Room room = RoomOf(Server.Current, out side);
                    if (room == null || !room.Started || room.Over) return;
                    room.Sides[side].Score = score;
                    Alert(room.Sides[1 - side], 0xC22, new PacketWriter().Write(score));
                    if ((room.Rule == FAST_TARGET || room.Rule == FAST_TARGETGRADE) && score >= TARGET_COUNT) End(room, side);
                }
            };
            byCode[0xF0C] = (q, a, s) =>   // GS_RANK_VSMODE_RANK (an account): its rank and ranking points this week, and last week's (the VS rank list: Ranks.cs)
            {
                int accID = q.ReadInt();
                Ranks.WriteLast(a.Write(Answers.SUCCESS).Write(accID).Write(Ranking().FindIndex(r => r.Key == accID) + 1).Write(Of(accID).Points), Ranks.VS, 0, accID);
            };
        }
    }
}
