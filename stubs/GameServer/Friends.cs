// The friend search and the friend requests (issue 15): a search answers the accounts whose nickname holds the text
// (not the searcher's own); a request is kept from the logged-in account to the account it asked. The asked account's allow
// makes them friends (issue 9: the friend list, the VS mode's friend duel and rank).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Friends
    {
        public const byte ALREADY_ASKED = 5;
        static readonly HashSet<KeyValuePair<int, int>> s_requests = new HashSet<KeyValuePair<int, int>>();

        public static bool Asked(int from, int to) { lock (s_requests) return s_requests.Contains(new KeyValuePair<int, int>(from, to)); }

        // The friendships (issue 9's friend duel lists them): an asked account allowed the asker (0xB10).
        static readonly HashSet<KeyValuePair<int, int>> s_friends = new HashSet<KeyValuePair<int, int>>();
        public static void Befriend(int a, int b) { lock (s_requests) { s_friends.Add(new KeyValuePair<int, int>(a, b)); s_friends.Add(new KeyValuePair<int, int>(b, a)); } }

        // UserSimpleData.UnPack: accID, nickname, ranking points, level, licence.
        static void User(PacketWriter a, KeyValuePair<int, string> u) { a.Write(u.Key).Write(u.Value).Write(Versus.Of(u.Key).Points).Write(Answers.LevelOf(u.Key)).Write((short)Answers.START_LICENCE); }

        static bool Friend(int a, int b) { lock (s_requests) return s_friends.Contains(new KeyValuePair<int, int>(a, b)); }

        public static void Register(Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0xB0C] = (q, a, s) =>   // GS_FRIEND_SEARCHFRIEND_INFO: UserSimpleData.UnPack a user (accID, nickname, win points, level, licence)
            {
                string text = q.ReadString();
                List<KeyValuePair<int, string>> found = Answers.Users().FindAll(u => u.Key != Answers.CurrentAccID && u.Value.Contains(text));
                a.Write(Answers.SUCCESS).Write((short)found.Count);
                foreach (var u in found) a.Write(u.Key).Write(u.Value).Write(0).Write(Answers.START_LEVEL).Write((short)1);
            };
            byCode[0xB0E] = (q, a, s) =>   // GS_FRIEND_ALLOWWAITFRIEND_LIST: the accounts that asked the logged-in account
            {
                List<KeyValuePair<int, string>> askers = Answers.Users().FindAll(u => Asked(u.Key, Answers.CurrentAccID) && !Friend(u.Key, Answers.CurrentAccID));
                a.Write(Answers.SUCCESS).Write((short)askers.Count);
                foreach (var u in askers) User(a, u);
            };
            byCode[0xB10] = (q, a, s) => { Befriend(q.ReadInt(), Answers.CurrentAccID); a.Write(Answers.SUCCESS); };   // GS_FRIEND_ALLOWWAITFRIEND_ALLOW: friends
            byCode[0xB14] = (q, a, s) =>   // GS_FRIEND_LIST (FriendData.UnPack): each friend connected (the stand-in plays any account it holds, Versus.cs), seen now
            {
                List<KeyValuePair<int, string>> friends = Answers.Users().FindAll(u => Friend(Answers.CurrentAccID, u.Key));
                DateTime now = DateTime.UtcNow;
                a.Write(Answers.SUCCESS).Write((short)friends.Count);
                foreach (var u in friends) { User(a, u); a.Write((byte)1).Write((short)now.Year).Write((short)now.Month).Write((short)now.Day).Write((short)now.Hour).Write(0); }
            };
            byCode[0xB0A] = (q, a, s) =>   // GS_FRIEND_PROPOSEFRIEND_ADDFRIEND: the request is kept
            {
                var request = new KeyValuePair<int, int>(Answers.CurrentAccID, q.ReadInt());
                lock (s_requests) a.Write(s_requests.Add(request) ? Answers.SUCCESS : ALREADY_ASKED);
            };
        }
    }
}
