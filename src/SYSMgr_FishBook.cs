/*
 * Keeps the player's fish collection on the client: a card array filled from the server, a map
 * from each fish code to the stage and step where it appears, per-stage bonus sets, and the
 * top-three world and friend rankings for one fish. makeCardList waits for the database, then
 * walks every unlocked fishing stage's five steps and ten fish slots to build the place map and
 * the total that collection missions divide by. Each Request method writes a packet through CMsg
 * between PushStart and PushStop and sends it. The paired Response callbacks read the reply back
 * through CMsg in the same field order and refill the shared arrays and lists. ADDCard and
 * CheckFishBonusListComplete form the update path after a catch, feeding mission progress, bonus
 * updates and reward mail.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class SYSMgr_FishBook : MonoBehaviour
{
    /// <summary>
    /// Sizes both rank arrays; the rank responses clamp the received count to it, so at most three
    /// entries per list are kept.
    /// </summary>
    const int MAX_FISHRANK = 3;
	
    /// <summary>
    /// Fish code to the stage and step it was first found in by makeCardList. The indexer throws
    /// KeyNotFoundException for codes not placed there, including any lookup made before
    /// makeCardList has run.
    /// </summary>
    [SerializeField] private Dictionary<int,PlaceInfo> m_fishPlaceDic = null;

    /// <summary>
    /// Card array indexed by card position. ResponseFishBookList replaces it with an array of the
    /// server's count and puts each fish at the index derived from its code, so positions no record
    /// maps to stay null.
    /// </summary>
    [SerializeField] private FishData[] m_fishBookList = null;
    /// <summary>
    /// Number of distinct fish codes across unlocked stages, counted by makeCardList; ADDCard
    /// divides by it.
    /// </summary>
    private int m_totalAlmancCount;
    /// <summary>
    /// Cards with a grade above zero: recounted by ResponseFishBookList and raised by ADDCard when
    /// a card first gets a grade.
    /// </summary>
    private int m_haveTotalCount;

    /// <summary>
    /// Rank-up flags per fish for the current stage; the capacity of 50 matches a stage's 5 steps
    /// times 10 fish slots.
    /// </summary>
    private Dictionary<int,MyFishRankStruct> m_myFishRankDic = new Dictionary<int, MyFishRankStruct>(50);

    /// <summary>
    /// Scratch list shared by GetCardListIndexByStepCode and GetListFishbookBonuse; each clears it
    /// first and returns a ToArray copy, so earlier results are not changed by later calls.
    /// </summary>
    private List<int> result = new List<int>();

    private List<MyFishBookBonusData> m_fishBookBonusData = new List<MyFishBookBonusData>();

    /// <summary>
    /// Returns at once; the place map and total count are only filled once the coroutine sees the
    /// database loaded.
    /// </summary>
    public void Init()
    {
        GameMgr.Instance.StartCoroutine(makeCardList());
    }

    /// <summary>
    /// Clears bonus progress, the world record, both rank lists and the owned count; the card
    /// array, the place map, the per-fish rank flags and the total count keep their values.
    /// </summary>
    public void Reset()
    {
        m_fishBookBonusData.Clear();

        m_fishBookBonusData.Clear();

        m_worldRecord.Reset();

        // The rank arrays hold structs, so calling Reset on an element changes the stored slot
        // itself.
        for(int i=0,imax = MAX_FISHRANK; i<imax; i++)
        {
            m_worldFishRank[i].Reset();
            m_friendFishRank[i].Reset();
        }

        m_haveTotalCount = 0;

        result.Clear();
    }



    /// <summary>
    /// Needs the card array from ResponseFishBookList; while it is still null, reading Length
    /// throws.
    /// </summary>
    public int GetCountCardList()
    {
        return m_fishBookList.Length;
    }

    /// <summary>
    /// Collects the fish codes of the stage's five steps in step order, so a fish placed in two
    /// steps appears twice.
    /// </summary>
    public int[] GetAllFishes(int stageCode)
    {
        List<int> result = new List<int>();

        MapData mapData = GameMgr.Instance.Database.FindData<MapData>(stageCode);

        for(int j=0; j<5; j++)
        {
            // Relies on Step1 to Step5 being consecutive enum members, so Step1+j picks the j-th
            // step.
            int stepCode = mapData.GetAttribute((MapData.eInt)(MapData.eInt.Step1+j));
            int[] arrFishCodes = GameMgr.Instance.FishBook.GetFishCodesByStepCode(stepCode);
            for(int k=0; k<arrFishCodes.Length; k++)
            {
              result.Add(arrFishCodes[k]);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Walks the step's ten fish slots and adds a code for each card carrying it; slot codes with
    /// no card are dropped and slot order is kept.
    /// </summary>
    public int[] GetFishCodesByStepCode(int stepCode)
    {
        List<int> result = new List<int>();
        StepData stepData = GameMgr.Instance.Database.FindData<StepData>(stepCode);
        for(int i=0; i<10; i++)
        {
            int fishCode = stepData.GetAttribute((StepData.eInt)(StepData.eInt.Fish1+i));

            for(int j=0; j<m_fishBookList.Length; j++)
            {
                if(m_fishBookList[j].fishBasecode == fishCode)
                    result.Add(m_fishBookList[j].fishBasecode);
            }

        }

        return result.ToArray();
    }

    /// <summary>
    /// Gives card positions for the step's fish in slot order. The break keeps one index per slot,
    /// so if slot 1 holds a fish on card 4 and slot 2 one on card 1, the result is [4, 1].
    /// </summary>
    public int[] GetCardListIndexByStepCode(int code)
    {
        result.Clear();

        StepData stepData = GameMgr.Instance.Database.FindData<StepData>(code);

        const int CONTAIN_FISH_MAX = 10;
        int cardTotalListMax = m_fishBookList.Length ;
        int indexCard = 0;


        for(int i = 0; i  < CONTAIN_FISH_MAX; ++i)
        {
            int containFishcode = stepData.GetAttribute((StepData.eInt)(StepData.eInt.Fish1+i));
            for(indexCard = 0; indexCard < cardTotalListMax; ++indexCard)
            {
                int cardFishCode = m_fishBookList[indexCard].fishBasecode;
                if(containFishcode == cardFishCode)
                {
                    result.Add(indexCard);
                    break;
                }
            }
        }
        
        return result.ToArray();
    }

    /// <summary>
    /// Counts the bonus entries belonging to the stage, the same entries GetListFishbookBonuse
    /// returns.
    /// </summary>
    public int GetCountFishbookBonuse(int stageCode)
    {
        int count = 0;
        for(int i=0,imax = m_fishBookBonusData.Count; i<imax; i++)
        {
            if(m_fishBookBonusData[i].StageCode != stageCode)
                continue;

            count ++;
        }

        return count;
    }
    /// <summary>
    /// Returns positions in the bonus list for use with FindFishBookBonusDataByIndex; they stay
    /// valid until ResponseFishBookBonusList rebuilds the list.
    /// </summary>
    public int[] GetListFishbookBonuse(int stageCode)
    {
        result.Clear();
        for(int i = m_fishBookBonusData.Count,j = 0;  j<i; j++)
        {
            if(m_fishBookBonusData[j].StageCode != stageCode)
                continue;

            result.Add(j);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Returns a copy of the struct, so changes to it do not reach the stored ranking; index must
    /// be 0 to 2.
    /// </summary>
    public FishRankStruct GetWorldFishRankData(int index)
    {
        return m_worldFishRank[index];
    }
    public FishRankStruct GetFriendFishRankData(int index)
    {
        return m_friendFishRank[index];
    }


    /// <summary>
    /// Goes from card position to fish code to stored place; a step code of 0 yields null. The
    /// index must be a valid card position and its fish must be in the place map.
    /// </summary>
    public StepData FindStepDataByMyAlmanacIndex(int index)
    {
        int fishCode = FindAlmanacCardByCardListIndex(index).fishBasecode;
        PlaceInfo placeInfo = m_fishPlaceDic[fishCode];
        if(placeInfo.stepCode != 0)
            return GameMgr.Instance.Database.FindData<StepData>(placeInfo.stepCode);
        else
            return null;
    }

    /// <summary>
    /// The fish code must be in the place map, otherwise the indexer throws.
    /// </summary>
    public MapData FindStageDataByFishCode(int fishCode)
    {
        int stageCode = m_fishPlaceDic[fishCode].stageCode;
        return GameMgr.Instance.Database.FindData<MapData>(stageCode);
    }

    /// <summary>
    /// Negative or past-the-end positions return null instead of throwing.
    /// </summary>
    public FishData FindAlmanacCardByCardListIndex(int data)
    {
        if (data >= m_fishBookList.Length || data < 0)
            return null;
        return m_fishBookList[data];
    }

    /// <summary>
    /// Linear search returning the first card with the code, or null.
    /// </summary>
    public FishData FindAlmanacCardByFishCode(int code)
    {
        for(int i=0; i<m_fishBookList.Length; i++)
        {
            if(code == m_fishBookList[i].fishBasecode)
                return m_fishBookList[i];
        }

        return null;
    }

    /// <summary>
    /// A miss also returns 0, the first card's position, so a result of 0 does not by itself show
    /// the fish was found.
    /// </summary>
    public int FindAlmanacIndexByFishCode(int code)
    {
        for(int i=0; i<m_fishBookList.Length; i++)
        {
            if(code == m_fishBookList[i].fishBasecode)
                return i;
        }

        return 0;
    }

    /// <summary>
    /// No bounds check; an index outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public MyFishBookBonusData FindFishBookBonusDataByIndex(int index)
    {
        return m_fishBookBonusData[index];
    }

    /// <summary>
    /// For each unfinished bonus set of this stage, lets the catch mark matching slots. If any slot
    /// was newly marked, it sends the new check bytes and waits, then shows a popup and mails the
    /// reward once the set is complete.
    /// </summary>
    public IEnumerator CheckFishBonusListComplete(int stageCode, FishData fishdata)
    {
        int count = m_fishBookBonusData.Count;

        for(int i=0; i<count; i++)
        {
            // 다른 맵의 경우는 상관없으니 무시
            if(m_fishBookBonusData[i].StageCode != stageCode)
                continue;

            if(m_fishBookBonusData[i].IsComplete)
                continue;
            
            // True only when this catch marked at least one slot; completion itself is stored on
            // the entry as IsComplete.
            bool result = m_fishBookBonusData[i].CompleteCheckBonusFishData(stageCode, fishdata);
            if(result)
            {
                // Disposes the request once its wait finishes, before the completion check below.
                using(RequestAsync reqAsync = RequestFishBookBonusUpdate(m_fishBookBonusData[i]))
                {
                    yield return NetworkManager.WaitRequest(reqAsync);
                    int reqResult = reqAsync.GetResult();

                    if(reqResult != (int)NetworkResult.Success)
                    {
						// false처리는 이미 Network에서 처리함
                    }
                }

                // IsComplete was set in CompleteCheckBonusFishData when the last slot got marked,
                // and is read here whatever result the update request returned.
                if(m_fishBookBonusData[i].IsComplete)
                {
                    string titleText = SYSMgr_Localize.GetText(1169);
                    UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), titleText);

					// The reward code and amount come from the bonus table row of this set.
					FishBookBonusData bonusData = GameMgr.Instance.Database.FindData<FishBookBonusData>(m_fishBookBonusData[i].FishbookBonusCode);
                    SendCompesation(bonusData.GetAttribute(FishBookBonusData.eInt.RewardCode),
                                        bonusData.GetAttribute(FishBookBonusData.eInt.RewardValue));
                }
            }
        }

        yield break;

    }
    /// <summary>
    /// Registers an item mail of the fish book bonus type with the given code and amount, run as a
    /// coroutine on this component.
    /// </summary>
    private void SendCompesation(int code, int value)
    {
        string title = SYSMgr_Localize.GetText(1167);
        StartCoroutine(GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.FISHBOOKBONUS,
                                                                code,
                                                                value,
                                                                true));
    }

    /// <summary>
    /// False for fish outside the dictionary; otherwise the flag last set by
    /// ResponseWorldRecordList.
    /// </summary>
    public bool IsFishWorldRankUpEvent(int fishcode)
    {
        if(! m_myFishRankDic.ContainsKey(fishcode))
            return false;

        return m_myFishRankDic[fishcode].IsWorldUp;

    }
    public bool IsFishFriendRankUpEvent(int fishcode)
    {
        if(! m_myFishRankDic.ContainsKey(fishcode))
            return false;

        return m_myFishRankDic[fishcode].IsfriendUp;
    }

    //리턴값 0: 갱신실패, 1: 신규 등록, 2: 갱신
    public int ADDCard(FishData fish)
    {
       // res stays 0 when no card has the fish's code or when the catch does not beat the stored
       // one.
       int res = 0;

        for(int i = 0; i < m_fishBookList.Length; ++i)
        {
            if (m_fishBookList[i].fishBasecode != fish.fishBasecode)
                continue;

            if (m_fishBookList[i].fishBasecode == fish.fishBasecode)
            {
                // A stored grade of 0 means the fish is not owned yet. Stored 0 and caught 2 gives
                // New and raises the owned count; stored 2 and caught 3 gives Update; equal grades
                // update only when the new fish is longer.
                int grade = m_fishBookList[i].grade;
                if (grade < fish.grade)
                {
                    if (grade == 0)
                    {
                        m_haveTotalCount += 1;
                        res = (int)eAlmanacRegister.New;
                    }
                    else
                        res = (int)eAlmanacRegister.Update;

                    // Copies the catch into the existing card object, so references to that card
                    // see the new values.
                    m_fishBookList[i].ChangeData(fish);
                }
                else if (grade == fish.grade && m_fishBookList[i].length < fish.length)
                {
                    m_fishBookList[i].ChangeData(fish);
                    res = (int)eAlmanacRegister.Update;
                }
                break;
            }
        }

        // Collection progress in whole tenths minus one, and it runs on every call, even when
        // nothing changed. With 23 of 50 owned, 230 / 50 = 4 gives code 3; below 10 percent it is
        // -1. It relies on makeCardList having counted the fish.
        int missionCode = ((m_haveTotalCount * 10 / m_totalAlmancCount) - 1);

        // -1 means under a tenth is collected, so no mission is reported.
        if (missionCode != -1)
            StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(
                (int)DefineEnum.eMissionRank.ALMANAC, missionCode), 0));



        return res;
    }

    /// <summary>
    /// Builds the place map and total fish count from stage data; Init starts it.
    /// </summary>
    public IEnumerator makeCardList()
    {
        // Waits one frame at a time until the database reports it is loaded.
        while(!GameMgr.Instance.Database.IsLoad) { yield return null; }

        m_totalAlmancCount = 0;

        int mapCount = GameMgr.Instance.Stage.GetCountFishingStage();
        // A new dictionary replaces any earlier map, so calling this again rebuilds it from
        // scratch.
        m_fishPlaceDic = new Dictionary<int, PlaceInfo>();
        for(int i=0; i<mapCount; i++)
        {
            int mapCode = GameMgr.Instance.Stage.GetFishingStageCode(i);
            MapData map = GameMgr.Instance.Database.FindData<MapData>(mapCode);

            // Fish in locked stages are neither placed nor counted in the total.
            if(map.GetAttribute(MapData.eInt.LockState) == (int)DefineEnum.eLockState.LOCK)
                continue;

            for(int j=0; j<5; j++)
            {
                int stepCode = map.GetAttribute((MapData.eInt)(MapData.eInt.Step1+j));
                StepData stepData = GameMgr.Instance.Database.FindData<StepData>(stepCode);
                for(int k=0; k<10; k++)
                {
                    int fishCode = stepData.GetAttribute((StepData.eInt)(StepData.eInt.Fish1+k));
                    // A code of 0 marks an empty fish slot.
                    if(fishCode != 0)
                    {
                        
                        // A repeated code is logged and skipped, so the first place found wins and
                        // the total counts each code once.
                        if(m_fishPlaceDic.ContainsKey(fishCode))
                            Debug.LogError("Contain fishCode:" + fishCode); 
                        else
                        {
                            m_fishPlaceDic.Add(fishCode, new PlaceInfo(mapCode, stepCode));
                            m_totalAlmancCount++;
                        }

                        
                    }

                }
            }
        }
    }
    
    /// <summary>
    /// Turns a fish code into a card position by taking its sub-code index minus one, so sub-code
    /// index 1 maps to card 0.
    /// </summary>
    private int GetCardIndex(int code)
    {
        int index = Myutility.GetSubCodeIndexByCode(code) - 1;

        return index;
    }

    /// <summary>
    /// Holder of the world record for one fish, filled by ResponseWorldRecord.
    /// </summary>
    private WorldRecord m_worldRecord = new WorldRecord();
    public WorldRecord WorldRecord
    {
        get { return m_worldRecord; }
    }



    /// <summary>
    /// Top entries for one fish, worldwide and among friends; before the first response each slot
    /// holds default values.
    /// </summary>
    FishRankStruct[]m_worldFishRank = new FishRankStruct[MAX_FISHRANK];
    FishRankStruct[]m_friendFishRank = new FishRankStruct[MAX_FISHRANK];


    /// <summary>
    /// Rebuilds the rank flags for the stage's fish, all starting at no rank. Dictionary.Add throws
    /// ArgumentException if a code appears in two of the stage's steps. Everything runs on the
    /// coroutine's first step.
    /// </summary>
    public IEnumerator InitMyFishRankInStage(int stageCode)
    {
        if(m_myFishRankDic.Count != 0)
            m_myFishRankDic.Clear();

        LoadAllDataScript databank = GameMgr.Instance.Database;

        MapData stage = databank.FindData<MapData>(stageCode);

  
        int count = 5;
        for(int i=0; i<count; i++)
        {
            int stepCode = stage.GetAttribute((MapData.eInt)(MapData.eInt.Step1+i));

            // A step code of 0 marks an unused step and is skipped.
            if(stepCode == 0)
                continue;

            StepData step = databank.FindData<StepData>(stepCode);
            int fishMax = 10;
            for(int j=0; j<fishMax; j++)
            {
                int fishCode = step.GetAttribute((StepData.eInt)(StepData.eInt.Fish1+j));
                
                // fish Code가 0일 경우 다음 피쉬를 체크한다.
                if(fishCode == 0)
                    continue;

                m_myFishRankDic.Add(fishCode, new MyFishRankStruct().Init());
            }
        }
        yield break;
    }

    #region Request&Response

    // 어차피 맨처음 접속시 한번만 불리므로 CModMgr 같은데서 관장하진 않는다.
    public IEnumerator RegistFishbook()
    {
        // Sends one add request per fish code, each after the previous reply; results are not
        // checked.
        LoadAllDataScript db = GameMgr.Instance.Database;

        int[] codeList = db.GetCodeArray((int)DefineTable.eCODE.FISH);

        int i = 0;
        int imax = codeList.Length;
        while(i < imax)
        {
            int fishcode = codeList[i];
            FishBaseData data = db.FindData<FishBaseData>(fishcode);

            // 모든 종류의 태그된 물고기는 등록하지 않는다.
            if(data.GetAttribute(FishBaseData.eShort.Type) != (int)DefineEnum.eFishType.TAGGING_ANGLE)
            {
                // Grade, length and weight of 0 register the card as not yet caught, the state
                // ADDCard reads as grade 0.
                using(RequestAsync reqAsync = RequestFishBookAdd(new FishData(fishcode, 0, 0, 0)))
                {
                    yield return NetworkManager.WaitRequest(reqAsync);
                    int reqResult = reqAsync.GetResult();

                    if(reqResult != (int)NetworkResult.Success)
                    {
                    }
                }
            }
            i++;
        }

    }

    /// <summary>
    /// Sends one add request per bonus code, waiting for each reply in turn; the constructor
    /// pre-marks empty slots.
    /// </summary>
    public IEnumerator RegistFishbookBonuse()
    {
        LoadAllDataScript db = GameMgr.Instance.Database;
        int[] codeList = db.GetCodeArray((int)DefineTable.eCODE.FISH_BOOK_BONUS);

        int i=0;
        int imax = codeList.Length;
        while(i<imax)
        {
            using(RequestAsync reqAsync = RequestFishBookBonusAdd(new MyFishBookBonusData(codeList[i])))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();

                if(reqResult != (int)NetworkResult.Success)
                {
                }
                    
            }
            i++;
        }
    }


    /// <summary>
    /// The request carries only the protocol and request id; ResponseFishBookList parses the reply.
    /// </summary>
    public RequestAsync RequestFishBookList()
    {
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqFishBookList, sendReqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqFishBookList, 
                                       sendReqID, CMsg.GetMsg(), ResponseFishBookList, false);
    }
    /// <summary>
    /// Reply layout: a result byte, then on success a short count and that many FishData records.
    /// </summary>
    private int ResponseFishBookList()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();
        if (result == (int)NetworkResult.Success)
        {
            short dataCount = CMsg.ReadShort();
            // A count of zero or less leaves the current card array and owned count as they were.
            if (dataCount <= 0)
            {

            }
            else
            {

                // The array length equals the count, so each fish's card position must fall below
                // it to be kept.
                m_fishBookList = new FishData[dataCount];
                m_haveTotalCount = 0;



                for (int i = 0; i < dataCount; i++)
                {
                    // The record is read before the range check, so skipped fish still consume
                    // their bytes and later records stay aligned.
                    FishData newFish = new FishData().UnPack();
                    int index = GetCardIndex(newFish.fishBasecode);

                    if (index < 0 || index >= m_fishBookList.Length)
                        continue;

                    m_fishBookList[index] = newFish;
                    if (newFish.grade > 0)
                        m_haveTotalCount++;
                }

            }
        }
        else
        {
        }

        // The result byte goes back to the RequestAsync as the reply's status.
        return result;
    }

    // 필요시 사용
    public RequestAsync RequestFishBookUpdate(FishData fishData)
    {
        // Sent with no response handler, so nothing in the reply is parsed here.
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqFishBookUpdate, sendReqID);
        fishData.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, 
                                        (int)Protocol.ReqFishBookUpdate, 
                                       sendReqID, 
                                       CMsg.GetMsg(), null, false);
    }
    public RequestAsync RequestFishBookAdd(FishData fishData)
    {

        // The fish's four fields are written after the header, in the order FishData.Pack uses.
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqFishBookAdd, sendReqID);
        fishData.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqFishBookAdd, 
                                       sendReqID, CMsg.GetMsg(), null, false);

    }





    /// <summary>
    /// Asks for all bonus set progress; ResponseFishBookBonusList rebuilds the local list.
    /// </summary>
    public RequestAsync RequestFishBookBonusList()
    {
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqFishBookBonusList, sendReqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqFishBookBonusList, 
                                       sendReqID, CMsg.GetMsg(), ResponseFishBookBonusList, false);
    }
    /// <summary>
    /// On success clears the list and reads a short count and that many bonus entries; on other
    /// results the list is kept.
    /// </summary>
    private int ResponseFishBookBonusList()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();
        if (result == (int)NetworkResult.Success)
        {
            m_fishBookBonusData.Clear();
            int count = CMsg.ReadShort();
            m_fishBookBonusData.Capacity = count;

            for(int i=0; i<count; i++)
            {
                m_fishBookBonusData.Add( new MyFishBookBonusData().UnPack() );
            }
            
        }
        else
        {
        }

        return result;
    }

    /// <summary>
    /// Sends the bonus code and every check byte, so the server gets the whole slot state, not only
    /// the newly marked slots.
    /// </summary>
    public RequestAsync RequestFishBookBonusUpdate(MyFishBookBonusData fishbookBonuseData)
    {
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqFishBookBonusUpdate, sendReqID);
        fishbookBonuseData.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, 
                                        (int)Protocol.ReqFishBookBonusUpdate, 
                                        sendReqID, CMsg.GetMsg(), null, false);
    }
    public RequestAsync RequestFishBookBonusAdd(MyFishBookBonusData bonusData)
    {
        int sendReqID = RequestAsync.GetREQID();
        // Same packet body as the update request: the bonus code followed by the check bytes.
        CMsg.PushStart((int)Protocol.ReqFishBookBonusAdd, sendReqID);
        bonusData.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqFishBookBonusAdd, 
                                       sendReqID, CMsg.GetMsg(), null, false);
    }




    public RequestAsync RequestWorldRecord(int fishcode)
    {
        // Writes the fish code as the only payload.
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqWorldRecord, sendReqID);
        CMsg.Write(fishcode);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqWorldRecord, 
                                       sendReqID, CMsg.GetMsg(), ResponseWorldRecord, false);
    }
    /// <summary>
    /// Success loads the record, Failure clears it, and any other result leaves the previous record
    /// in place.
    /// </summary>
    private int ResponseWorldRecord()
    {
        CMsg.PopStart();
		byte result = CMsg.ReadByte();
        if(result == (int)NetworkResult.Success)
        {
            m_worldRecord.UnPack();
        }
        else if(result == (int)NetworkResult.Failure)
        {
            m_worldRecord.Reset();
        }

		return result;
    }




    public RequestAsync RequestWorldRecordUpdate(FishData fishdata)
    {
        int sendReqID = RequestAsync.GetREQID();
        // The whole caught fish is packed in FishData field order.
        CMsg.PushStart((int)Protocol.ReqWorldRecordUpdate, sendReqID);
        fishdata.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqWorldRecordUpdate, 
                                       sendReqID, CMsg.GetMsg(), null, false);
    }





    public RequestAsync RequestWorldRecordList(int fishCode)
    {
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqWorldRecordList, sendReqID);
        // Writes the fish code as the only payload.
        CMsg.Write(fishCode);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqWorldRecordList, 
                                       sendReqID, CMsg.GetMsg(), ResponseWorldRecordList, false);
    }
    /// <summary>
    /// Reads the fish code and a short count, keeps up to three ranked entries, then flags the
    /// player's own rank for that fish.
    /// </summary>
    private int ResponseWorldRecordList()
    {
        CMsg.PopStart();
		byte result = CMsg.ReadByte();
        if(result == (int)NetworkResult.Success)
        {
            int fishcode = CMsg.ReadInt();

            // A count above three is cut to three, so only the first three records are unpacked.
            int count = Mathf.Clamp(CMsg.ReadShort(), 0, m_worldFishRank.Length);
            for(int i=0; i<count; i++)
            {
                // Calling UnPack on the array element fills the stored struct in place.
                m_worldFishRank[i].UnPack();
                Myutility.AccID_Push(m_worldFishRank[i].AccID);
            }

            for(int i=count; i<m_worldFishRank.Length; i++)
            {
                // Slots past the received count are cleared so a shorter list shows no stale
                // entries.
                m_worldFishRank[i].Reset();
            }
            
            //없는 게 있을 데를 대비해서 초기화 해준다.
            //유저가 갖고 있는 데이터인지 실시간으로 확인한다.
            int myID = GameMgr.Instance.Player.AccID;
            for(int i=0; i<count; i++)
            {
                if(myID == m_worldFishRank[i].AccID)
                {
                    // The player's own entry with grade 0 holds no catch, so no rank is recorded
                    // for it.
                    if(m_worldFishRank[i].Grade == 0)
                        continue;

                    if(false == m_myFishRankDic.ContainsKey(fishcode))
                        m_myFishRankDic.Add(fishcode, new MyFishRankStruct().Init());

                    // Ranks are one-based: slot 0 is rank 1. A previous rank of 3 and a new rank
                    // of 1 sets the rise flag; the same rank again clears it.
                    m_myFishRankDic[fishcode].SetWordRank(i+1);

                }
            }

        }
        else
        {
        }

		return result;
    }

    public RequestAsync RequestFriendRecordList(int fishCode)
    {
        int sendReqID = RequestAsync.GetREQID();
        CMsg.PushStart((int)Protocol.ReqFriendRecordList, sendReqID);
        CMsg.Write(fishCode);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, (int)Protocol.ReqFriendRecordList, 
                                       sendReqID, CMsg.GetMsg(), ResponseFriendRecordList, false);
    }
    /// <summary>
    /// Same layout and steps as the world list, writing the friend array and the friend rank flag.
    /// </summary>
    private int ResponseFriendRecordList()
    {
        CMsg.PopStart();
		byte result = CMsg.ReadByte();
        if(result == (int)NetworkResult.Success)
        {
            int fishcode = CMsg.ReadInt();

            int count = Mathf.Clamp(CMsg.ReadShort(), 0, m_friendFishRank.Length);
            for(int i=0; i<count; i++)
            {
                m_friendFishRank[i].UnPack();
                Myutility.AccID_Push(m_friendFishRank[i].AccID);
            }

            for(int i=count; i<m_worldFishRank.Length; i++)
            {
                // Clears friend slots past the received count so entries from an earlier fish do
                // not remain.
                m_friendFishRank[i].Reset();
            }
            
            //없는 게 있을 데를 대비해서 초기화 해준다.
            //유저가 갖고 있는 데이터인지 실시간으로 확인한다.
            int myID = GameMgr.Instance.Player.AccID;
            for(int i=0; i<count; i++)
            {
                if(myID == m_friendFishRank[i].AccID)
                {
                    if(m_friendFishRank[i].Grade == 0)
                        continue;

                    if(false == m_myFishRankDic.ContainsKey(fishcode))
                        m_myFishRankDic.Add(fishcode, new MyFishRankStruct().Init());

                    // One-based like the world rank; the flag is set when there was no rank before
                    // or the new rank is smaller.
                    m_myFishRankDic[fishcode].SetFriendRank(i+1);
                }
            }

        }
        else
        {
        }

		return result;
    }


    #endregion

}

/// <summary>
/// Where a fish was placed by makeCardList: its stage code and step code.
/// </summary>
public struct PlaceInfo
{
    public int stageCode;
    public int stepCode;

    public PlaceInfo(int stageCode,int stepCode)
    {
        this.stageCode = stageCode;
        this.stepCode = stepCode;
    }
}

/// <summary>
/// Progress on one bonus set: one check byte per fish slot, where 1 means the slot is met or has no
/// fish.
/// </summary>
public class MyFishBookBonusData
{
    int m_fishbookBonusCode;
    int m_stageCode;
    /// <summary>
    /// One byte per bonus slot; the slot count is the table constant, not the number of fish in the
    /// set.
    /// </summary>
    byte[] m_check = new byte[(int)DefineTable.eCNT.FISH_BOOK_BONUS];
    bool m_isComplete;

    /// <summary>
    /// Blank entry for UnPack to fill; stage code and completion keep defaults until then.
    /// </summary>
    public MyFishBookBonusData()
    {
        m_fishbookBonusCode = 0;

        for(int i=0, imax=(int)DefineTable.eCNT.FISH_BOOK_BONUS; i<imax; i++)
        {
            m_check[i] = 0;
        }
    }
    /// <summary>
    /// Builds a fresh entry from the table row; slots with no fish code start checked so only real
    /// slots need a catch.
    /// </summary>
    public MyFishBookBonusData(int fishbookBonusCode)
    {
        m_fishbookBonusCode = fishbookBonusCode;
        FishBookBonusData data = GameMgr.Instance.Database.FindData<FishBookBonusData>(fishbookBonusCode);

        m_stageCode = data.GetAttribute(FishBookBonusData.eInt.StateCode);

        for(int i=0, imax=(int)DefineTable.eCNT.FISH_BOOK_BONUS; i<imax; i++)
        {
            if(data.GetAttribute(FishBookBonusData.eInt.FishCode_00 + i) == 0)
                m_check[i] = 1;
            else
                m_check[i] = 0;
        }

        // Starts unfinished even if every slot was pre-checked; only UnPack or a later catch sets
        // completion.
        m_isComplete = false;
    }

    public int StageCode
    {
        get { return m_stageCode; }
    }
    public int FishbookBonusCode
    {
        get { return m_fishbookBonusCode; }
    }
    public byte GetCheck(int i)
    {
        byte rtnValue = m_check[i];
        return rtnValue;
    }
    public bool IsComplete
    {
        get { return m_isComplete; }
    }

    /// <summary>
    /// Writes the code then every check byte, the order UnPack reads; stage and completion are not
    /// sent but derived again from the table.
    /// </summary>
    public void Pack()
    {
        CMsg.Write(m_fishbookBonusCode);

        for(int i=0, imax=(int)DefineTable.eCNT.FISH_BOOK_BONUS; i<imax; i++)
        {
            CMsg.Write(m_check[i]);
        }
    }

    /// <summary>
    /// Reads the code and check bytes, takes the stage from the table, and derives completion from
    /// the bytes.
    /// </summary>
    public MyFishBookBonusData UnPack()
    {
        m_fishbookBonusCode = CMsg.ReadInt();
        FishBookBonusData bonusData = GameMgr.Instance.Database.FindData<FishBookBonusData>(m_fishbookBonusCode);

        m_stageCode = bonusData.GetAttribute(FishBookBonusData.eInt.StateCode);

        // fish00Code값이 0이라면 등록되지 않고 빠지게한다. 처음부터 없는값은 모두 check함으로 체크한다.
        int max = (int)DefineTable.eCNT.FISH_BOOK_BONUS;
        // Starts true and any unchecked slot clears it: checks [1,0,1] give false and [1,1,1] give
        // true. A slot with no fish code and a 0 byte is forced to 1 first.
        m_isComplete = true;
        for(int i=0; i<max; i++)
        {
            m_check[i] = CMsg.ReadByte();
            int fishCode = bonusData.GetAttribute(FishBookBonusData.eInt.FishCode_00 + i);

            if(fishCode == 0 && m_check[i] == 0)
                m_check[i] = 1;

            if(m_isComplete && m_check[i] == 0)
                m_isComplete = false;
        }
        
        return this; 
    }

    /// <summary>
    /// Marks each unchecked slot the catch satisfies and returns whether any was marked. The grade
    /// test is at least, so a grade 3 catch meets a slot needing 2, and if two open slots both want
    /// the same fish, one catch marks both.
    /// </summary>
    public bool CompleteCheckBonusFishData(int stageCode, FishData fish)
    {
        if(StageCode != stageCode)
            return false;

        if(IsComplete)
            return false;

        // true이면 모두 완료한 것, false이면 아직 완료하지 못한 조건이 존재한다.
        bool result = true;
        bool trigger = false;

        FishBookBonusData data = GameMgr.Instance.Database.FindData<FishBookBonusData>(m_fishbookBonusCode);

        for(int i=0,imax=m_check.Length; i<imax; i++)
        {
            // Slots already met are skipped and do not affect the completion result.
            if(m_check[i] == 1)
                continue;

            // 물고기의 보너스 조건이 일치하면
            if(data.GetAttribute(FishBookBonusData.eInt.FishCode_00+i) == fish.fishBasecode &&
                data.GetAttribute(FishBookBonusData.eShort.FishGrade_00+i) <= fish.grade)
            {
                m_check[i] = 1;
                trigger = true;
            }
            // 하나라도 조건이 일치 하지 않았다면,
            else
            {
                // Any open slot this catch does not meet keeps the set unfinished.
                result = false;
            }
        }

        // result true이라는 것은 모든 물고기를 다 잡았다는 것이므로
        if(result)
        {
            // Reached only when every slot was either met before or met by this catch.
            m_isComplete = true;
        }

        return trigger;
    }
}

/// <summary>
/// One fish record: code, grade, length and weight; grade 0 is read elsewhere as not caught.
/// </summary>
[System.Serializable]
public class FishData
{
    public int fishBasecode;
    public short grade;
    public int length;
    public int weight;

    public FishData()
    {
    }
    /// <summary>
    /// Field-by-field copy of another record.
    /// </summary>
    public FishData(FishData fish)
    {
        fishBasecode = fish.fishBasecode;
        grade = fish.grade;
        length = fish.length;
        weight = fish.weight;
    }

    public FishData(int code, short grade, int lenth, int weight)
    {
        this.fishBasecode = code;
        this.grade = grade;
        this.length = lenth;
        this.weight = weight;
    }

    public void Reset()
    {
        fishBasecode = 0;
        length = 0;
        weight = 0;
        grade = 0;
    }

    /// <summary>
    /// Overwrites all four fields in place, keeping this object's identity for anyone holding it.
    /// </summary>
    public void ChangeData(FishData fish)
    {
        fishBasecode = fish.fishBasecode;
        grade = fish.grade;
        length = fish.length;
        weight = fish.weight;
    }

    #region Packet

    /// <summary>
    /// Wire order is int code, short grade, int length, int weight; UnPack reads the same order.
    /// </summary>
    public void Pack()
    {
        CMsg.Write(fishBasecode);
        CMsg.Write(grade);
        CMsg.Write(length);
        CMsg.Write(weight);
    }
    /// <summary>
    /// Fills this object from the stream and returns it so a new instance can be read in one
    /// expression.
    /// </summary>
    public FishData UnPack()
    {
        fishBasecode = CMsg.ReadInt();
        grade = CMsg.ReadShort();
        length = CMsg.ReadInt();
        weight = CMsg.ReadInt();
        return this;
    }
    #endregion
}

/// <summary>
/// A reference type, so entries in the rank dictionary change in place when a setter is called
/// through the indexer.
/// </summary>
public class MyFishRankStruct
{
    int m_world;
    bool m_isWorldUp;

    int m_friend;
    bool m_isfriendUp;

    public MyFishRankStruct()
    {

    }

    public bool IsWorldUp
    {
        get{ return m_isWorldUp; }
    }

    public bool IsfriendUp
    {
        get { return m_isfriendUp; }
    }

    /// <summary>
    /// Clears both ranks and flags and returns this so creation and reset fit in one expression.
    /// </summary>
    public MyFishRankStruct Init()
    {
        m_world = 0;
        m_isWorldUp = false;
        m_friend = 0;
        m_isfriendUp = false;

        return this;
    }

    /// <summary>
    /// Rank 0 means none yet. Previous 0 or 3 with new 2 sets the rise flag; previous 2 with new 2
    /// or 4 clears it. The new rank is stored either way.
    /// </summary>
    public void SetWordRank(int rank)
    {
        if(m_world == 0 ||
            m_world > rank)
        {
            m_isWorldUp = true;
        }
        else
        {
            m_isWorldUp = false;
        }

        m_world = rank;
    }

    /// <summary>
    /// Same rule as the world rank, kept separately for the friend list.
    /// </summary>
    public void SetFriendRank(int rank)
    {
        if(m_friend == 0 ||
            m_friend > rank)
        {
            m_isfriendUp = true;
        }
        else
        {
            m_isfriendUp = false;
        }

        m_friend = rank;
    }

}

/// <summary>
/// The world record for one fish: holder account, the fish itself and the record's year, month and
/// day.
/// </summary>
public class WorldRecord
{
	int m_accID;
	FishData m_worldFishData;
	short m_year;
	short m_month;
	short m_day;

    /// <summary>
    /// Creates the FishData once; Reset and UnPack reuse that object.
    /// </summary>
    public WorldRecord()
    {
        m_accID = 0;
        m_worldFishData = new FishData();
    }

	public int AccID
	{
		get { return m_accID; }
	}

	public FishData WorldFishData
	{
		get { return m_worldFishData; }
	}

	public short Year
	{
		get { return m_year; }
	}

	public short Month
	{
		get { return m_month; }
	}

	public short Day
	{
		get { return m_day; }
	}

    /// <summary>
    /// Reads the account id, the fish and three short date fields, in that order.
    /// </summary>
    public WorldRecord UnPack()
    {
        m_accID = CMsg.ReadInt();
        m_worldFishData.UnPack();
        m_year = CMsg.ReadShort();
        m_month = CMsg.ReadShort();
        m_day = CMsg.ReadShort();

        return this;
    }

	/// <summary>
	/// Clears the account and fish fields on the same FishData object; the date fields keep their
	/// values.
	/// </summary>
	public void Reset()
	{
		m_accID = 0;
		m_worldFishData.fishBasecode = 0;
		m_worldFishData.grade = 0;
		m_worldFishData.length = 0;
		m_worldFishData.weight = 0;
	}
}

/// <summary>
/// A value type: getters and array reads hand out copies, while methods called directly on an array
/// element change that element.
/// </summary>
public struct FishRankStruct
{
	int m_accID;
	string m_nickName;
	short m_grade;
	int m_length;
	int m_weight;
	short m_year;
	short m_month;
	short m_day;

	public int AccID
	{
		get { return m_accID; }
	}

	public string NickName
	{
		get { return m_nickName; }
	}

	public short Grade
	{
		get { return m_grade; }
	}

	public int Length
	{
		get { return m_length; }
	}

	public int Weight
	{
		get { return m_weight; }
	}

	public short Year
	{
		get { return m_year; }
		set { m_year = value; }
	}

	public short Month
	{
		get { return m_month; }
		set { m_month = value; }
	}

	public short Day
	{
		get { return m_day; }
		set { m_day = value; }
	}

	/// <summary>
	/// A year of 0 means no date and gives DateTime.MinValue; other values must form a valid date,
	/// or the DateTime constructor throws ArgumentOutOfRangeException.
	/// </summary>
	public System.DateTime Date
	{
		get
		{
			if(0 == m_year)
				return new System.DateTime(0);
			else
				return new System.DateTime(m_year, m_month, m_day );
		}
	}
	
	/// <summary>
	/// Read order: int account, string nickname, short grade, int length, int weight, then three
	/// shorts for year, month and day.
	/// </summary>
	public FishRankStruct UnPack()
	{
		m_accID = CMsg.ReadInt();
		m_nickName = CMsg.ReadString();
		m_grade = CMsg.ReadShort();
		m_length = CMsg.ReadInt();
		m_weight = CMsg.ReadInt();
		m_year = CMsg.ReadShort();
		m_month = CMsg.ReadShort();
		m_day = CMsg.ReadShort();
		return this;
	}

	/// <summary>
	/// Sets the nickname to an empty string rather than null, with all numbers at 0 so Date gives
	/// its no-date value.
	/// </summary>
	public void Reset()
	{
		m_accID = 0;
		m_nickName = string.Empty;
		m_grade = 0;
		m_length = 0;
		m_weight = 0;
		m_year = 0;
		m_month = 0;
		m_day = 0;
	}
}
