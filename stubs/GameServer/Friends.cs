// The friend search and the friend requests (issue 15): a search answers the accounts whose nickname holds the text
// (not the searcher's own); a request is kept from the logged-in account to the account it asked.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Friends
    {
        public const byte ALREADY_ASKED = 5;
        static readonly HashSet<KeyValuePair<int, int>> s_requests = new HashSet<KeyValuePair<int, int>>();

        public static bool Asked(int from, int to) { lock (s_requests) return s_requests.Contains(new KeyValuePair<int, int>(from, to)); }

        public static void Register(Dictionary<int, Action<PacketReader, PacketWriter, Server>> byCode)
        {
            byCode[0xB0C] = (q, a, s) =>   // GS_FRIEND_SEARCHFRIEND_INFO: UserSimpleData.UnPack a user (accID, nickname, win points, level, licence)
            {
                string text = q.ReadString();
                List<KeyValuePair<int, string>> found = Answers.Users().FindAll(u => u.Key != Answers.CurrentAccID && u.Value.Contains(text));
                a.Write(Answers.SUCCESS).Write((short)found.Count);
                foreach (var u in found) a.Write(u.Key).Write(u.Value).Write(0).Write(Answers.START_LEVEL).Write((short)1);
            };
            byCode[0xB0A] = (q, a, s) =>   // GS_FRIEND_PROPOSEFRIEND_ADDFRIEND: the request is kept
            {
                var request = new KeyValuePair<int, int>(Answers.CurrentAccID, q.ReadInt());
                lock (s_requests) a.Write(s_requests.Add(request) ? Answers.SUCCESS : ALREADY_ASKED);
            };
        }
    }
}
