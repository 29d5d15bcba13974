/*
 * Keeps a client-side copy of the player's received mail and wraps the mail packets: listing,
 * sending, read marks, deletion, item claim and item registration. ResponseMailRecieveList
 * rebuilds the local list from the server, while RecieveItemComplete and DeleteMail change only
 * the local copy, so each one pairs with its own request. The server-pushed mail alert registered
 * in Init only raises the new-mail counter; the list changes only when it is requested again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SYSMgr_MailBox : MonoBehaviour
{
    /// <summary>
    /// Page size sent with every list request.
    /// </summary>
    const int MAILMAXCOUNT = 100;
    List<MailData> m_reciveMail = new List<MailData>();
    /// <summary>
    /// Scratch list for GetListRecieveMail; the array that method returns is a separate copy.
    /// </summary>
    List<int> m_result = new List<int>();
    
    public void Init()
    {
        RegistAlertRequest();
    }

    private void RegistAlertRequest()
    {
        NetworkManager.RegistAlertReqest((int)PACKETID.NETWORK_ALERT_MAIL_BOX, ResponseMailAert);
    }
    
    public void Reset()
    {
        m_reciveMail.Clear();
        m_result.Clear();
    }

    /// <summary>
    /// Returns positions 0 to count − 1. They stay valid for FindMailDataByListIndex only until the
    /// list is rebuilt or a mail is deleted.
    /// </summary>
    public int[] GetListRecieveMail()
    {
        m_result.Clear();
        for(int i = 0, count = m_reciveMail.Count; i < count ; ++i)
        {
            m_result.Add(i);
        }
        return m_result.ToArray();
    }

    public MailData FindMailDataByListIndex(int index)
    {
        // An index outside 0 to count − 1 makes the list indexer throw.
        return m_reciveMail[index];
    }

    /// <summary>
    /// Sets m_isRead to 2 on the first mail with this ID; an unknown ID changes nothing. The
    /// matching packet is sent by RequestMailItemRecieve.
    /// </summary>
    public void RecieveItemComplete(long mailID)
    {
        for (int i = 0, count = m_reciveMail.Count ; i < count ; ++i )
        {
            if (m_reciveMail[i].m_ID == mailID)
            {
                m_reciveMail[i].m_isRead = 2;
                break;
            }
        }
    }

    /// <summary>
    /// Removes only the local copy; RequestMailDelete sends the deletion packet.
    /// </summary>
    public void DeleteMail(long mailID)
    {
        for (int i = 0, count = m_reciveMail.Count ; i < count ; ++i )
        {
            if (m_reciveMail[i].m_ID == mailID)
            {
                m_reciveMail.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the confirmation popup only when the request succeeds and isMsg is true; a failure
    /// ends without any message.
    /// </summary>
    public IEnumerator RegistItemMail( DefineEnum.eRegistItemType type, int code, int value, bool isMsg = true)
    {
        using (RequestAsync reqAsync = RequestMailItemRegister((int)type , code, value))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            
            int reqResult = reqAsync.GetResult();
            if (reqResult == (int)RESULT.SUCCESS)
            {
                if (isMsg)
                {
                    UI_PopupMgr.CreatePopup( string.Empty, SYSMgr_Localize.GetText(5273));
                }
            }
        }
    }



    /////////////////////////////////////////////////////////////////////////////////////
    /// Network Function
    /////////////////////////////////////////////////////////////////////////////////////

    #region Mail_Send
    public RequestAsync RequestMailSend(string nickName, string bodyText)
    {
        int networkHeader = (int)PACKETID.NETWORK_MAIL_SEND;
        int REQID = RequestAsync.GetREQID();
        string sendUsername = GameMgr.Instance.Player.GetNickName();

        CMsg.PushStart(networkHeader, REQID);
        // The recipient nickname goes first, then the sender's own nickname, then the body.
        CMsg.Write(nickName);
        CMsg.Write(sendUsername);
        CMsg.Write(bodyText);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID,
             CMsg.GetMsg(), ResponseMailSend);
    }
    
    private int ResponseMailSend()
    {
        CMsg.PopStart();

        byte value = CMsg.ReadByte();

        return (int)value;
    }
    #endregion

    #region Mail_ReceiveList
    public RequestAsync RequestMailRecieveList(int offset)
    {
        int networkHeader = (int)PACKETID.NETWORK_MAIL_RECEIVE_LIST;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(offset);
        // The server receives the offset and a fixed page size of 100.
        CMsg.Write(MAILMAXCOUNT);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID,
             CMsg.GetMsg(), ResponseMailRecieveList);
    }

    private int ResponseMailRecieveList()
    {
        CMsg.PopStart();

        byte value = CMsg.ReadByte();
        if (value == (byte)RESULT.SUCCESS)
        {
            // A successful reply replaces the whole list, so earlier pages are not kept.
            m_reciveMail.Clear();
            int recieveCount = CMsg.ReadShort();
            for (int i = 0; i < recieveCount; ++i)
            {
                MailData mailData = new MailData();
                mailData.UnPack();
                m_reciveMail.Add(mailData);
            }
        }
        else
        {
        }
        return (int)value;
    }
    #endregion

    #region Mail_AlertRequest
    private int ResponseMailAert()
    {
        CMsg.PopStart();

        byte value = CMsg.ReadByte();
        if (value == (byte)RESULT.SUCCESS)
        {
            // Each alert adds one to the mail counter and carries no mail data.
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.MAIL, 1);

        }
        else
        {
        }
        return (int)value;
    }
    #endregion

    #region Mail_ReadOK
    public RequestAsync RequestMailReadOK(long mailID)
    {
        int networkHeader = (int)PACKETID.NETWORK_MAIL_READ_OK;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(mailID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID,
             CMsg.GetMsg(), null);
    }
    #endregion

    #region Mail_Delete
    public RequestAsync RequestMailDelete(long mailID)
    {
        int networkHeader = (int)PACKETID.NETWORK_MAIL_DELETE;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(mailID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID,
             CMsg.GetMsg(), null);
    }
    #endregion


    #region Mail_ItemRecieve
    public RequestAsync RequestMailItemRecieve(long mailID)
    {
        int networkHeader = (int)PACKETID.NETWORK_MAIL_ITEM_RECIEVE;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(mailID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID,
             CMsg.GetMsg(), null);
    }
    #endregion

    /// <summary>
    /// Sends the type as an int, followed by the code and the count. Like the read, delete and
    /// claim requests, it passes no response handler, so nothing in this class reads the reply.
    /// </summary>
    public RequestAsync RequestMailItemRegister(int type , int itemCode, int itemCount)
    {
        int networkHeader = (int)PACKETID.NETWORK_MAIL_ITEM_REGISTER;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(type);
        CMsg.Write(itemCode);
        CMsg.Write(itemCount);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID,
             CMsg.GetMsg(), null);
    }
}

[System.Serializable]
public class MailData
{
	const long STAMINAACCID = 14;

    public long m_ID = 0;
    public string m_senderNickname;
    public string m_headText;
    public string m_body;
    public int m_itemcode;
    public int m_itemCount;
    public byte m_isRead;
    public short m_year;
    public short m_month;
    public short m_day;
    
    public MailData()
    {

    }
    
    public DateTime ReceiveTime
    {
        get
        {
            // A date-only value with unspecified kind, so ToLocalTime treats midnight of that day
            // as UTC; zero fields make the constructor throw.
            return new DateTime((int)m_year, (int)m_month, (int)m_day ).ToLocalTime();
        }
    }

    public int GetRemainHour(DateTime timeNow)
    {
        // 30 days in hours
        DateTime expriedDate = ReceiveTime;
        // Elapsed hours are truncated before being subtracted from 720: after 50.9 hours the
        // result is 670, and it goes negative once the period has passed.
        return 720 - (int)(timeNow - expriedDate).TotalHours;
    }

    /// <summary>
    /// The field order must match the server's record; ResponseMailRecieveList calls this once per
    /// mail.
    /// </summary>
    public void UnPack()
    {
        m_ID = CMsg.ReadLong();
        m_senderNickname = CMsg.ReadString();
        m_headText = CMsg.ReadString();
        m_body = CMsg.ReadString();
        m_itemcode = CMsg.ReadInt();
        m_itemCount = CMsg.ReadInt();
        m_isRead = CMsg.ReadByte();
        m_year = CMsg.ReadShort();
        m_month = CMsg.ReadShort();
        m_day = CMsg.ReadShort();
    }
}
