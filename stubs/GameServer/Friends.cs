// The friend search and the friend requests, the invites and the cheers: a search answers the accounts whose nickname holds the text
// (not the searcher's own); a request is kept from the logged-in account to the account it asked; an account lists the
// requests it was sent, and one it allows makes the two friends (the friend list: a visit to a friend's aquarium;
// the VS mode's friend duel and rank); a friend is not asked again, and one deleted is so for both.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Friends
    {
        public const byte ALREADY_ASKED = 5, ALREADY_FRIEND = 6;
        static readonly HashSet<KeyValuePair<int, int>> s_requests = new HashSet<KeyValuePair<int, int>>();

        public static bool Asked(int from, int to) { lock (s_requests) return s_requests.Contains(new KeyValuePair<int, int>(from, to)); }
        public static bool Ask(int from, int to) { lock (s_requests) return s_requests.Add(new KeyValuePair<int, int>(from, to)); }

        // The friends of each account, kept when a request is allowed (both ways).
        static readonly HashSet<KeyValuePair<int, int>> s_friends = new HashSet<KeyValuePair<int, int>>();
        public static void Befriend(int a, int b) { lock (s_friends) { s_friends.Add(new KeyValuePair<int, int>(a, b)); s_friends.Add(new KeyValuePair<int, int>(b, a)); } }
        public static bool Are(int a, int b) { lock (s_friends) return s_friends.Contains(new KeyValuePair<int, int>(a, b)); }
        public static void Unfriend(int a, int b) { lock (s_friends) { s_friends.Remove(new KeyValuePair<int, int>(a, b)); s_friends.Remove(new KeyValuePair<int, int>(b, a)); } }

        // A user as UserSimpleData.UnPack reads it (accID, nickname, ranking points, level, licence).
        internal static void User(PacketWriter a, KeyValuePair<int, string> u) { a.Write(u.Key).Write(u.Value).Write(Versus.Of(u.Key).Points).Write(Answers.LevelOf(u.Key)).Write((short)Answers.START_LICENCE); }

        // Each account's invites: the total and today's by kind (1 Facebook, 2 e-mail, 3 SMS, 4 Line), as the client counts them.
        static readonly Dictionary<int, int[]> s_invites = new Dictionary<int, int[]>();
        public static int[] Invites(int accID) { lock (s_invites) { int[] n; if (!s_invites.TryGetValue(accID, out n)) s_invites[accID] = n = new int[5]; return n; } }

        // The friends that each account cheered today (the friend list's cheer, once a friend a day).
        static readonly HashSet<KeyValuePair<int, int>> s_cheers = new HashSet<KeyValuePair<int, int>>();
        public static bool Cheered(int from, int to) { lock (s_cheers) return s_cheers.Contains(new KeyValuePair<int, int>(from, to)); }

        public static void Register(Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0xB01] = (q, a, s) => { a.Write(Answers.SUCCESS); foreach (int n in Invites(Answers.CurrentAccID)) a.Write(n); };   // GS_FRIEND_INVITE_INFO: total, then today's by kind
            byCode[0xB03] = (q, a, s) =>   // GS_FRIEND_INVITE_INVITECOUNT_INC: kind, count
            {
                int[] n = Invites(Answers.CurrentAccID);
                int kind = q.ReadInt(), count = q.ReadInt();
                lock (s_invites) { n[0] += count; if (kind >= 1 && kind < n.Length) n[kind] += count; }
                a.Write(Answers.SUCCESS);
            };
            byCode[0xB1A] = (q, a, s) =>   // GS_FRIEND_CHEERLIST: today's cheers, then each friend (accID, cheered today)
            {
                int me = Answers.CurrentAccID;
                List<int> friends = new List<int>();
                lock (s_friends) foreach (var f in s_friends) if (f.Key == me) friends.Add(f.Value);
                a.Write(Answers.SUCCESS).Write(friends.FindAll(f => Cheered(me, f)).Count).Write((short)friends.Count);
                foreach (int f in friends) a.Write(f).Write(Cheered(me, f) ? (byte)1 : (byte)0);
            };
            byCode[0xB1C] = (q, a, s) => { bool added; lock (s_cheers) added = s_cheers.Add(new KeyValuePair<int, int>(Answers.CurrentAccID, q.ReadInt())); a.Write(added ? Answers.SUCCESS : (byte)0); };   // GS_FRIEND_CHEER: once a day
            byCode[0xB0C] = (q, a, s) =>   // GS_FRIEND_SEARCHFRIEND_INFO: UserSimpleData.UnPack a user (accID, nickname, win points, level, licence)
            {
                string text = q.ReadString();
                List<KeyValuePair<int, string>> found = Answers.Users().FindAll(u => u.Key != Answers.CurrentAccID && u.Value.Contains(text));
                a.Write(Answers.SUCCESS).Write((short)found.Count);
                foreach (var u in found) User(a, u);
            };
            byCode[0xB0A] = (q, a, s) =>   // GS_FRIEND_PROPOSEFRIEND_ADDFRIEND: the request is kept (not to a friend)
            {
                int other = q.ReadInt();
                a.Write(Are(Answers.CurrentAccID, other) ? ALREADY_FRIEND : Ask(Answers.CurrentAccID, other) ? Answers.SUCCESS : ALREADY_ASKED);
            };
            byCode[0xB0E] = (q, a, s) =>   // GS_FRIEND_ALLOWWAITFRIEND_LIST: the users who asked the logged-in account
            {
                int me = Answers.CurrentAccID;
                List<KeyValuePair<int, string>> asking = Answers.Users().FindAll(u => Asked(u.Key, me));
                a.Write(Answers.SUCCESS).Write((short)asking.Count);
                foreach (var u in asking) User(a, u);
            };
            byCode[0xB10] = (q, a, s) =>   // GS_FRIEND_ALLOWWAITFRIEND_ALLOW: the request goes, the two are friends
            {
                int me = Answers.CurrentAccID, other = q.ReadInt();
                lock (s_requests) s_requests.Remove(new KeyValuePair<int, int>(other, me));
                Befriend(me, other);
                a.Write(Answers.SUCCESS);
            };
            byCode[0xB16] = (q, a, s) => { Unfriend(Answers.CurrentAccID, q.ReadInt()); a.Write(Answers.SUCCESS); };   // GS_FRIEND_REMOVE_REQ: the friend's accID; the two are friends no more
            byCode[0xB14] = (q, a, s) =>   // GS_FRIEND_LIST: ExFriendData.UnPack a friend (the user, connected: the stand-in plays any account it holds, Versus.cs; its last access, no rank)
            {
                int me = Answers.CurrentAccID;
                List<KeyValuePair<int, string>> friends;
                lock (s_friends) friends = Answers.Users().FindAll(u => s_friends.Contains(new KeyValuePair<int, int>(me, u.Key)));
                a.Write(Answers.SUCCESS).Write((short)friends.Count);
                foreach (var u in friends)
                {
                    DateTime at = Answers.LastAccess(u.Key);
                    User(a, u);
                    a.Write((byte)1).Write((short)at.Year).Write((short)at.Month).Write((short)at.Day).Write((short)at.Hour).Write(0);
                }
            };
        }
    }
}
