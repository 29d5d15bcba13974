/// <summary>
/// Tracks how many treasure map pieces the player holds in each of six slots and moves those counts
/// to and from the game server; the same file also holds the observable state of a treasure-mode
/// round. Init must run before any other call, because it fills the list that every index lookup,
/// Pack loop and UnPack loop walks. Counts arrive through RequestTreasureMapPiece, whose callback
/// reads one int per slot in list order, and go back through RequestUpateTreasureMapPease, which
/// writes them in that same order. AddTreasureMapPiece turns a piece code into a slot by its
/// position among all TreasureLandMapPieceData codes. GDTreasureMode wraps most round values in
/// ValueObserberEvent, so each assignment to Data fires that value's listeners at once.
/// </summary>
public class SYSMgr_TreasureMapPiece : UnityEngine.MonoBehaviour
{
    // 서버 인덱스 0 is 1번 섬.
    private const int TREASURE_MAP_PIECE_TYPE_COUNT = 6;

    /// <summary>
    /// One entry per slot, empty until Init runs; AddTreasureMapPiece treats an entry's index as
    /// the position of its piece code in the database code array.
    /// </summary>
    private System.Collections.Generic.List<TreasureMapPieceInfo> treasureMapPieceList = new System.Collections.Generic.List<TreasureMapPieceInfo>();
    /// <summary>
    /// Callers get the live list, not a copy, so any change they make to it or to its entries
    /// changes this manager's counts.
    /// </summary>
    public System.Collections.Generic.List<TreasureMapPieceInfo> TreasureMapPieceList { get { return this.treasureMapPieceList; } }

    /// <summary>
    /// Appends without clearing first, so each call adds six more entries.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < TREASURE_MAP_PIECE_TYPE_COUNT; ++i)
        {
            this.treasureMapPieceList.Add(new TreasureMapPieceInfo());
        }
    }

    public void Reset()
    {

    }


    /// <summary>
    /// Returns the code of the first piece whose drop map is the current stage, or 0 when the patch
    /// flag is off or no piece matches.
    /// </summary>
    public int GetTreasureMapPieceCode()
    {
        if (GameMgr.PATCH_TREASURE_MAP == false)
            return 0;

        int currentStageCode = GameMgr.Instance.StageCode;


        // DropMapIndex is 1-based, so 1 is subtracted before asking the stage manager for a
        // fishing stage code; a DropMapIndex of 3 looks up fishing stage index 2 and matches only
        // if that code equals the current stage code.
        int[] stageNumberArray = GameMgr.Instance.Database.GetCodeArray<TreasureLandMapPieceData>(36, (TreasureLandMapPieceData temp) => {
            int stageCode = GameMgr.Instance.Stage.GetFishingStageCode(temp.GetAttribute(TreasureLandMapPieceData.eInt.DropMapIndex) - 1);
            return stageCode == currentStageCode;
        });

        // Only the first match is used, even if more than one piece drops on this stage.
        if (stageNumberArray.Length > 0)
            return stageNumberArray[0];
        return 0;
    }



    /// <summary>
    /// The index must be 0 to 5 after Init, or the list indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public int GetTreasureMapPieceCount(int index)
    {
        return this.treasureMapPieceList[index].count;
    }

    public void AddTreasureMapPiece(int code, int count)
    {
        int index = -1;

        // The predicate accepts every row, so this is the full ordered list of piece codes, and a
        // code's position in it is taken as its slot.
        int[] pieceCodeArray = GameMgr.Instance.Database.GetCodeArray<TreasureLandMapPieceData>(36, (TreasureLandMapPieceData temp) => { return true; });

        // The loop does not stop at a match, so if a code appears twice the later position wins.
        for (int i = 0; i < pieceCodeArray.Length; ++i)
        {
            if (pieceCodeArray[i] == code)
                index = i;
        }

        // An unknown code leaves index at -1, and a code in the seventh position or later falls
        // outside the list; either way the call does nothing.
        if (index < 0 || index >= this.treasureMapPieceList.Count)
            return;

        // The count is added as given, so a negative count lowers the total.
        this.treasureMapPieceList[index].count += count;
    }



    /// <summary>
    /// The request carries nothing between PushStart and PushStop; ResponseTreasureMapPiece handles
    /// the reply.
    /// </summary>
    public RequestAsync RequestTreasureMapPiece()
    {
        int msgType = 6152;

        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(msgType, reqID);

        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, msgType, reqID, CMsg.GetMsg(), this.ResponseTreasureMapPiece);
    }

    private int ResponseTreasureMapPiece()
    {
        CMsg.PopStart();

        byte reply = CMsg.ReadByte();

        // Only reply 1 is followed by the counts, one int per slot in list order; with any other
        // reply the local counts stay as they were.
        if (reply == 1)
        {
            for (int i = 0; i < this.treasureMapPieceList.Count; ++i)
            {
                this.treasureMapPieceList[i].UnPack();
            }
        }
        // The status byte is handed back as the result for RequestAsync.
        return reply;
    }


    public RequestAsync RequestUpateTreasureMapPease()
    {
        int msgType = 6154;

        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(msgType, reqID);

        // Counts are written in list order, the same order the response reader uses, so slot i on
        // the server lines up with slot i here.
        for (int i = 0; i < this.treasureMapPieceList.Count; ++i)
        {
            this.treasureMapPieceList[i].Pack();
        }

        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, msgType, reqID, CMsg.GetMsg(), this.ResponseUpateTreasureMapPease);
    }

    /// <summary>
    /// Only the status byte is read; local counts are not touched by this reply.
    /// </summary>
    private int ResponseUpateTreasureMapPease()
    {
        CMsg.PopStart();

        byte reply = CMsg.ReadByte();

        return reply;
    }
}


