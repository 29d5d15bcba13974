// The stages' jackpots (one set a server, shared by its players): a fish sold in a stage saves part of its price into the
// stage's pot (0x1004; the saving-total alert tells the new pot), the pot is asked by stage (0x1000); a jackpot (0x1006) pays the share of the pot that the client
// drew (percent) to the account that logged in last, takes it from the pot (the saving-total alert tells the pot left) and lists the
// winner first (0x1002: five at most).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GameServer
{
    public static class Jackpot
    {
        public const int WINNERS = 5, SAVING_ALERT = 0x100B;
        public class Winner { public int AccID, Money; public string Nick; public DateTime Time; }
        public class Stage { public int Pot; public List<Winner> Winners = new List<Winner>(); }
        static readonly ConditionalWeakTable<Server, Dictionary<int, Stage>> s_stages = new ConditionalWeakTable<Server, Dictionary<int, Stage>>();

        public static Stage Of(Server server, int stageIndex)
        {
            Dictionary<int, Stage> stages = s_stages.GetValue(server, k => new Dictionary<int, Stage>());
            lock (stages)
            {
                Stage stage;
                if (!stages.TryGetValue(stageIndex, out stage)) stages[stageIndex] = stage = new Stage();
                return stage;
            }
        }

        static string Nick(int accID) { foreach (var u in Answers.Users()) if (u.Key == accID) return u.Value; return ""; }

        public static void Register()
        {
            Answers.ByCode[0x1000] = (q, a, s) => { int index = q.ReadInt(); Stage stage = Of(s, index); lock (stage) a.Write(Answers.SUCCESS).Write(index).Write(stage.Pot); };
            Answers.ByCode[0x1004] = (q, a, s) =>
            {
                int index = q.ReadInt();
                Stage stage = Of(s, index);
                lock (stage)
                {
                    stage.Pot += q.ReadInt();
                    a.Write(Answers.SUCCESS);
                    Server.Current.Later(SAVING_ALERT, new PacketWriter().Write(Answers.SUCCESS).Write(index).Write(stage.Pot));   // the pot that the players see
                }
            };
            Answers.ByCode[0x1006] = (q, a, s) =>
            {
                int index = q.ReadInt(), rate = q.ReadInt();
                Stage stage = Of(s, index);
                lock (stage)
                {
                    int money = (int)((long)stage.Pot * rate / 100);
                    stage.Pot -= money;
                    int accID = Answers.CurrentAccID;
                    stage.Winners.Insert(0, new Winner { AccID = accID, Nick = Nick(accID), Money = money, Time = DateTime.UtcNow });
                    if (stage.Winners.Count > WINNERS) stage.Winners.RemoveAt(WINNERS);
                    a.Write(Answers.SUCCESS).Write(index).Write(money);
                    Server.Current.Alert(SAVING_ALERT, new PacketWriter().Write(Answers.SUCCESS).Write(index).Write(stage.Pot));   // the pot less the payout
                }
            };
            Answers.ByCode[0x1002] = (q, a, s) =>
            {
                Stage stage = Of(s, q.ReadInt());
                lock (stage)
                {
                    a.Write(Answers.SUCCESS).Write((short)stage.Winners.Count);
                    foreach (Winner w in stage.Winners)
                        a.Write(w.AccID).Write(w.Nick).Write(w.Money).Write((short)w.Time.Year).Write((short)w.Time.Month).Write((short)w.Time.Day).Write((short)w.Time.Hour).Write((short)w.Time.Minute);
                }
            };
        }
    }
}
