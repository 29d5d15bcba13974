// The mailboxes, kept while this process runs: an item that the client registers (a reward of a quest, a level-up,
// a mission, an invite...) becomes a mail of the logged-in account, with the type, code and count sent (from the game's operators,
// its title by its type, its body empty, its date the day it came); the server tells the client that mail came (the mail alert).
// The list answers the account's mail; a mail is read, its attachment taken once, or deleted.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Mail
    {
        public const byte READ = 1, RECEIVED = 2;

        public class Item { public long ID; public int To, Type, Code, Count; public byte State; public DateTime At; }

        static readonly List<Item> s_mail = new List<Item>();
        static long s_lastID;

        // A mail's title by its type (the client's DefineEnum.eRegistItemType), as the server writes it.
        static readonly Dictionary<int, string> s_titles = new Dictionary<int, string> { { 2, "레벨업 보상" }, { 3, "랭킹 보상" }, { 4, "의뢰 보상" }, { 5, "업적 보상" },
            { 6, "도감 보너스 보상" }, { 9, "친구 초대 보상" }, { 11, "레이드 보상" }, { 18, "낚시 보상" }, { 23, "보물찾기 보상" }, { 28, "일일 미션 보상" }, { 29, "주간 미션 보상" } };

        public static List<Item> Of(int accID) { lock (s_mail) return s_mail.FindAll(m => m.To == accID); }
        static Item Find(long id) { lock (s_mail) return s_mail.Find(m => m.ID == id && m.To == Answers.CurrentAccID); }

        // A mail to the account (what the server itself pays too, e.g. a raid's reward), and the mail alert.
        public static void Send(int to, int type, int code, int count)
        {
            Item mail = new Item { To = to, Type = type, Code = code, Count = count, At = DateTime.UtcNow };
            lock (s_mail) { mail.ID = ++s_lastID; s_mail.Add(mail); }
            if (Server.Current != null) Server.Current.Later(0xE05, new PacketWriter().Write(Answers.SUCCESS));   // the mail alert
        }

        public static void Register()
        {
            var byCode = Answers.ByCode;
            byCode[0xE0C] = (q, a, s) =>   // an item mailed to the logged-in account: type, code, count
            {
                Send(Answers.CurrentAccID, q.ReadInt(), q.ReadInt(), q.ReadInt());
                a.Write(Answers.SUCCESS);
            };
            byCode[0xE02] = (q, a, s) =>   // MailData.UnPack a mail (id, sender, title, body, item code, count, read state, date): offset, count
            {
                int offset = Math.Max(0, q.ReadInt()), count = q.ReadInt();
                List<Item> list = Of(Answers.CurrentAccID);
                list = list.GetRange(Math.Min(offset, list.Count), Math.Max(0, Math.Min(count, list.Count - offset)));
                a.Write(Answers.SUCCESS).Write((short)list.Count);
                foreach (Item m in list)
                    a.Write(m.ID).Write("운영자").Write(s_titles.ContainsKey(m.Type) ? s_titles[m.Type] : "선물").Write("").Write(m.Code).Write(m.Count).Write(m.State).Write((short)m.At.Year).Write((short)m.At.Month).Write((short)m.At.Day);
            };
            byCode[0xE06] = (q, a, s) => { Item m = Find(q.ReadLong()); if (m != null && m.State == 0) m.State = READ; a.Write(Answers.SUCCESS); };
            byCode[0xE08] = (q, a, s) => { Item m = Find(q.ReadLong()); lock (s_mail) s_mail.Remove(m); a.Write(Answers.SUCCESS); };
            byCode[0xE0A] = (q, a, s) =>   // the attachment taken: once (else ETC_FAIL)
            {
                Item m = Find(q.ReadLong());
                lock (s_mail) { if (m == null || m.State == RECEIVED) { a.Write((byte)0); return; } m.State = RECEIVED; }
                a.Write(Answers.SUCCESS);
            };
        }
    }
}
