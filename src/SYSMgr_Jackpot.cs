/*
 * Runs the client side of a per-stage jackpot: a local 2% roll decides whether to ask the server
 * for a payout, a weighted roll picks the payout rate, and request/response pairs keep the stage's
 * pooled total, the winner list and the last payout in fields. Each Request method builds a
 * message in the shared CMsg buffer and hands the matching Response method to RequestAsync, which
 * reads the reply back from CMsg. Init must run before Reset or any response, because it allocates
 * the winner records and registers the two server-pushed alert handlers. m_stageIndex, set through
 * SetStageIndex, is the stage used by the one-argument requests and by the total-money alert
 * filter.
 */
using UnityEngine;
using System.Collections;

public class SYSMgr_Jackpot : MonoBehaviour 
{
	/// <summary>
	/// Number of winner records kept; ResponseJackpotPlayerList writes into these slots.
	/// </summary>
	const int COUNT_JACKPOTPLAYER = 5;

    private JackPotPlayerInfo[] m_jackpotPlayer;
    private JackPotPlayerInfo m_jackpotAlertPlayerInfo;
    private int m_stageTotalJackpotMoney;
    private int m_stageIndex;

    private int m_jackpotRate;
    private int m_jackpotMoney;


    [SerializeField]
    private int RATE_JACKPOT = 2;
    [SerializeField]
    private float RATE_STAGESAVING = 0.1f;

    public void Init()
    {
        m_jackpotPlayer = new JackPotPlayerInfo[COUNT_JACKPOTPLAYER];
        for(int i=0, count = COUNT_JACKPOTPLAYER; i < count; ++i)
            m_jackpotPlayer[i] = new JackPotPlayerInfo();

        m_jackpotAlertPlayerInfo = new JackPotPlayerInfo();
        RegistAlertRequest();
    }

    public void Reset()
    {
        m_jackpotAlertPlayerInfo.Reset();
        m_jackpotMoney = 0;
		for(int i = 0, count =COUNT_JACKPOTPLAYER; i < count; ++i)
			m_jackpotPlayer[i].Reset();
		m_jackpotRate = 0;
        m_stageIndex = 0;
        m_stageTotalJackpotMoney = 0;
    }

	public int StageTotalJackpotMoney
	{
		get
		{
			return m_stageTotalJackpotMoney;
		}
	}

	public int JackpotRate
	{
		get
		{
			return m_jackpotRate;
		}
	}

    public int JackpotMoney
    {
        get
        {
            return m_jackpotMoney;
        }
    }

    #region AlertRequest
    public void RegistAlertRequest()
    {
        NetworkManager.RegistAlertReqest((int)PACKETID.ALERT_JACKPOT, ResponseAlertJackpot);
        NetworkManager.RegistAlertReqest((int)PACKETID.ALERT_JACKPOT_SAVING_TOTAL_MONEY, ResponseAlertSavingTotalMoney);
    }
    #endregion
    
    public void SetStageIndex(int stageIndex)
    {
        m_stageIndex = stageIndex;
    }

    public bool IsJackpot()
    {
        bool bResult = false;
        int randvalue = UnityEngine.Random.Range(0, 100);
        if(randvalue < RATE_JACKPOT)
            bResult = true;

        return bResult;
    }

    /// <summary>
    /// Draws 0–999 and walks cumulative weights for rates 10 to 90 in steps of 10. The weights come
    /// out as 52, 171, 182, 173, 153, 125, 91, 50 and 3, which sum to 1000, so every draw picks a
    /// rate. A draw of 300 passes 52 and 223 and stops at 405, giving a rate of 30.
    /// </summary>
    public int GetJackPotMoneyRate()
    {
        int jackpotMoneyRate = 0;

        const int minRate = 10;
        const int maxRate = 90;

        int randvalue = UnityEngine.Random.Range(0, 1000);
        int percent = 0;
        
        for(int i=minRate; i<=maxRate; i+= 10)
        {
            int rate = CalculateJackpotTypeRate(i);
            percent += rate;
            if(randvalue < percent)
            {
                jackpotMoneyRate = i;
                break;
            }
        }
        return jackpotMoneyRate;
    }