/// <summary>
/// Holds one slot's piece count and puts it on the wire as a single int.
/// </summary>
public class TreasureMapPieceInfo
{
    public int count;


    public void Init()
    {
    }

    public void Reset()
    {
        this.count = 0;
    }

    public void Pack()
    {
        CMsg.Write(this.count);
    }

    /// <summary>
    /// Returns itself so the read can be chained.
    /// </summary>
    public TreasureMapPieceInfo UnPack()
    {
        this.count = CMsg.ReadInt();

        return this;
    }
}



/// <summary>
/// State of one treasure-mode round, most of it as observable values that listeners subscribe to.
/// </summary>
public class GDTreasureMode
{
    #region Delay...
    public int salvageBoxIndex;
    public int buffSalvageUpEffectPercent;              // 버프 아이템의 효과가 몇%.
    public int buffSpeedUpEffectPercent;                // 스피드업 효과 %

    /// <summary>
    /// Plain flags with no listeners; Reset clears them but Notify does not touch them.
    /// </summary>
    public bool isBuffSalvageUpTime;                    // 스킬 노출이 되는 시간인가?
    public bool isBuffSuperArmorTime;                   // 데미지 안입는 시간인가?
    public bool isBuffdetectedTime;
    public bool isBuffHideTime;                         // 보트 숨기는 시간인가?
    public bool isBuffSpeedUpTime;                      // 스피드가 증가하는 시간인가?

    public ValueObserberEvent<int> maxbuffSalvageUp = new ValueObserberEvent<int>();    // 정장 기한이 몇초인가..
    public ValueObserberEvent<int> maxbuffHide = new ValueObserberEvent<int>();
    public ValueObserberEvent<int> maxbuffSpeedUp = new ValueObserberEvent<int>();

    public ValueObserberEvent<int> maxbuffSalvageUpDelay = new ValueObserberEvent<int>();   // 각 능력쿨타임
    public ValueObserberEvent<int> maxbuffHideDelay = new ValueObserberEvent<int>();
    public ValueObserberEvent<int> maxbuffSpeedUpDelay = new ValueObserberEvent<int>();


    public ValueObserberEvent<int> buffSalvageUpTime = new ValueObserberEvent<int>();   // 정장 효과시간이 10초 남았는가..
    public ValueObserberEvent<int> buffSuperArmorTime = new ValueObserberEvent<int>();
    public ValueObserberEvent<int> buffdetectedTime = new ValueObserberEvent<int>();
    public ValueObserberEvent<int> buffHideTime = new ValueObserberEvent<int>();
    public ValueObserberEvent<int> buffSpeedUpTime = new ValueObserberEvent<int>();

    public ValueObserberEvent<int> buffSalvageUpDelay = new ValueObserberEvent<int>();  // 정장 딜레이 10초 남았는가..
    public ValueObserberEvent<int> buffHideDelay = new ValueObserberEvent<int>();
    public ValueObserberEvent<int> buffSpeedUpDelay = new ValueObserberEvent<int>();
    #endregion

    public ValueObserberEvent<int> acientItemCount = new ValueObserberEvent<int>();           // 건져올린 아이템 갯수
    public ValueObserberEvent<int> repairItemCount = new ValueObserberEvent<int>();           // 수리기 갯수
    public ValueObserberEvent<int> treasureBoxCount = new ValueObserberEvent<int>();          // 스킬 아이템 갯수(버프)

    public ValueObserberEvent<int> maxBoatHP = new ValueObserberEvent<int>();                 // 보트 최대 체력
    public ValueObserberEvent<int> currBoatHP = new ValueObserberEvent<int>();                // 보트 현재 체력

    public ValueObserberEvent<int> currKrakenDist = new ValueObserberEvent<int>();            // 거리계 현재 거리 (단위 정수!)
    public ValueObserberEvent<int> maxKrakenDist = new ValueObserberEvent<int>();            // 거리계 현재 거리 (최대거리)

    public ValueObserberEvent<int> gameTime = new ValueObserberEvent<int>();                  // 보이는 게임 시간 (카운트)

    /// <summary>
    /// The array starts with ten null slots; the constructor fills each one.
    /// </summary>
    public ValueObserberEvent<float>[] treasureProgress = new ValueObserberEvent<float>[10]; // 보물 탐색 진척도 (0~1)

    public ValueObserberEvent<int> krakenLookState = new ValueObserberEvent<int>();           // 크라켄의 상태 (평상시(-1)/주의(0)/식사(1)
    public ValueObserberEvent<int> playerState = new ValueObserberEvent<int>();               // 플레이어의 상태

