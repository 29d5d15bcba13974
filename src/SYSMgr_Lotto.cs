/*
 * Manages two lotto boxes, normal and premium. Each is a LottoProduct holding a box code and the
 * still-unclaimed prize slots 0–14. GetPatternLotto picks a new box code and refills every slot,
 * GetLottoItem draws one prize by grade and removes its slot, and Pack/UnPack move both boxes to
 * and from the server in normal-then-premium order. Awake creates both boxes, so the methods that
 * index m_LottoInfo depend on it having run; Reset keeps the objects and empties them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class SYSMgr_Lotto : MonoBehaviour
{
    public enum eLottoType
    {
        NORMAL,
        PREMIUM,
        END
    };
    /// <summary>
    /// Number of patterns per licence level; GetPatternLotto uses it to lay out pattern indexes.
    /// </summary>
    const int MAXPATTERN = 20;
    const int PATTERN_START_INDEX = 120;
    LottoProduct[] m_LottoInfo = new LottoProduct[2];    //[0]:Normal  [1]: Premium
    /// <summary>
    /// Shared scratch list reused by GetListLottoProductCodeIndex; the array that method returns is
    /// a separate copy.
    /// </summary>
    List<int> m_result = new List<int>();
    DateTime userLastRefreshTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
    DateTime afterRefreshTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);


    public void Init()
    {
        Reset();
    }

    public void Reset()
    {
        for (int i=0, count = m_LottoInfo.Length; i < count;  ++i)
        {
            if (m_LottoInfo[i] == null)
                m_LottoInfo[i] = new LottoProduct();

            m_LottoInfo[i].Reset();
        }

        m_result.Clear();
    }

    public static int GetNormalPrice()
    {
        int normalPrice = Define.GetLottoPrice((int)eLottoType.NORMAL);
        // The event value is a percent. A price of 1000 with an event value of 15 gives 1000 ×
        // 0.85 = 850, and fractional results round up, so 999 gives 849.15 and then 850.
        float Money_Event_Rate = GameMgr.Instance.GameEvent.GetLottoEventValue()*0.01f;
        normalPrice = (int)Mathf.CeilToInt(normalPrice*(1-Money_Event_Rate));
        return normalPrice;
    }

    public static int GetPremiumPrice()
    {
        int premiumPrice = Define.GetLottoPrice((int)eLottoType.PREMIUM);
        float Money_Event_Rate = GameMgr.Instance.GameEvent.GetLottoEventValue()*0.01f;
        premiumPrice = (int)Mathf.CeilToInt(premiumPrice*(1-Money_Event_Rate));
        return premiumPrice;
    }

    public DateTime GetUserLastRefreshTime()
    {
        return userLastRefreshTime;
    }

    public DateTime GetAfterRefreshTime()
    {
        return afterRefreshTime;
    }


    /// <summary>
    /// Returns the remaining slot numbers in ascending order as a new array.
    /// </summary>
    public int[] GetListLottoProductCodeIndex(eLottoType type)
    {
        int idx = (int)type;
        m_result.Clear();
        
        for(int i=0, count = m_LottoInfo[idx].m_remainProductIndex.Count; i < count ; ++i)
        {
            int index = m_LottoInfo[idx].m_remainProductIndex[i];
            m_result.Add(index);
        }

        return m_result.ToArray();
    }

    public int GetLottoCode(eLottoType type)
    {
        int idx = (int)type;
        return m_LottoInfo[idx].m_productCode;
    }

    public void GetLottoItem(eLottoType type , out int goodsCode, out int goodsCount)
    {
        int idx = (int)type;
        LottoData lottoData = GameMgr.Instance.Database.FindData<LottoData>(m_LottoInfo[idx].m_productCode);
        // Six weights, one per grade; the index RandomCountIndex returns, plus one, is used as a
        // 1-based starting grade.
        int[] lottoitemSelRates = new int[]{450,350,150,30,15,5};
        //when you add item to lotto, you must check the general lotto event
        //, Because this routine distribute from lower-level item.
        int selectIndex = RandomPlus.RandomCountIndex(lottoitemSelRates) + 1;
        int targetindex = -1;
        // Tries the chosen grade first, then higher grades, wrapping past 6 back to 1, so a start
        // of 5 tries 5, 6, 1, 2, 3, 4. The first grade with any remaining slot wins, and one of
        // its slots is picked uniformly.
        for(int i =0; i < 6; i++)
        {
            int selGrade = GetSubSelectGrade(selectIndex,i,lottoitemSelRates.Length);
            int[] selGradeProductIndex =  GetTargetRemainProductIndexes(lottoData, m_LottoInfo[idx].m_remainProductIndex, selGrade);
            // Select 1 in the target grade
            if(selGradeProductIndex.Length > 0)
            {
                targetindex = selGradeProductIndex[UnityEngine.Random.Range(0, selGradeProductIndex.Length)];
                break;
            }
        }
        if(targetindex == -1)
        {
            Debug.LogError("아이템이 하나도 없음 -> 아이템이 없으면 이 곳에 오면 안됨");
        }
        // targetindex is a position in m_remainProductIndex, not a slot number, so the slot is
        // read through it and then removed; a drawn slot cannot come up again until the box is
        // refilled.
        int productIndex = m_LottoInfo[idx].m_remainProductIndex[targetindex];

        m_LottoInfo[idx].m_remainProductIndex.RemoveAt(targetindex);

        // Each slot uses two attributes: slot 3 reads the goods code from attribute 7 and the
        // count from attribute 8.
        goodsCode = lottoData.GetAttribute((LottoData.eInt)(1+(productIndex*2)));
        goodsCount = lottoData.GetAttribute((LottoData.eInt)(2+(productIndex*2)));


        StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt((int)DefineEnum.ePopup.LOTTO, 0), 0));
    }
    /// <summary>
    /// Wraps a sum past maxGrade back toward 1: 5 + 2 with a max of 6 gives 7 − 6 = 1.
    /// </summary>
    private int GetSubSelectGrade(int selectGrade , int addGrade, int maxGrade)
    {
        selectGrade += addGrade;
        
        if(maxGrade < selectGrade)
        {
            return selectGrade - maxGrade;
        }
        return selectGrade;
    }

    /// <summary>
    /// Returns positions in remainProductIndex, not slot numbers, whose prize grade (0-based in the
    /// data) equals the 1-based grade asked for; marble rewards read MarbleData and all others read
    /// ItemData.
    /// </summary>
    private int[] GetTargetRemainProductIndexes(LottoData lottoData, List<int> remainProductIndex , int grade)
    {
        List<int> targetIndex = new List<int>();
        LoadAllDataScript dataScript = GameMgr.Instance.Database;
        for(int i=0; i < remainProductIndex.Count; ++i)
        {
            int productCode = lottoData.GetAttribute((LottoData.eInt)(1+(remainProductIndex[i]*2)));
            DefineEnum.eRewardItemType rewardType = Define.ConvertRewardCodeToEnum(productCode);
            int gradeValue = 0;
            if(rewardType == DefineEnum.eRewardItemType.MARBLE)
            {
                MarbleData data = dataScript.FindData<MarbleData>(productCode);
                gradeValue = data.GetAttribute(MarbleData.eInt.Grade);
            }
            else
            {
                ItemData data = dataScript.FindData<ItemData>(productCode);
                gradeValue = data.GetAttribute(ItemData.eShort.Grade);
            }


            if(gradeValue+1  == grade)
            {
                targetIndex.Add(i);
            }
        }


        return targetIndex.ToArray();
    }

    public void GetPatternLotto(int licence, eLottoType type)
    {
        int idx = 0;
        int code = 0;
        int exceptionCount = 0;

        while(true)
        {
            int patternCount = UnityEngine.Random.Range(0, MAXPATTERN)+1;
            // Pattern 1–20 maps to 120 + (licence − 1) × 20 + pattern, so licence 2 with pattern 7
            // gives 147; that index is combined with the normal or premium map code below.
            int patternIndex = PATTERN_START_INDEX + (licence-1)*MAXPATTERN + patternCount;

            // 보물상자 code
            int treasureBoxCode = ((int)type == (int)eLottoType.NORMAL ? (int)(DefineEnum.eMainCode.NormalLottoMap) : (int)(DefineEnum.eMainCode.PremiumLottoMap));

            code = Myutility.ConvertCodeToInt(treasureBoxCode, patternIndex);
            idx = (int) type;
            if(m_LottoInfo[idx] == null)
            {
                m_LottoInfo[idx] = new LottoProduct();
            }

            ++exceptionCount;
            // 1000회 이상 반복했을 경우 종료
            if (exceptionCount > 1000)
                break;

            // 지금 가지고 있는 보물상자와 다른 code 가 나오면 종료
            if (code != m_LottoInfo[idx].m_productCode)              
                break;
        }
        // Replaces the box code and refills all 15 slots, discarding any unclaimed ones.
        m_LottoInfo[idx].Reset(code);
    }

    /// <summary>
    /// GetLottoItem indexes a remaining slot, so it relies on this returning true first.
    /// </summary>
    public bool IsLottoable(eLottoType type)
    {
        if(m_LottoInfo[(int)type].m_remainProductIndex.Count == 0)
        {
            return false;
        }
        
        return true;
    }

    public void CreateRemainProductPopup()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316) , SYSMgr_Localize.GetText(1165), 0);
    }


    /// <summary>
    /// Asks for refresh times through the Lotto instance on GameMgr; the reply handler stores them,
    /// and this routine itself ignores the result.
    /// </summary>
    public IEnumerator RefreshTimeRoutine()
    {
        using (RequestAsync reqAsync = GameMgr.Instance.Lotto.RequestLottoRefreshTime())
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
    }

    public RequestAsync RequestLottoInfo()
    {
        int networkHeader = (int)PACKETID.GAME_LOTTO_INFO;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID 
                                    , CMsg.GetMsg(), ResponseLottoInfo);
    }

    private int ResponseLottoInfo()
    {
        CMsg.PopStart();

        byte value = CMsg.ReadByte();
        if (value == (byte)RESULT.SUCCESS)
        {
            // The normal box is read first, then the premium box, matching the order
            // RequestLottoInfoUpdate packs them.
            m_LottoInfo[0].UnPack();
            m_LottoInfo[1].UnPack();
        }
        else
        {
        }
        return (int)value;
    }

    public RequestAsync RequestLottoInfoUpdate()
    {
        int networkHeader = (int)PACKETID.GAME_LOTTO_UPDATE;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);

        m_LottoInfo[0].Pack();
        m_LottoInfo[1].Pack();
        
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID 
                                    , CMsg.GetMsg(), ResponseLottoInfoUpdate);
    }

    private int ResponseLottoInfoUpdate()
    {
        CMsg.PopStart();

        byte value = CMsg.ReadByte();
        if (value == (byte)RESULT.SUCCESS)
        {
            // The reply to an update carries the new last-refresh time, converted by
            // Define.GetTime.
            long refreshTime = CMsg.ReadLong();
            userLastRefreshTime = Define.GetTime(refreshTime);
        }
        else
        {
        }
        return (int)value;
    }

    public RequestAsync RequestLottoRefreshTime()
    {
        int networkHeader = (int)PACKETID.GAME_LOTTO_TIME;
        int REQID = RequestAsync.GetREQID();

        CMsg.PushStart(networkHeader, REQID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID 
                                    , CMsg.GetMsg(), ResponseLottoRefreshTime);
    }

    private int ResponseLottoRefreshTime()
    {
        CMsg.PopStart();

        byte value = CMsg.ReadByte();
        if (value == (byte)RESULT.SUCCESS)
        {
            // Two times follow the status, in this order: the next refresh time, then the user's
            // last refresh.
            long CheckedTime = CMsg.ReadLong();
            afterRefreshTime = Define.GetTime(CheckedTime);

            long userDataTime = CMsg.ReadLong();
            userLastRefreshTime = Define.GetTime(userDataTime);
        }
        else
        {
        }
        return (int)value;
    }


	#region Use(NetWorkMoudul)
    /// <summary>
    /// Creates both boxes when the component wakes, so Reset and the network handlers find them
    /// non-null.
    /// </summary>
    private void Awake()
    {
        m_LottoInfo[0] = new LottoProduct();
        m_LottoInfo[1] = new LottoProduct();
    }
	#endregion
}

class LottoProduct
{
    /// <summary>
    /// Slots per box, numbered 0 to 14.
    /// </summary>
    private const int MAXPRODUCT = 15;
    public int m_productCode;
    public List<int> m_remainProductIndex; //0~14 count 15;

    public LottoProduct()
    {
        m_remainProductIndex = new List<int>();
    }

    public void Reset()
    {
        m_productCode = 0;
        m_remainProductIndex.Clear();
    }

    /// <summary>
    /// Sets the box code and refills slots 0–14 in ascending order, which Pack relies on.
    /// </summary>
    public void Reset(int code)
    {
        m_productCode = code;
        m_remainProductIndex.Clear();

        for (int i = 0; i < MAXPRODUCT; ++i)
        {
            m_remainProductIndex.Add(i);
        }
    }

    /// <summary>
    /// Reads the box code, then 15 flag bytes in which 1 means the slot is still unclaimed; any
    /// other byte leaves that slot out.
    /// </summary>
    public void UnPack()
    {
        m_remainProductIndex.Clear();

        m_productCode = CMsg.ReadInt();
        // A code whose sub index is 0 is rewritten to sub index 1 of the same main code.
        if (Myutility.GetSubCodeIndexByCode(m_productCode) == 0)
        {
            int mainIndex = Myutility.GetMainCodeIndexByCode(m_productCode);
            m_productCode = Myutility.ConvertCodeToInt(mainIndex, 1);
        }

        for (int i = 0; i < MAXPRODUCT; ++i)
        {
            byte value = CMsg.ReadByte();
            if (value == (byte)1)
            {
                m_remainProductIndex.Add(i);
            }
        }
    }

    /// <summary>
    /// Writes the box code, then one byte per slot: 1 if the slot remains and 0 if not. The walk
    /// advances through m_remainProductIndex alongside the slot counter, so the list must be
    /// ascending; remaining slots {1, 4} write 0,1,0,0,1 followed by ten zeros.
    /// </summary>
    public void Pack()
    {
        CMsg.Write(m_productCode);

        // An empty list writes 15 zeros, the same bytes the loop below would produce.
        if (m_remainProductIndex.Count == 0)
        {
            for (int i = 0; i < MAXPRODUCT; ++i)
                CMsg.Write((byte)0);
            return;
        }

        int count = 0;
        int idx = 0;
        int maxCount = m_remainProductIndex.Count;
        
		for ( ; count < MAXPRODUCT;)
		{
			if(idx < maxCount && count == m_remainProductIndex[idx])
			{
				 CMsg.Write((byte)1);
				++idx;
			}
			else
			{
				CMsg.Write((byte)0);
			}

			++count;
		}
		
    }
}
