// The chat server's channels, kept while this process runs: a connection joins a channel, and a message that it sends
// goes to every connection of its channel, its own too (the chat alert: the sender's account, the nickname and the text as sent).
using System.Collections.Generic;

namespace GameServer
{
    public static class Chat
    {
        public const int ALERT = 0x1A04;

        static readonly Dictionary<Connection, KeyValuePair<int, int>> s_members = new Dictionary<Connection, KeyValuePair<int, int>>();   // channel, account

        public static void Register()
        {
            Answers.ByCode[0x1A00] = (q, a, s) =>   // join a channel
            {
                lock (s_members) s_members[Server.Current] = new KeyValuePair<int, int>(q.ReadInt(), Answers.CurrentAccID);
                a.Write(Answers.SUCCESS);
            };
            Answers.ByCode[0x1A02] = (q, a, s) =>   // send: nickname, text
            {
                string nick = q.ReadString(), text = q.ReadString();
                KeyValuePair<int, int> me;
                List<Connection> channel = new List<Connection>();
                lock (s_members)
                {
                    if (!s_members.TryGetValue(Server.Current, out me)) { a.Write((byte)0); return; }   // no channel joined
                    foreach (var m in s_members) if (m.Value.Key == me.Key) channel.Add(m.Key);
                }
                a.Write(Answers.SUCCESS);
                foreach (Connection c in channel) c.Alert(ALERT, new PacketWriter().Write(me.Value).Write(nick).Write(text));
            };
        }
    }
}