    /// <summary>
    /// The array must be filled before Reset runs, because Reset assigns Data on every progress
    /// slot.
    /// </summary>
    public GDTreasureMode()
    {
        for (int i = 0, max = this.treasureProgress.Length; i < max; ++i)
            this.treasureProgress[i] = new ValueObserberEvent<float>();

        Reset();
    }

    /// <summary>
    /// Resets first so earlier buffs and counts clear, then starts HP full; Setup(100, 60) gives
    /// max and current HP of 100 and gameTime of 60.
    /// </summary>
    public void Setup(int hp, int time)
    {
        Reset();
        maxBoatHP.Data = hp;
        currBoatHP.Data = hp;
        gameTime.Data = time;
    }

    /// <summary>
    /// Each Data assignment fires its listeners immediately, so subscribers already attached get
    /// one call per field during Reset.
    /// </summary>
    public void Reset()
    {
        maxbuffSalvageUp.Data = 0;
        maxbuffHide.Data = 0;
        maxbuffSpeedUp.Data = 0;

        maxbuffSalvageUpDelay.Data = 0;
        maxbuffHideDelay.Data = 0;
        maxbuffSpeedUpDelay.Data = 0;

        buffSalvageUpTime.Data = 0;
        buffSuperArmorTime.Data = 0;
        buffdetectedTime.Data = 0;
        buffHideTime.Data = 0;
        buffSpeedUpTime.Data = 0;

        // Delay values start at -1, while durations and maximums start at 0.
        buffSalvageUpDelay.Data = -1;
        buffHideDelay.Data = -1;
        buffSpeedUpDelay.Data = -1;

        isBuffSalvageUpTime = false;
        isBuffSuperArmorTime = false;
        isBuffdetectedTime = false;
        isBuffHideTime = false;
        isBuffSpeedUpTime = false;

        acientItemCount.Data = 0;
        repairItemCount.Data = 0;
        treasureBoxCount.Data = 0;

        maxBoatHP.Data = 0;
        currBoatHP.Data = 0;

        currKrakenDist.Data = 0;
        maxKrakenDist.Data = 0;

        gameTime.Data = 0;

        for (int i = 0, max = this.treasureProgress.Length; i < max; ++i)
            this.treasureProgress[i].Data = 0.0f;

        krakenLookState.Data = -1;
        this.salvageBoxIndex = 0;
    }


    /// <summary>
    /// Re-sends the current values to all listeners without changing them, for example after new
    /// listeners attach.
    /// </summary>
    public void Notify()
    {
        maxbuffSalvageUp.Notify();
        maxbuffHide.Notify();
        maxbuffSpeedUp.Notify();
        maxbuffSalvageUpDelay.Notify();
        maxbuffHideDelay.Notify();
        maxbuffSpeedUpDelay.Notify();
        buffSalvageUpTime.Notify();
        buffSuperArmorTime.Notify();
        buffdetectedTime.Notify();
        buffHideTime.Notify();
        buffSpeedUpTime.Notify();
        buffSalvageUpDelay.Notify();
        buffHideDelay.Notify();
        buffSpeedUpDelay.Notify();
        acientItemCount.Notify();
        repairItemCount.Notify();
        treasureBoxCount.Notify();
        maxBoatHP.Notify();
        currBoatHP.Notify();
        currKrakenDist.Notify();
        maxKrakenDist.Notify();
        gameTime.Notify();
        krakenLookState.Notify();

        for (int i = 0, max = this.treasureProgress.Length; i < max; ++i)
            this.treasureProgress[i].Notify();
    }

    /// <summary>
    /// The stage's sub-code index is 1-based, so 1 is subtracted to pick the row of
    /// TREASURE_USE_ITEM_LIST and buffIndex picks the column; the result is 0 when that list entry
    /// has no using-item data.
    /// </summary>
    public int GetBuffCount(int buffIndex)
    {
        int magicStageNumber = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode) - 1;
        int usingItemListNumber = Define.TREASURE_USE_ITEM_LIST[magicStageNumber, buffIndex];

        int itemCount = 0;

        UsingItemData usingItemData = GameMgr.Instance.Inventory.GetUsingItemData(usingItemListNumber);

        if (usingItemData != null)
        {
            InventoryItemData inventoryItemData = GameMgr.Instance.Inventory.FindItemByID(usingItemData.ID, SYSMgr_Inventory.eItemType.USING);
            itemCount = inventoryItemData.remainCount;
        }
        return itemCount;
    }
}

/// <summary>
/// Wraps a value and raises EvtNotify with it on every set, even when the new value equals the old
/// one.
/// </summary>
public class ValueObserberEvent<T>
{
    public event System.Action<T> EvtNotify;

    T data;
    public T Data
    {
        get { return this.data; }
        set
        {
            this.data = value;
            Notify();
        }
    }

    public void Notify()
    {
        // Firing is skipped when nothing is subscribed.
        if (this.EvtNotify != null)
            this.EvtNotify(this.data);
    }
}
