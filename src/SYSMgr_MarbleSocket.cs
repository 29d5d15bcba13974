/*
 * Keeps the local player's marbles and the colored sockets on each piece of equipment, along with
 * a read-only copy of another account's marbles and sockets. Init builds the level table and empty
 * collections. The Request/Response pairs fill the lists from the game server, and Setup then
 * marks every socketed marble as equipped. The coroutines change local state first and then send
 * add, update or remove requests plus item logs. Marble level is derived from cumulative
 * experience through _levelExpList. Socket resets roll a random slot count and colors, then charge
 * gold through the player manager.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class SYSMgr_MarbleSocket : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// These flag bits let a set of candidate slot colors be combined and masked; bit 1 &lt;&lt; (c
    /// - 1) corresponds to color constant c, so RED, GREEN and BLUE pair with COLOR_RED,
    /// COLOR_GREEN and COLOR_BLUE.
    /// </summary>
    [Flags]
    public enum eSOCKETCOLORBIT : int
    {
        RED = 1,
        GREEN = 2,
        BLUE = 4,
    }

    /// <summary>
    /// Slots and marbles store colors as these small integers, not as the bit values; a slot whose
    /// color is COLOR_NONE never receives a marble in SetMarbleInSocket.
    /// </summary>
    public const int COLOR_NONE = 0;

    public const int COLOR_RED = 1;

    public const int COLOR_GREEN = 2;

    public const int COLOR_BLUE = 3;

    private const int MAXCOLOR = 3;

    /// <summary>
    /// Every socket has this many slots, and the color and marbleID arrays of an EquipSocket are
    /// indexed from 0 up to this bound.
    /// </summary>
    private const int MAXSOCKET = 3;

    private const int MAXEXPMARBLE = 999;

    /// <summary>
    /// Holds the highest socket ID seen. ResponseSocketList rebuilds it from server data, and
    /// ResetSocket pre-increments it when equipment gets its first socket, so new local IDs
    /// continue past the loaded ones.
    /// </summary>
    private long _lastSoketID;

    public SYSMgr_MarbleSkill _marbleSkillMgr { get; private set; }

    /// <summary>
    /// Changed in three places: ResponseExpMarbleCount overwrites it, AddExpMarbleItem raises it,
    /// and EnchantMarble lowers it.
    /// </summary>
    public int _expMarbleCount { get; private set; }

    /// <summary>
    /// Used by CalculateResetPrice: the base price is multiplied by RateIncreateResetPrcie per
    /// mille once for each earlier reset beyond the first.
    /// </summary>
    private int BasicResetPrice;
    private int RateIncreateResetPrcie;

    private int MaxLevel;

    /// <summary>
    /// Coefficients of the quadratic in CalculateLevelUpExp; _levelExpList stores its result for
    /// levels 1 to MaxLevel, so index i is the cumulative experience at which level i + 1 begins.
    /// </summary>
    private int LevelConstA;
    private int LevelConstB;
    private int LevelConstC;
    private int[] _levelExpList;

    /// <summary>
    /// Per-mille weights for a socket rolling one, two or three slots, read in order by
    /// CalculateSocketCount, whose roll range of 0 to 999 matches their sum of 1000.
    /// </summary>
    private int[] _rate;

    private int RemovePrice;

    /// <summary>
    /// Experience added per experience marble spent, applied linearly in CalculateAddExp.
    /// </summary>
    private int BasicIncreaseExp;

    /// <summary>
    /// Keyed by equipment ID, not socket ID. The _other_ dictionary and list hold a different
    /// account's data and are filled when a list response carries an account ID other than the
    /// player's.
    /// </summary>
    private Dictionary<long, EquipSocket> _equipSocketList;
    private Dictionary<long, EquipSocket> _other_equipSocketList;

    /// <summary>
    /// Marbles are looked up by ID through the indexer and by position through GetItem; the index
    /// lists returned below are positions and stay valid only while the list is unchanged.
    /// </summary>
    private CollectionListWithID<MyMarbleData> _marbleList;
    private CollectionListWithID<MyMarbleData> _other_marbleList;

    /// <summary>
    /// A shared buffer for every GetIndexList method: each call clears and refills it, so a list a
    /// caller kept from an earlier call is overwritten by the next one.
    /// </summary>
    private List<int> _result;

    /// ==========================================================

    public void Init()
    {
        // Init must run before any other member, because every collection and the level table are
        // created here.
        _equipSocketList = new Dictionary<long, EquipSocket>();
        _marbleList = new CollectionListWithID<MyMarbleData>();

        _other_equipSocketList = new Dictionary<long, EquipSocket>();
        _other_marbleList = new CollectionListWithID<MyMarbleData>();

        BasicResetPrice = 2400;
        RateIncreateResetPrcie = 1250;

        MaxLevel = 60;

        LevelConstA = 10;
        LevelConstB = 90;
        LevelConstC = -100;
        // The table is sized from MaxLevel and filled from the three level constants, so all four
        // must be assigned before SetupExpList runs.
        _levelExpList = new int[MaxLevel];
        SetupExpList();

        RemovePrice = 0;

        BasicIncreaseExp = 200;

        LoadAllDataScript loadAllDataScript = GameMgr.Instance.Database;
        // A fresh skill manager is created on every Init, so skills set earlier through
        // RefleshMarbleSkill are dropped.
        _marbleSkillMgr = new SYSMgr_MarbleSkill();
        _rate = new int[]
        {
            600, // 0
            350, // 1
            50, // 2
        };

        _result = new List<int>();
    }

    // 레벨별 경험치

    void SetupExpList()
    {
        // Traced with the Init constants, the entries start at 0, 120 and 260 for levels 1 to 3
        // and end at 41300 for level 60, since 10 * 3600 + 90 * 60 - 100 = 41300.
        for (int i = 0, imax = _levelExpList.Length; i < imax; ++i)
        {
            _levelExpList[i] = CalculateLevelUpExp(i + 1);
        }
    }

    /// <summary>
    /// Each of these capability checks returns a fixed value; within this class only IsResetSocket
    /// is read, as the gate at the start of the ResetSocket coroutine.
    /// </summary>
    public bool IsInsertMarbleByCostum()
    {
        return false;
    }

    public bool IsRemoveMarbleByCostum()
    {
        return false;
    }

    public bool IsResetSocket()
    {
        return true;
    }

    public bool IsMarbleFusion()
    {
        return false;
    }

    public bool IsEnchantMarble()
    {
        return false;
    }

    public bool IsAddMarble()
    {
        return false;
    }

    public bool IsFull(int code, int count)
    {
        return false;
    }

    /// <summary>
    /// Turns color constants into a bit set: GetColorBit(1, 3) gives RED | BLUE (value 5), while
    /// zero or negative entries add nothing.
    /// </summary>
    public static eSOCKETCOLORBIT GetColorBit(params int[] color)
    {
        // An explicit null array means every color is allowed; calling with no arguments passes an
        // empty array instead and yields no bits.
        if (null == color)
            return eSOCKETCOLORBIT.RED | eSOCKETCOLORBIT.GREEN | eSOCKETCOLORBIT.BLUE;

        eSOCKETCOLORBIT result = 0;

        for (int i = 0, imax = color.Length; i < imax; ++i)
            result |= (eSOCKETCOLORBIT)((color[i] > COLOR_NONE) ? (1 << (color[i] - 1)) : 0);

        return result;
    }

    public List<int> GetIndexListMarble(bool containEquip)            // 전체 결정체 리스트에서 골라줌
    {
        _result.Clear();

        MyMarbleData marbleData;
        LoadAllDataScript loadAllDataScript = GameMgr.Instance.Database;
        for (int i = 0, imax = _marbleList.Count; i < imax; ++i)
        {
            marbleData = _marbleList.GetItem(i);
            // When containEquip is false, marbles currently in a socket are skipped; the returned
            // values are list positions, to be resolved with FindMarbleByIndex.
            if (false == containEquip)
            {
                if (marbleData.isEquip)
                    continue;
            }

            _result.Add(i);
        }

        return _result;
    }

    public List<int> GetIndexListMarbleByColor(bool containEquip, int color)            // 전체 결정체 리스트에서 골라줌
    {
        _result.Clear();

        // COLOR_NONE matches nothing, so the shared buffer comes back empty.
        if (color == COLOR_NONE)
            return _result;

        MyMarbleData marbleData;
        MarbleData data;

        LoadAllDataScript loadAllDataScript = GameMgr.Instance.Database;
        for (int i = 0, imax = _marbleList.Count; i < imax; ++i)
        {
            marbleData = _marbleList.GetItem(i);
            if (false == containEquip)
            {
                if (marbleData.isEquip)
                    continue;
            }

            // A marble's color comes from its table entry, looked up by code, not from the
            // owned-marble record.
            data = loadAllDataScript.FindData<MarbleData>(marbleData.code);
            if (data.GetAttribute(MarbleData.eInt.Color) != color)
                continue;

            _result.Add(i);
        }

        return _result;
    }

    /// <summary>
    /// Lists the positions of unequipped marbles that are at full experience and have an upgrade
    /// target; when sourceID is given, the source itself is excluded and the grade must equal the
    /// source's grade.
    /// </summary>
    public List<int> GetIndexListMarbleWithCompositionAble(long sourceID = 0)       // 조합가능한 마블 리스트
    {
        _result.Clear();

        MyMarbleData marbleData;
        MarbleData data;

        LoadAllDataScript loadAllDataScript = GameMgr.Instance.Database;
        int needGrade = -1;

        if (sourceID != 0)
        {
            // The source is read through the ID indexer; this grade is compared against every
            // other candidate.
            needGrade = loadAllDataScript.FindData<MarbleData>(_marbleList[sourceID].code).GetAttribute(MarbleData.eInt.Grade);
        }

        for (int i = 0, imax = _marbleList.Count; i < imax; ++i)
        {
            marbleData = _marbleList.GetItem(i);
            if (marbleData.isEquip)
                continue;

            if (sourceID != 0)
            {
                if (sourceID == marbleData.ID)
                    continue;
            }

            data = loadAllDataScript.FindData<MarbleData>(marbleData.code);
            // Requires exact equality with the cumulative experience of the marble's maximum
            // level. EnchantMarble caps experience at that same value, so a fully enchanted marble
            // qualifies.
            if (TotalExp(data.GetAttribute(MarbleData.eInt.MaxLevel)) != marbleData.exp)
                continue;


            // A composition code of zero means the marble has no upgrade result, so it cannot be
            // composed.
            if (0 == data.GetAttribute(MarbleData.eInt.CompositionCode))
                continue;

            if (0 != sourceID)
            {
                if (needGrade != data.GetAttribute(MarbleData.eInt.Grade))
                    continue;
            }

            _result.Add(i);
        }

        return _result;
    }

    public MyMarbleData FindMarbleByIndex(int index)
    {
        return _marbleList.GetItem(index);
    }

    public MyMarbleData FindMarbleByID(long ID)
    {
        return _marbleList[ID];
    }

    /// <summary>
    /// Reads the source's maximum level from its table entry and then searches for a partner with
    /// the same code.
    /// </summary>
    public MyMarbleData FindCompositionAbleMarble(long sourcMarbleID)
    {
        MyMarbleData sourceMarble = _marbleList[sourcMarbleID];
        MarbleData marbleData = GameMgr.Instance.Database.FindData<MarbleData>(sourceMarble.code);
        int maxLevel = marbleData.GetAttribute(MarbleData.eInt.MaxLevel);

        return FindCompositionAbleMarble(sourcMarbleID, sourceMarble.code, maxLevel);
    }

    public EquipSocket FindSocketInfo(long equipID)
    {
        return _equipSocketList.ContainsKey(equipID) ? _equipSocketList[equipID] : null;
    }

    /// <summary>
    /// Returns the first other marble with the same code whose experience has reached the max-level
    /// total; unlike the index list above, it does not check equip state or grade, and it returns
    /// null when no partner exists.
    /// </summary>
    MyMarbleData FindCompositionAbleMarble(long sourceMarbleID, int marbleCode, int maxLevel)
    {
        MyMarbleData marbleData;

        for (int i = 0, iMax = _marbleList.Count; i < iMax; ++i)
        {
            marbleData = _marbleList.GetItem(i);
            if (marbleData.ID == sourceMarbleID)
                continue;
            if (marbleCode != marbleData.code)
                continue;
            if (marbleData.exp < TotalExp(maxLevel))
                continue;

            return marbleData;
        }

        return null;
    }

    /// <summary>
    /// Builds display data for the three slots of one item and returns null if the item has no
    /// socket. Each slot gets its color, a grade and a text line.
    /// </summary>
    public SocketInfo GetSoketInfo(long equipID)
    {
        EquipSocket info = _equipSocketList.ContainsKey(equipID) ? _equipSocketList[equipID] : null;
        if (null == info)
            return null;

        SocketInfo socketInfo = new SocketInfo();

        MyMarbleData marbleData;
        MarbleData data;

        string tempString = string.Empty;

        int tempGrade = 0;
        int tempColor = 0;

        for (int i = 0, imax = MAXSOCKET; i < imax; ++i)
        {
            if (null == info)
            {
                tempColor = 0;
                tempGrade = -1;
                tempString = SYSMgr_Localize.GetText(1926);
            }
            else
            {
                // The color is taken straight from the socket, even when the slot holds a marble.
                tempColor = info.color[i];

                // An empty slot stores ID 0; when no marble is found, the grade is set to -1 and
                // the text is a localized string chosen by the slot's color.
                marbleData = _marbleList[info.marbleID[i]];
                if (null == marbleData)
                {
                    tempGrade = -1;

                    if (tempColor == 0)
                        tempString = SYSMgr_Localize.GetText(1926);
                    else if (tempColor == COLOR_RED)
                        tempString = SYSMgr_Localize.GetText(1927);
                    else if (tempColor == COLOR_GREEN)
                        tempString = SYSMgr_Localize.GetText(1929);
                    else if (tempColor == COLOR_BLUE)
                        tempString = SYSMgr_Localize.GetText(1928);
                }
                else
                {
                    data = GameMgr.Instance.Database.FindData<MarbleData>(marbleData.code);
                    tempGrade = data.GetAttribute(MarbleData.eInt.Grade);
                    // A filled slot shows the marble's table grade and its skill text at the level
                    // derived from the marble's experience.
                    tempString = data.GetSimpleSkillText(GetLevel(marbleData.exp));
                }
            }

            socketInfo.SetSocketColor(i, tempColor, tempGrade);
            socketInfo.SetSocketText(i, tempString);
        }

        return socketInfo;
    }

    /// <summary>
    /// Same slot-by-slot build as GetSoketInfo, but it reads the other account's socket dictionary
    /// and marble list.
    /// </summary>
    public SocketInfo GetOtherUserSoketInfo(long equipID)
    {
        EquipSocket info = _other_equipSocketList.ContainsKey(equipID) ? _other_equipSocketList[equipID] : null;
        if (null == info)
            return null;

        SocketInfo socketInfo = new SocketInfo();

        MyMarbleData marbleData;
        MarbleData data;

        string tempString = string.Empty;

        int tempGrade = 0;
        int tempColor = 0;

        for (int i = 0, imax = MAXSOCKET; i < imax; ++i)
        {
            if (null == info)
            {
                tempColor = 0;
                tempGrade = -1;
                tempString = SYSMgr_Localize.GetText(1926);
            }
            else
            {
                tempColor = info.color[i];

                marbleData = _other_marbleList[info.marbleID[i]];
                if (null == marbleData)
                {
                    tempGrade = -1;

                    if (tempColor == 0)
                        tempString = SYSMgr_Localize.GetText(1926);
                    else if (tempColor == 1)
                        tempString = SYSMgr_Localize.GetText(1927);
                    else if (tempColor == 2)
                        tempString = SYSMgr_Localize.GetText(1929);
                    else if (tempColor == 3)
                        tempString = SYSMgr_Localize.GetText(1928);
                }
                else
                {
                    data = GameMgr.Instance.Database.FindData<MarbleData>(marbleData.code);
                    tempGrade = data.GetAttribute(MarbleData.eInt.Grade);
                    tempString = data.GetSimpleSkillText(GetLevel(marbleData.exp));
                }
            }

            socketInfo.SetSocketColor(i, tempColor, tempGrade);
            socketInfo.SetSocketText(i, tempString);
        }

        return socketInfo;
    }

    //=========================================================================

    public IEnumerator ResetSocket(IEResult result, long equipID)
    {
        if (false == IsResetSocket())
        {
            result.state = 0;
            yield break;
        }

        bool isAdd = false;

        // The slot count is rolled before the socket is looked up, so each reset draws a new count
        // of one to three.
        int count = CalculateSocketCount();
        EquipSocket info = _equipSocketList.ContainsKey(equipID) ? _equipSocketList[equipID] : null;
        if (null == info)
        {
            // A missing socket is created with the next local ID and added to the dictionary
            // before any server call, so it stays in local state even if the add request then
            // fails.
            info = new EquipSocket { ID = ++_lastSoketID, equipID = equipID };
            isAdd = true;
            _equipSocketList.Add(equipID, info);
        }

        int upgradeCount = info.count;
        // The price uses the reset count from before this reroll; a new socket has count 0, which
        // gives the base 2400 before the passive discount.
        int price = CalculateResetPrice(upgradeCount);

        DefineEnum.eCashType moneyType = DefineEnum.eCashType.GOLD;

        // The local reroll replaces every slot color and unequips and clears every marble in the
        // socket.
        ResetSocket(info, count, equipID);

        // A socket created in this call is sent as an add and an existing one as an update. Any
        // result other than 1 sets state 0 and stops before gold is charged; the local reroll
        // stays applied.
        if (isAdd)
        {
            using (RequestAsync reqAsync = RequestSocketAdd(info))
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int outResult = reqAsync.GetResult();
                if (outResult != 1)
                {
                    result.state = 0;
                    yield break;
                }
            }
        }
        else
        {
            using (RequestAsync reqAsync = RequestSocketUpdate(info))
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int outResult = reqAsync.GetResult();
                if (outResult != 1)
                {
                    result.state = 0;
                    yield break;
                }
            }
        }

        // The gold is charged as a negative amount through the player manager, and user info is
        // refreshed only once that coroutine finishes.
        yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.MARBLERESET, moneyType, -price));
        GameMgr.Instance.Player.UpdateUserInfo();
    }

    //============================================

    public IEnumerator RemoveMarbleInSocket(IEResult result, long EquipID)
    {
        EquipSocket socket = _equipSocketList.ContainsKey(EquipID) ? _equipSocketList[EquipID] : null;
        if (null == socket)
        {
            result.state = 0;
            yield break;
        }

        // Every slot is emptied, and each marble found in it is marked unequipped so that the
        // index lists and skill refresh treat it as free.
        for (int i = 0, imax = MAXSOCKET; i < imax; i++)
        {
            MyMarbleData tempMarbleID = _marbleList[socket.marbleID[i]];
            socket.marbleID[i] = 0;
            if (null != tempMarbleID)
                tempMarbleID.isEquip = false;
        }

        // The update result is not inspected; options are recalculated in every case after the
        // wait.
        using (RequestAsync reqAsync = RequestSocketUpdate(socket))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        GameMgr.Instance.Player.SetAllOptionSetup();
    }

    public IEnumerator SetMarbleInSocket(IEResult result, long EquipID, params long[] marbleIDs)
    {
        EquipSocket socket = _equipSocketList.ContainsKey(EquipID) ? _equipSocketList[EquipID] : null;
        if (null == socket)
        {
            result.state = 0;
            yield break;
        }

        // A socket with ID 0 is refused before any slot changes.
        if (socket.ID == 0)
        {
            result.state = 0;
            yield break;
        }

        for (int i = 0, imax = marbleIDs.Length; i < imax; ++i)
        {
            if (marbleIDs[i] == 0)
                continue;

            // An unknown nonzero ID sets state 0 and stops; marbles already placed earlier in this
            // same call stay in the local socket, and no update is sent.
            MyMarbleData marbleData = _marbleList[marbleIDs[i]];
            if (null == marbleData)
            {
                result.state = 0;
                yield break;
            }

            MarbleData data = GameMgr.Instance.Database.FindData<MarbleData>(marbleData.code);

            int color = data.GetAttribute(MarbleData.eInt.Color);

            // Each marble goes into the first slot that is empty, has a nonzero color and matches
            // the marble's table color; if no slot fits, the marble is skipped without an error.
            for (int j = 0, jmax = socket.marbleID.Length; j < jmax; ++j)
            {
                if (socket.marbleID[j] != 0)
                    continue;

                if (socket.color[j] == 0)
                    continue;

                if (socket.color[j] != color)
                    continue;
                else
                {
                    socket.marbleID[j] = marbleData.ID;
                    marbleData.isEquip = true;

                    break;
                }
            }
        }

        using (RequestAsync reqAsync = RequestSocketUpdate(socket))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        GameMgr.Instance.Player.SetAllOptionSetup();
    }

    public IEnumerator EnchantMarble(IEResult result, long marbleID_A, int expMarbleCount)
    {
        MyMarbleData dest = _marbleList[marbleID_A];
        // Fails with state 0 if the marble is unknown or the player holds fewer experience marbles
        // than requested.
        if ((null == dest) || (this._expMarbleCount < expMarbleCount))
        {
            result.state = 0;
            yield break;
        }

        MarbleData marbleData = GameMgr.Instance.Database.FindData<MarbleData>(dest.code);
        int maxLevel = marbleData.GetAttribute(MarbleData.eInt.MaxLevel);
        int maxExp = TotalExp(maxLevel);

        // Worked example: a marble at 100 experience given 3 experience marbles reaches 100 + 600
        // = 700; if its maximum level is 3, the cap TotalExp(3) = 260 is stored instead.
        int totalExp = dest.exp + CalculateAddExp(expMarbleCount);

        if (totalExp > maxExp)
            totalExp = maxExp;

        dest.exp = totalExp;
        // The count is deducted locally before the requests; the marble update, count update and
        // spend log are each awaited, and none of their results change the outcome.
        _expMarbleCount -= expMarbleCount;
        using (RequestAsync reqAsync = RequestMarbleUpdate(marbleID_A))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        using (RequestAsync reqAsync = RequestExpMarbleUpdate(_expMarbleCount))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        // (로그)결정체(특수 결정체 지출)
        using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.SPEND, PlayerMgrScript.ItemAction.MARBLEENCHANT, 3000010, expMarbleCount, PlayerMgrScript.GoodsSort.NONE, 0, 0, 0))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        GameMgr.Instance.Player.SetAllOptionSetup();
    }

    public IEnumerator CompositionMarble(IEResult result, long marbleID_A, long marbleID_B, MyMarbleData resultMarble)
    {
        MyMarbleData dest = _marbleList[marbleID_A];
        MyMarbleData source = _marbleList[marbleID_B];
        if ((null == dest) || (null == source))
        {
            result.state = 0;
            yield break;
        }

        // The upgraded marble's code is the main marble's composition code in the data table.
        int upgradeCode = GameMgr.Instance.Database.FindData<MarbleData>(dest.code).GetAttribute(MarbleData.eInt.CompositionCode);

        // The local-only AddMarble creates the result at experience 0, which is then overwritten
        // with the main marble's experience; the second marble's experience is not carried over.
        long tempMarbleID = AddMarble(upgradeCode);
        MyMarbleData tempMarble = _marbleList[tempMarbleID];
        tempMarble.exp = dest.exp;

        // The caller's resultMarble is filled with the new marble's code, ID and experience before
        // the server add request.
        resultMarble.code = tempMarble.code;
        resultMarble.ID = tempMarble.ID;
        resultMarble.exp = tempMarble.exp;

        using (RequestAsync reqAsync = RequestMarbleAdd(tempMarbleID))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        // Both inputs are dropped from the list after the add request. The dest and source locals
        // still hold them, which the later logs rely on for their codes.
        _marbleList.Remove(marbleID_A);
        _marbleList.Remove(marbleID_B);

        using (RequestAsync reqAsync = RequestMarbleRemove(marbleID_A))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        using (RequestAsync reqAsync = RequestMarbleRemove(marbleID_B))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        // (로그)결정체(합성, 메인 결정체 지출)
        using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.SPEND, PlayerMgrScript.ItemAction.MARBLECOMPOSITION, dest.code, 1, PlayerMgrScript.GoodsSort.NONE, 0, 0, 0))
        {
            // Three item logs follow in order: spending the main marble, spending the second
            // marble, and gaining the result marble.
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        // (로그 재작업)결정체(합성)
        using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.SPEND, PlayerMgrScript.ItemAction.MARBLECOMPOSITION, source.code, 1, PlayerMgrScript.GoodsSort.NONE, 0, 0, 0))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        // (로그 재작업)결정체(합성)
        using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.GET, PlayerMgrScript.ItemAction.MARBLECOMPOSITION, resultMarble.code, 1, PlayerMgrScript.GoodsSort.NONE, 0, 0, 0))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }
    }

    public int AddExpMarbleItem(int count)
    {
        // Only the local count changes; no request is sent here.
        return _expMarbleCount += count;
    }

    /// <summary>
    /// This overload creates the marble locally and returns its ID without any server request, so
    /// the caller must send RequestMarbleAdd, as CompositionMarble does.
    /// </summary>
    public long AddMarble(int marbleCode)
    {
        // 마블 레벨 0인상태에서 갖고있음.
        MyMarbleData newMarble = new MyMarbleData();

        newMarble.code = marbleCode;
        // The ID is taken from the list's own NextID before the marble is added, so it is unique
        // only within this local list.
        newMarble.ID = _marbleList.NextID();
        newMarble.exp = 0;
        newMarble.isEquip = false;

        _marbleList.Add(newMarble);

        return newMarble.ID;
    }

    /// <summary>
    /// The coroutine overload does the same local creation and then sends the add request; the
    /// result is not inspected.
    /// </summary>
    public IEnumerator AddMarble(IEResult result, int marbleCode)
    {
        // 마블 레벨 0인상태에서 갖고있음.
        MyMarbleData newMarble = new MyMarbleData();

        newMarble.code = marbleCode;
        newMarble.ID = _marbleList.NextID();
        newMarble.exp = 0;
        newMarble.isEquip = false;

        _marbleList.Add(newMarble);

        using (RequestAsync reqAsync = RequestMarbleAdd(newMarble.ID))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }
    }

    public IEnumerator RemoveMarble(IEResult result, long marbleID)    // 결정체 제거
    {
        MyMarbleData data = _marbleList[marbleID];

        if (null == data)
        {
            result.state = 0;
            yield break;
        }

        // The marble is removed locally before the server call, and any socket that still refers
        // to its ID is left unchanged here.
        _marbleList.Remove(data.ID);

        using (RequestAsync reqAsync = RequestMarbleRemove(data.ID))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }
    }

    /// <summary>
    /// Deletes every marble sitting in the item's socket, not just unequips it, then removes the
    /// socket on the server and finally from the local dictionary.
    /// </summary>
    public IEnumerator RemoveSocketRoutineByEquipID(long equipID)
    {
        EquipSocket socket = FindSocketInfo(equipID);

        if (null == socket)
            yield break;

        IEResult result = new IEResult();

        for (int i = 0, imax = socket.marbleID.Length; i < imax; ++i)
        {
            long jewelID = socket.marbleID[i];
            if (0 == jewelID)
                continue;

            // Each removal runs to completion in turn; the shared result object is not inspected
            // between removals.
            yield return StartCoroutine(RemoveMarble(result, jewelID));
        }

        using (RequestAsync reqAsync = RequestSocketRemove(socket.ID))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int outResult = reqAsync.GetResult();
            if (outResult == 1)
            {
            }
        }

        _equipSocketList.Remove(equipID);
    }

    //========================================

    //소켓갯수
    private int CalculateSocketCount()
    {
        // A roll below 600 gives one slot, below 950 two slots, and otherwise three; for example,
        // a roll of 700 passes the first sum of 600 and stops at 950, returning 2.
        int rand = UnityEngine.Random.Range(0, 1000);
        int sum = 0;

        for (int i = 0, imax = _rate.Length; i < imax; ++i)
        {
            sum += _rate[i];
            if (rand < sum)
                return i + 1;
        }

        return 1;
    }

    //마블종류 순서대로 재설정
    private void ResetSocket(EquipSocket socket, int count, long equipID)
    {
        eSOCKETCOLORBIT[] socketTempColor = new eSOCKETCOLORBIT[count];

        for (int i = 0, imax = socketTempColor.Length; i < imax; ++i)
        {
            if (0 == i)
            {
                // The first slot picks uniformly among all three colors.
                socketTempColor[0] = CalcuralateSocketColor(eSOCKETCOLORBIT.RED | eSOCKETCOLORBIT.GREEN | eSOCKETCOLORBIT.BLUE);
            }
            else if (1 == i)
            {
                // The second slot repeats the first color with a table-driven chance; otherwise it
                // picks one of the other two colors.
                socketTempColor[1] = CalcuralateSecondSocketColor(socketTempColor[0]);
            }
            else //2개 이상
            {
                // The third slot depends on the first two; this branch only runs at i == 2 because
                // count is at most MAXSOCKET.
                socketTempColor[2] = CalcuralateThirdSocketColor(socketTempColor[0], socketTempColor[1]);
            }

            socket.color[i] = ConvertMarbleColorByEnum(socketTempColor[i]);
            SetEquipStateMarble(socket.marbleID[i], false);
            socket.marbleID[i] = 0;
            // The reset count rises once for each slot rolled, so a two-slot reroll adds 2 and
            // raises the price of the next reset by two steps.
            socket.count++;
        }

        // Slots beyond the rolled count lose their color and marble, which keeps a shrinking
        // socket from holding marbles in colorless slots.
        for (int i = count, imax = SYSMgr_MarbleSocket.MAXSOCKET; i < imax; ++i)
        {
            socket.color[i] = 0;
            SetEquipStateMarble(socket.marbleID[i], false);
            socket.marbleID[i] = 0;
        }
    }

    /// <summary>
    /// Only a single bit maps back to a color constant; a combined or empty mask returns 0.
    /// </summary>
    private int ConvertMarbleColorByEnum(eSOCKETCOLORBIT color)
    {
        if (eSOCKETCOLORBIT.RED == color)
            return COLOR_RED;

        if (eSOCKETCOLORBIT.BLUE == color)
            return COLOR_BLUE;

        if (eSOCKETCOLORBIT.GREEN == color)
            return COLOR_GREEN;

        return 0;
    }

    private eSOCKETCOLORBIT CalcuralateSocketColor(eSOCKETCOLORBIT color)
    {
        List<eSOCKETCOLORBIT> tempColorEnum = new List<eSOCKETCOLORBIT>();

        // Collects each flag value whose bit is in the mask and picks one uniformly;
        // Enum.GetValues yields RED, GREEN and BLUE. The mask must contain at least one bit for
        // the pick to have a candidate.
        foreach (int val in Enum.GetValues(typeof(eSOCKETCOLORBIT)))
            if (val == ((int)color & val))
                tempColorEnum.Add((eSOCKETCOLORBIT)val);

        return tempColorEnum[UnityEngine.Random.Range(0, tempColorEnum.Count)];
    }

    private eSOCKETCOLORBIT CalcuralateSecondSocketColor(eSOCKETCOLORBIT firstColor)
    {
        LoadAllDataScript loadAllDataScript = GameMgr.Instance.Database;

        int percent = loadAllDataScript.GetConstValue(4);
        int rand = UnityEngine.Random.Range(0, 100);

        if (rand < percent)
            return firstColor;

        // XOR with all three bits removes the first color: with GREEN first, 7 ^ 2 = 5, leaving
        // RED and BLUE to choose from.
        eSOCKETCOLORBIT temp = (eSOCKETCOLORBIT.RED | eSOCKETCOLORBIT.GREEN | eSOCKETCOLORBIT.BLUE) ^ (firstColor);

        return CalcuralateSocketColor(temp);
    }

    private eSOCKETCOLORBIT CalcuralateThirdSocketColor(eSOCKETCOLORBIT firstColor, eSOCKETCOLORBIT secondColor)
    {
        LoadAllDataScript loadAllDataScript = GameMgr.Instance.Database;

        // When the first two slots match, the third repeats that color with a separate table
        // chance; otherwise it takes one of the other two colors.
        if (firstColor == secondColor) //첫번째 2번째 같고
        {
            int percentZero = loadAllDataScript.GetConstValue(5);
            int rand = UnityEngine.Random.Range(0, 100);

            if (rand < percentZero)
                return firstColor;

            eSOCKETCOLORBIT temp = (eSOCKETCOLORBIT.RED | eSOCKETCOLORBIT.GREEN | eSOCKETCOLORBIT.BLUE) ^ (firstColor);

            return CalcuralateSocketColor(temp);
        }
        else
        {
            // When the first two differ, the third gets the remaining color with a chance of 100
            // minus twice the second-slot repeat percentage; for example, an input of 30 gives 40.
            int percentYes = 100 - loadAllDataScript.GetConstValue(4) * 2;
            int randYes = UnityEngine.Random.Range(0, 100);

            eSOCKETCOLORBIT temp = (eSOCKETCOLORBIT.RED | eSOCKETCOLORBIT.GREEN | eSOCKETCOLORBIT.BLUE);

            // 7 ^ (first | second) is the one color not yet used; with RED and GREEN, 7 ^ 3 = 4,
            // which is BLUE.
            if (randYes < percentYes)
                return (temp ^ (firstColor | secondColor));

            // Otherwise the third slot repeats one of the first two colors, chosen uniformly.
            return CalcuralateSocketColor(firstColor | secondColor);
        }
    }

    public int CalculateResetPrice(int count)
    {
        int gold = BasicResetPrice;

        // A count of 0 or 1 keeps the base price, and each step above that multiplies by 1.25 with
        // truncation: 2 gives 3000 and 3 gives 3750.
        for (int i = 1, imax = count; i < imax; ++i)
            gold = (int)(gold * (RateIncreateResetPrcie * 0.001f));

        ISkillSystem skillSystem = GameMgr.Instance.Player;

        // The passive value is read per mille and lowers the price; for example, 100 on a 3000
        // price gives 3000 * 0.9 = 2700.
        int retVal = (int)(gold * ((1000 - skillSystem.GetPassiveValue(eNewState.GOLD_SOCKETRESET_DECRATE)) * 0.001f));
        // The price never drops below 1 gold, even when the discount reaches 1000 or more.
        return (retVal < 1) ? 1 : retVal;
    }

    public int CalculateNeedExpMarbleCount(int expMarbleCode, int totalExp)
    {
        MarbleData data = GameMgr.Instance.Database.FindData<MarbleData>(expMarbleCode);
        if (null == data)
            return 0;

        int onceExp = data.GetAttribute(MarbleData.eInt.Exp);

        // Rounds up so the total is always covered: 450 experience at 200 per marble gives 2 + 1 =
        // 3. The marble's Exp attribute must be nonzero for this division.
        return totalExp / onceExp + (((totalExp % onceExp) == 0) ? 0 : 1);
    }

    //레벨마다 경험치 요구량 공식에 대입
    //마블이 원하는 경험치를 밀어 넣으면 레벨을 돌려줌
    public void CalculateLevel(int exp, out int level, out int remainExp)
    {
        // Finds the first table entry above exp; the level is that index and the remainder is
        // measured from the previous entry. For example, 150 experience gives level 2 with 30 left
        // over (150 - 120).
        level = 0;
        remainExp = exp;

        for (int i = 0, imax = _levelExpList.Length; i < imax; ++i)
        {
            if (_levelExpList[i] <= exp)
            {
                continue;
            }

            level = i;
            // The i == 0 branch applies only when the first entry, 0, already exceeds exp, which
            // means exp is negative.
            remainExp = (i == 0) ? exp : exp - _levelExpList[i - 1];

            return;
        }

        // Experience at or above the last entry, 41300, reports level 60 with no remainder.
        level = _levelExpList.Length;
        remainExp = 0;
    }

    //레벨마다 경험치 요구량 공식에 대입
    //마블이 원하는 경험치를 밀어 넣으면 레벨을 돌려줌
    public int GetLevel(int exp)
    {
        // Same search as CalculateLevel without the remainder: 0 experience gives level 1, 150
        // gives 2, and 41300 or more gives 60.
        for (int i = 0, imax = _levelExpList.Length; i < imax; ++i)
        {
            if (_levelExpList[i] <= exp)
            {
                continue;
            }
            return i;
        }
        return _levelExpList.Length;
    }

    public int TotalExp(int level)
    {
        // Returns the cumulative experience at which a level begins, so level must be from 1 to
        // MaxLevel; TotalExp(60) is 41300, and GetLevel of that value returns 60 again.
        return _levelExpList[level - 1];
    }

    public int MaxExp(int level)
    {
        if (0 == level)
            return 0;

        if (level >= _levelExpList.Length)
        {
            return -1;
        }

        // Gives the experience span of one level: level 2 runs from 120 to 260, so it returns 140.
        // Level 0 returns 0, and the top level or higher returns -1.
        return _levelExpList[level] - _levelExpList[level - 1];
    }

    // 지금 레벨마다 필요 경험치를 계산해서 리턴해주는 공식
    private int CalculateLevelUpExp(int level)
    {
        // Level 1 gives 10 + 90 - 100 = 0, so a new marble with 0 experience already counts as
        // level 1.
        return LevelConstA * (level * level) + LevelConstB * level + LevelConstC;
    }

    private int CalculateAddExp(int count)
    {
        return count * BasicIncreaseExp;
    }

    void SetEquipStateMarble(long _marbleID, bool state)
    {
        // Unknown IDs, including the 0 of an empty slot, leave every marble unchanged.
        MyMarbleData data = _marbleList[_marbleID];
        if (data == null)
            return;

        data.isEquip = state;
    }

    void SetSocketMarbleID(EquipSocket socket, int count, long marbleID)
    {
        socket.marbleID[count] = marbleID;
    }

    public void SetCheckEquipMarble(long EquipID, int count)
    {
        // Marks the marble in slot count of the item as equipped when that slot is filled.
        long checkID = GetMarbleIDInSoket(EquipID, count);
        if (checkID != 0)
            SetEquipStateMarble(checkID, true);
    }

    public MyMarbleData GetMarbleInEquip(long EquipID, int count)       // 어떤 무장에 박혀있는 결정체의 정보 return
    {
        // Returns null for an empty slot or for an item without a socket; otherwise it returns a
        // new MyMarbleData built from the stored entry.
        long markeID = GetMarbleIDInSoket(EquipID, count);

        if (0 == markeID)
            return null;  //없음

        return new MyMarbleData(_marbleList[markeID]);
    }

    public long GetMarbleIDInSoket(long EquipID, int count)     // 어떤 무장에 박혀있는 결정체의 ID 제공
    {
        // Returns 0 when the item has no socket, -1 when the dictionary holds a null entry, and
        // otherwise the ID stored in slot count, which must be below MAXSOCKET.
        if (_equipSocketList.ContainsKey(EquipID) == false)
            return 0;

        EquipSocket temp = _equipSocketList[EquipID];

        if (null == temp)
            return -1;
        else
            return temp.marbleID[count];
    }

    ///////////////////////////////////////////////////////////////////////////

    public void Setup()
    {
        // Call this after both the marble list and the socket list are loaded. It marks each
        // socketed marble as equipped and raises an error popup for any socket that refers to a
        // marble the player does not have.
        var sockets = _equipSocketList.Values;
        foreach (var socket in sockets)
        {
            for (int i = 0, imax = socket.marbleID.Length; i < imax; ++i)
            {
                if (0 == socket.marbleID[i])
                    continue;

                MyMarbleData marbleData = _marbleList[socket.marbleID[i]];
                if (null == marbleData)
                {
                    GameMgr.Instance.AlertSystemErrorPopup(string.Format("Don't Have socketID EquipID MarbleID:\n{0} {1} {2}", socket.ID, socket.equipID, socket.marbleID[i].ToString()));
                }
                else
                {
                    marbleData.isEquip = true;
                }
            }
        }
    }

    public void RefleshMarbleSkill(long[] _partsID)
    {
        var marbleSkillMgr = _marbleSkillMgr;
        var loadAllDataScript = GameMgr.Instance.Database;

        // Skills are rebuilt from scratch: all are cleared first, then the equipped marbles on the
        // given items are added one by one.
        marbleSkillMgr.ClearSkill();    //다 없애고

        for (int i = 0, imax = _partsID.Length; i < imax; ++i)
        {
            if (_equipSocketList.ContainsKey(_partsID[i]) == false)
                continue;

            EquipSocket socketInfo = _equipSocketList[_partsID[i]];
            if (null == socketInfo)
                continue;

            for (int j = 0, jmax = socketInfo.marbleID.Length; j < jmax; ++j)
            {
                if (socketInfo.marbleID[j] == 0)
                    continue;

                var marbleData = _marbleList[socketInfo.marbleID[j]];
                if (null == marbleData)
                    continue;

                // A marble that is referenced by a socket but not flagged as equipped adds no
                // skill, so Setup or SetCheckEquipMarble must have run first.
                if (marbleData.isEquip == false)
                    continue;

                MarbleData tempMarbleData = loadAllDataScript.FindData<MarbleData>(marbleData.code);
                // The skill is registered with the marble's code, its level derived from
                // experience, and its own ID.
                marbleSkillMgr.SetMarbleSkill(marbleData.code, GetLevel(marbleData.exp), marbleData.ID);  //추가함
            }
        }
    }

    void SetupMarbleSoketWithNetworkData()
    {
    }

    /// ==========================================================

    public RequestAsync RequestMarbleList(int accID)
    {
        // Every request follows the same pattern: start the shared CMsg buffer with the protocol
        // and a new request ID, write the payload, stop, and send it with the matching response
        // handler.
        int protocolID = 5888;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        CMsg.Write(accID); //_accID
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseMarbleList, false);
    }

    int ResponseMarbleList()
    {
        CMsg.PopStart();

        // The first byte of every response is the result code; callers treat 1 as success.
        byte result = CMsg.ReadByte();

        if (result == 1)
        {
            int responseAccID = CMsg.ReadInt();
            // The response lists marbles for whichever account was requested. A match with the
            // player's own account ID replaces _marbleList, and any other ID replaces the
            // other-account list.
            if (responseAccID == GameMgr.Instance.Player.AccID)
            {
                _marbleList.Clear();

                // The marble count arrives as a short, followed by one packed marble per entry.
                short count = CMsg.ReadShort();
                for (int i = 0, imax = count; i < imax; ++i)
                {
                    MyMarbleData newMarble = new MyMarbleData().UnPack();
                    _marbleList.Add(newMarble);
                }
            }
            else
            {
                _other_marbleList.Clear();

                short count = CMsg.ReadShort();
                for (int i = 0, imax = count; i < imax; ++i)
                {
                    MyMarbleData newMarble = new MyMarbleData().UnPack();
                    _other_marbleList.Add(newMarble);
                }
            }
        }

        return (int)result;
    }

    /// <summary>
    /// Returns null when the ID is not in the local list; otherwise it packs the whole local marble
    /// record into the request.
    /// </summary>
    public RequestAsync RequestMarbleUpdate(long marbleID)
    {
        MyMarbleData info = _marbleList[marbleID];
        if (null == info)
            return null;

        int protocolID = 5890;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        info.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseMarbleUpdate, false);
    }

    int ResponseMarbleUpdate()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {

        }

        return (int)result;
    }

    public RequestAsync RequestMarbleAdd(long marbleID)
    {
        MyMarbleData info = _marbleList[marbleID];
        if (null == info)
            return null;

        int protocolID = 5892;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        info.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseMarbleAdd, false);
    }

    int ResponseMarbleAdd()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {

        }

        return (int)result;
    }

    /// <summary>
    /// Removal sends only the marble ID, so it also works after the marble has been dropped from
    /// the local list.
    /// </summary>
    public RequestAsync RequestMarbleRemove(long marbleID)
    {
        int protocolID = 5894;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        CMsg.Write(marbleID); //_marbleID
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseMarbleRemove, false);
    }

    int ResponseMarbleRemove()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {

        }

        return (int)result;
    }

    public RequestAsync RequestSocketList(int accID)
    {
        int protocolID = 5896;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        CMsg.Write(accID);        //_accID
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseSocketList, false);
    }

    int ResponseSocketList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {
            int responseAccID = CMsg.ReadInt();
            if (responseAccID == GameMgr.Instance.Player.AccID)
            {
                short count = CMsg.ReadShort();

                // Rebuilt as the highest loaded socket ID, so the next socket created by
                // ResetSocket gets a larger ID.
                _lastSoketID = 0;

                _equipSocketList.Clear();
                for (int i = 0, imax = count; i < imax; ++i)
                {
                    EquipSocket newSocket = new EquipSocket().UnPack();
                    if (newSocket.ID > _lastSoketID)
                        _lastSoketID = newSocket.ID;
                    _equipSocketList.Add(newSocket.equipID, newSocket);
                }
            }
            else
            {
                short count = CMsg.ReadShort();

                // Loading another account's sockets leaves _lastSoketID and the player's own
                // dictionary unchanged.
                _other_equipSocketList.Clear();
                for (int i = 0, imax = count; i < imax; ++i)
                {
                    EquipSocket newSocket = new EquipSocket().UnPack();
                    _other_equipSocketList.Add(newSocket.equipID, newSocket);
                }
            }
        }

        return (int)result;
    }

    public RequestAsync RequestSocketUpdate(EquipSocket socketInfo)
    {
        int protocolID = 5898;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        // The whole socket, including its colors, marble IDs and reset count, is packed into the
        // update.
        socketInfo.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseSocketUpdate, false);
    }

    int ResponseSocketUpdate()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {

        }

        return (int)result;
    }

    public RequestAsync RequestSocketAdd(EquipSocket socketInfo)
    {
        int protocolID = 5900;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        socketInfo.Pack();
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseSocketAdd, false);
    }

    int ResponseSocketAdd()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {

        }

        return (int)result;
    }

    public RequestAsync RequestSocketRemove(long ID)
    {
        int protocolID = 5902;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        CMsg.Write(ID); //_ID
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseSocketRemove, false);
    }

    int ResponseSocketRemove()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {

        }

        return (int)result;
    }

    /// <summary>
    /// The request carries no payload; the server replies with the player's current count.
    /// </summary>
    public RequestAsync RequestExpMarbleCount()
    {
        int protocolID = 5904;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseExpMarbleCount, false);
    }

    int ResponseExpMarbleCount()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {
            // The server value replaces the local count outright.
            _expMarbleCount = CMsg.ReadInt();
        }

        return (int)result;
    }

    public RequestAsync RequestExpMarbleUpdate(int count)
    {
        int protocolID = 5906;
        int reqId = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqId);
        // The absolute remaining count is sent, not the amount spent.
        CMsg.Write(count);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqId, CMsg.GetMsg(), ResponseExpMarbleUpdate, false);
    }

    int ResponseExpMarbleUpdate()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == 1)
        {

        }

        return (int)result;
    }
}
