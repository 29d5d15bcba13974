// The friend search and the friend requests (issue 15): a search answers the accounts whose nickname holds the text
// (not the searcher's own); a request is kept from the logged-in account to the account it asked; an account lists the
// requests it was sent, and one it allows makes the two friends (the friend list: a visit to a friend's aquarium, issue 12;
// the VS mode's friend duel and rank, issue 9).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Friends
    {
        public const byte ALREADY_ASKED = 5;
        static readonly HashSet<KeyValuePair<int, int>> s_requests = new HashSet<KeyValuePair<int, int>>();

        public static bool Asked(int from, int to) { lock (s_requests) return s_requests.Contains(new KeyValuePair<int, int>(from, to)); }
        public static bool Ask(int from, int to) { lock (s_requests) return s_requests.Add(new KeyValuePair<int, int>(from, to)); }

        // The friends of each account, kept when a request is allowed (both ways).
        static readonly HashSet<KeyValuePair<int, int>> s_friends = new HashSet<KeyValuePair<int, int>>();
        public static void Befriend(int a, int b) { lock (s_friends) { s_friends.Add(new KeyValuePair<int, int>(a, b)); s_friends.Add(new KeyValuePair<int, int>(b, a)); } }

        // A user as UserSimpleData.UnPack reads it (accID, nickname, ranking points, level, licence).
        internal static void User(PacketWriter a, KeyValuePair<int, string> u) { a.Write(u.Key).Write(u.Value).Write(Versus.Of(u.Key).Points).Write(Answers.LevelOf(u.Key)).Write((short)Answers.START_LICENCE); }

        public static void Register(Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0xB0C] = (q, a, s) =>   // GS_FRIEND_SEARCHFRIEND_INFO: UserSimpleData.UnPack a user (accID, nickname, win points, level, licence)
            {
                string text = q.ReadString();
                List<KeyValuePair<int, string>> found = Answers.Users().FindAll(u => u.Key != Answers.CurrentAccID && u.Value.Contains(text));
                a.Write(Answers.SUCCESS).Write((short)found.Count);
                foreach (var u in found) User(a, u);
            };
            byCode[0xB0A] = (q, a, s) =>   // GS_FRIEND_PROPOSEFRIEND_ADDFRIEND: the request is kept
            {
                a.Write(Ask(Answers.CurrentAccID, q.ReadInt()) ? Answers.SUCCESS : ALREADY_ASKED);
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
