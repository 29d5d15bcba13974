/*
 * Holds one jackpot winner record read from the shared CMsg stream and turns it into a localized
 * announcement line. UnPack fills the fields in a fixed wire order, and GetText formats them
 * together with the stage's name text.
 */
using System;

public class JackPotPlayerInfo 
{
    public int m_accID;
    public string m_nickname;
    public int m_money;
    public short m_jackpotYear;
    public short m_jackpotMonth;
    public short m_jackpotDay;
    public short m_jackpotHour;
    public short m_jackpotMinute;

    public JackPotPlayerInfo()
    {
        
    }

    public void Reset()
    {
        m_accID = 0;
        m_nickname = string.Empty;
        m_money =0;
        m_jackpotYear =0;
        m_jackpotMonth = 0;
        m_jackpotDay =0;
        m_jackpotHour =0;
        m_jackpotMinute =0;
    }

    public JackPotPlayerInfo UnPack()
    {
        m_accID = CMsg.ReadInt();
        // An account ID of zero marks an empty record: no further fields are read, so the stream
        // stays aligned only if the sender writes just the int in that case.
        if(m_accID == 0)
        {
            m_nickname = string.Empty;
            m_money =0;
            m_jackpotYear =0;
            m_jackpotMonth = 0;
            m_jackpotDay =0;
            m_jackpotHour =0;
            m_jackpotMinute =0;
        
            return this;
        }

        m_nickname = CMsg.ReadString();
        m_money =  CMsg.ReadInt();
        m_jackpotYear = CMsg.ReadShort();
        m_jackpotMonth = CMsg.ReadShort();
        m_jackpotDay =CMsg.ReadShort();
        m_jackpotHour = CMsg.ReadShort();
        m_jackpotMinute = CMsg.ReadShort();
        
        return this;
    }

    public string GetText(int stageIndex)
    {
        LoadAllDataScript dataScript = GameMgr.Instance.Database;
        TextData textData = dataScript.FindData<TextData>(dataScript.FindData<MapData>(Myutility.ConvertCodeToInt((int)DefineEnum.eMainCode.StageMap, stageIndex)).GetAttribute(MapData.eInt.TextCode));

        // The stored fields have unspecified kind, so ToLocalTime treats them as UTC. Zeros left
        // by Reset or an empty record make the DateTime constructor throw, so call this only on a
        // filled record.
        DateTime date = new DateTime((int)m_jackpotYear, (int)m_jackpotMonth, (int)m_jackpotDay, (int)m_jackpotHour, (int)m_jackpotMinute, 0).ToLocalTime();
        // "#,0" groups digits, so 1234567 becomes 1,234,567, and "D2" pads the hour and minute to
        // two digits, so 5 becomes 05.
        string str = string.Format(SYSMgr_Localize.GetText(2003), textData.GetAttribute(TextData.eStr.Text1), 
            m_nickname,
            m_money.ToString("#,0"),
            date.Year.ToString(),
            date.Month.ToString() ,
            date.Day.ToString() ,
            date.Hour.ToString("D2") ,
            date.Minute.ToString("D2"));

        return str;
    }
}