    /// <summary>
    /// Truncates 246 + 951/(5 − r) − r²/35 to an int. For r = 10 that is 246 − 190.2 − 2.86 =
    /// 52.94, which becomes 52. GetJackPotMoneyRate passes only 10 to 90.
    /// </summary>
    private int CalculateJackpotTypeRate(float jackpotMoneyRate)
    {
        const int   stand1 =   246;
        const float stand2 =   951f;
        const float stand3 =   5f;
        const float stand4 =   35f;

        return (int)(stand1 + stand2 / (stand3 - jackpotMoneyRate) - jackpotMoneyRate * jackpotMoneyRate / stand4);
    }

    public int GetSavingMoneyInStage(int fishGold)
    {
        // Rounds up, so 25 gold gives 2.5 and then 3, while 0 gives 0.
        return Mathf.CeilToInt(fishGold * RATE_STAGESAVING);
    }

    /// <summary>
    /// Ends at once on a failed roll. Otherwise it asks for a payout at the current stage with a
    /// freshly drawn rate, waits for the reply, and then shows the jackpot view whatever the
    /// result.
    /// </summary>
    public IEnumerator JackpotRoutine()
    {
        if(IsJackpot() == false)
            yield  break;


        using (RequestAsync reqAsync = RequestJackpotMoney(m_stageIndex, GetJackPotMoneyRate()))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            
            int reqResult = reqAsync.GetResult();
            if (reqResult == (int)RESULT.SUCCESS)
            {

            }
            else
            {
                
            }
        }
		UI2_UIManager.Instance.ShowUI(UI2_ViewCode.JACKPOT);
    }

    public RequestAsync RequestSavingTotalMoneyInStage(int stageIndex)
    {
        int networkHeader = (int)PACKETID.GAME_JACKPOT;
        int REQID = RequestAsync.GetREQID();
        
		// The write order after PushStart is the layout the server reads; here only the stage
		// index follows the header.
		CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(stageIndex);
        CMsg.PushStop();

		return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, 
			 CMsg.GetMsg(), ResponseSavingTotalMoneyInStage);
    }

	private int ResponseSavingTotalMoneyInStage()
	{
		CMsg.PopStart();
		
		byte value = CMsg.ReadByte();
		if(value == (byte)RESULT.SUCCESS)
        {
            // The stage index is read only to move past it; the total is stored whichever stage it
            // names.
            int stageIndex = CMsg.ReadInt();
            int totalMoney = CMsg.ReadInt();
            m_stageTotalJackpotMoney = totalMoney;
        }
        else
        {
        }
		return (int)value;
	}
    
    public RequestAsync RequestJackpotPlayerList(int stageIndex)
    {
        int networkHeader = (int)PACKETID.GAME_JACKPOT_LIST;
        int REQID = RequestAsync.GetREQID();
        
		CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(stageIndex);
		CMsg.PushStop();

		return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, 
			 CMsg.GetMsg(), ResponseJackpotPlayerList);
    }

	private int ResponseJackpotPlayerList()
	{
		CMsg.PopStart();
		
		byte value = CMsg.ReadByte();
		if(value == (byte)RESULT.SUCCESS)
		{
            // Records fill from slot 0 in order; slots beyond count keep their earlier contents.
            short count = CMsg.ReadShort();
            for(int i=0; i < count; ++i)
            {
                m_jackpotPlayer[i].UnPack();    
            }
		}
        else
        {
		    
        }
		return (int)value;
	}

    public RequestAsync RequestMoneySavingInStage(int money)
    {
        int networkHeader = (int)PACKETID.GAME_JACKPOT_SAVING_MONEY;
        int REQID = RequestAsync.GetREQID();
        
		CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(m_stageIndex);
        CMsg.Write(money);
		CMsg.PushStop();

		return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, 
			 CMsg.GetMsg(), null);    
    }

    /// <summary>
    /// Sends the same message as the one-argument overload but with an explicit stage instead of
    /// m_stageIndex; neither overload passes a response handler.
    /// </summary>
    public RequestAsync RequestMoneySavingInStage(int stageIndex , int money)
    {
        int networkHeader = (int)PACKETID.GAME_JACKPOT_SAVING_MONEY;
        int REQID = RequestAsync.GetREQID();
        
		CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(stageIndex);
        CMsg.Write(money);
		CMsg.PushStop();

		return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, 
			 CMsg.GetMsg(), null);    
    }

    /// <summary>
    /// Stores the requested rate in m_jackpotRate before the reply arrives, so JackpotRate reports
    /// it even when the server refuses.
    /// </summary>
    public RequestAsync RequestJackpotMoney(int jackpotMoneyRate)
    {
        int networkHeader = (int)PACKETID.GAME_JACKPOT_JACKPOT;
        int REQID = RequestAsync.GetREQID();
        
		CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(m_stageIndex);
        CMsg.Write(jackpotMoneyRate);
		CMsg.PushStop();
        m_jackpotRate = jackpotMoneyRate;

		return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, 
			 CMsg.GetMsg(), ResponseJackpotMoney);
    }

    public RequestAsync RequestJackpotMoney(int stageIndex , int jackpotMoneyRate)
    {
        int networkHeader = (int)PACKETID.GAME_JACKPOT_JACKPOT;
        int REQID = RequestAsync.GetREQID();
        
		CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(stageIndex);
        CMsg.Write(jackpotMoneyRate);
		CMsg.PushStop();
        m_jackpotRate = jackpotMoneyRate;

		return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, 
			 CMsg.GetMsg(), ResponseJackpotMoney);
    }


	private int ResponseJackpotMoney()
	{
		CMsg.PopStart();
		
		byte value = CMsg.ReadByte();
		if(value == (byte)RESULT.SUCCESS)
		{
		    // Read only to keep the stream position; the amount after it is what gets stored.
		    int stageIndex = CMsg.ReadInt();
            int jackpotMoney = CMsg.ReadInt();

			m_jackpotMoney = jackpotMoney;

			// Gold is added, through a coroutine on this component, only when the player check for
			// this amount passes; m_jackpotMoney is set either way.
			if(GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, jackpotMoney) )
			{
				StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.JACKPOT, DefineEnum.eCashType.GOLD, jackpotMoney));
			}
		}
        else
        {
		    
        }
		return (int)value;
	}


    private int ResponseAlertJackpot()
    {
		CMsg.PopStart();
		
		byte value = CMsg.ReadByte();
		if(value == (byte)RESULT.SUCCESS)
        {
            int stageIndex = CMsg.ReadInt();
            // One record follows the stage index. It reuses m_jackpotAlertPlayerInfo, so each
            // alert overwrites the previous one before its text goes to guild chat as a system
            // line.
            m_jackpotAlertPlayerInfo.UnPack();

            GameMgr.Instance.Guild.GuildChatText.SetSystemText(m_jackpotAlertPlayerInfo.GetText(stageIndex));
        }
        else
        {
        }
		return (int)value;
    }
    
    private int ResponseAlertSavingTotalMoney()
    {
		CMsg.PopStart();
		
		byte value = CMsg.ReadByte();
		if(value == (byte)RESULT.SUCCESS)
        {
            int stageIndex = CMsg.ReadInt();
            int totalMoney = CMsg.ReadInt();
            // Totals pushed for other stages are ignored, which relies on SetStageIndex having
            // named the current stage.
            if(m_stageIndex == stageIndex)
            {
                m_stageTotalJackpotMoney = totalMoney;
            }
        }
        else
        {
        }
		return (int)value;
    }
}
