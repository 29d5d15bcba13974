/*
 * Owns the player's relic piece counts and relic item list, plus a separate list for another
 * user's items, and carries out enchant, reset and restat actions on them. Action methods look up
 * an item by id, derive costs from RelicItemInfo, start Player currency coroutines, deduct pieces
 * through RelicInfo and send spend logs. Request methods build a message between CMsg.PushStart
 * and PushStop and pass it with a response callback to RequestAsync.SendAsync; each callback reads
 * a result byte, where 1 means success, and unpacks any payload into the lists. Init must run
 * before piece counts are used or unpacked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SYSMgr_Relic : MonoBehaviour
{
/// <summary>
/// Upper bound to which RestatRelicItem clamps restatCount.
/// </summary>
private const int MAX_RESTATE_COUNT = 69;
private RelicInfo relic = new RelicInfo();
#region 궁극기
public RelicInfo Relic
{
    get
    {
        return relic;
    }
}
#endregion  // 궁극기

#region 와이비
private List<RelicItemInfo> relicItemList = new List<RelicItemInfo>();
public List<RelicItemInfo> RelicItemList
{
    get
    {
        return relicItemList;
    }
}
/// <summary>
/// Filled only by ResponseOtherUserRelicItemList and searched by FindRelicItemInfo when isOtherUser
/// is true.
/// </summary>
private List<RelicItemInfo> otherUserRelicItemList = new List<RelicItemInfo>();
#endregion  // 와이비

public void Init()
{
    relic.Init();
}
/// <summary>
/// Clears both item lists and zeroes the piece counts; Init is not repeated, so the six slots
/// remain.
/// </summary>
public void Reset()
{
    relic.Reset();
    relicItemList.Clear();
    otherUserRelicItemList.Clear();
}

#region 와이비
public RelicItemInfo GetRelicItem(int id)
{
    int getIndex = 0;
    {
        int length = relicItemList.Count;
        for (int i = 0; i < length; i++)
        {
            if (relicItemList[i].id == id)
            {
                getIndex = i;
                break;
            }
        }
    }
    return relicItemList[getIndex];
}
/// <summary>
/// Returns 0 when no item has the id.
/// </summary>
public int GetRelicItemCode(int id)
{
    int itemCode = 0;
    {
        int length = relicItemList.Count;
        for (int i = 0; i < length; i++)
        {
            if (relicItemList[i].id == id)
            {
                itemCode = relicItemList[i].itemCode;
                break;
            }
        }
    }
    return itemCode;
}
/// <summary>
/// Finds the smallest positive id not in use; after each clash the scan restarts from the beginning
/// by setting i to -1, so ids 1, 2 and 4 yield 3.
/// </summary>
int GetNewRelicItemId()
{
    int newId = 1;
    {
        int length = relicItemList.Count;
        for (int i = 0; i < length; i++)
        {
            if (relicItemList[i].id == newId)
            {
                ++newId;
                i = -1;
            }
        }
    }
    return newId;
}
/// <summary>
/// Init must come before Reset because Reset writes the stat slots by index, and Reset sets level 1
/// before SetRandomStat rolls stats for that level.
/// </summary>
void AddRelicItem(int code, Int64 itemID)
{
    RelicItemInfo info = new RelicItemInfo();
    info.Init();
    info.Reset();
    info.id = GetNewRelicItemId();
    info.itemID = itemID;
    info.itemCode = code;
    info.SetRandomStat();
    relicItemList.Add(info);
}


public bool IsEnchantEnoughGold(int relicItemId, int relicCount)
{
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);
    int needGold = relicItem.GetEnchantGold(relicItem.level, relicCount);

    // The cost is passed as a negative amount, asking whether the balance can take that change.
    if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, -needGold))
    {
        return false;
    }
    return true;
}

/// <summary>
/// Costs are taken at startLevel, both the gold per piece and the piece type from NeedRelicCode.
/// The gold charge then runs as a coroutine, while the pieces are deducted immediately and a spend
/// log is sent.
/// </summary>
public void UpgradeRelicItem(int startLevel, int relicItemId, int relicCount)
{
    int startItemCode = GameMgr.Instance.SysRelic.GetRelicItemCode(relicItemId);
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);

    RelicItemData itemData = GameMgr.Instance.Database.FindData<RelicItemData>(startItemCode);
    int maxLevel = itemData.GetAttribute(RelicItemData.eInt.MaxLevel);
    int needGold = relicItem.GetEnchantGold(startLevel, relicCount);


    StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.RELIC_LEVELUP, DefineEnum.eCashType.GOLD, (needGold * -1)));


    int needRelicCode = relic.NeedRelicCode(startLevel);
    relic.Use(needRelicCode, relicCount);
    NetworkManager.Request(PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.SPEND, PlayerMgrScript.ItemAction.RELIC_LEVELUP, needRelicCode, relicCount));
}

public bool IsInitEnoughCash(int relicItemId)
{
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);

    int needCash = relicItem.GetInitCash();
    if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.CASH, -needCash))
    {
        return false;
    }
    return true;
}
public bool IsRestateEnoughGold(int relicItemId)
{
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);

    int needGold = relicItem.GetRestatGold();
    if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, -needGold))
    {
        return false;
    }
    return true;
}
public bool IsRestateEnoughCleanPoint(int relicItemId)
{
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);

    int needCleanPoint = relicItem.GetRestatCleanPoint();
    if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.CLEANPOINT, -needCleanPoint))
    {
        return false;
    }
    return true;
}
public bool IsRestateEnoughRelic(int relicItemId)
{
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);

    // The piece type follows the item's level band and the count follows its restat count; see
    // GetRestatRelec.
    int needRelicCode = relic.NeedRelicCode(relicItem.level);
    int needRelicCount = relicItem.GetRestatRelec();

    if (!relic.isEnoughRelic(needRelicCode, needRelicCount))
    {
        return false;
    }
    return true;
}


/// <summary>
/// Charges the fixed cash price and zeroes restatCount, which returns restat gold to its first row
/// and the piece cost to its base count.
/// </summary>
public void InitRelicItem(int relicItemId)
{
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);

    int needCash = relicItem.GetInitCash();
    StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.RELIC_INIT, DefineEnum.eCashType.CASH, -needCash));


    relicItem.restatCount = 0;
}
public void RestatRelicItem(int relicItemId)
{
    RelicItemInfo relicItem = GameMgr.Instance.SysRelic.GetRelicItem(relicItemId);

    // All three costs are read before restatCount is raised, because the gold and piece costs
    // depend on the current count.
    int needGold = relicItem.GetRestatGold();
    int needCleanPoint = relicItem.GetRestatCleanPoint();
    int needRelicCount = relicItem.GetRestatRelec();

    StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.RELIC_RESTATE, DefineEnum.eCashType.GOLD, -needGold));
    StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.RELIC_RESTATE, DefineEnum.eCashType.CLEANPOINT, -needCleanPoint));

    int needRelicCode = relic.NeedRelicCode(relicItem.level);
    relic.Use(needRelicCode, needRelicCount);
    NetworkManager.Request(PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.SPEND, PlayerMgrScript.ItemAction.RELIC_RESTATE, needRelicCode, needRelicCount));

    relicItem.restatCount++;

    if (relicItem.restatCount > MAX_RESTATE_COUNT)
    {
        relicItem.restatCount = MAX_RESTATE_COUNT;
    }

    // A new roll replaces all six stats and the killer rate.
    relicItem.SetRandomStat();
}

/// <summary>
/// Records the last entry with the matching itemID, removes it from the local list, then sends a
/// delete request carrying its id and waits for the reply.
/// </summary>
public IEnumerator RemoveRelicItem(Int64 itemID)
{
    int index = 0;
    int id = 0;
    {
        int length = relicItemList.Count;
        for (int i = 0; i < length; i++)
        {
            if (relicItemList[i].itemID == itemID)
            {
                index = i;
                id = relicItemList[i].id;
            }
        }
    }
    relicItemList.RemoveAt(index);
    using (RequestAsync reqAsync = RequestRelicItemDel(id))
    {
        yield return NetworkManager.WaitRequest(reqAsync);
        int res = reqAsync.GetResult();
        if (res == 1)
        {
        }
    }
}

public IEnumerator aaa()
{
    yield return null;
}

/// <summary>
/// Linear search on itemID in either list; returns null when nothing matches.
/// </summary>
public RelicItemInfo FindRelicItemInfo(long itemID, bool isOtherUser = false)
{
    if (isOtherUser == true)
    {
        int length = otherUserRelicItemList.Count;
        for (int i = 0; i < length; i++)
        {
            var item = otherUserRelicItemList[i];
            if (item.itemID == itemID)
            {
                return item;
            }
        }
    }
    else
    {
        int length = RelicItemList.Count;
        for (int i = 0; i < length; i++)
        {
            var item = RelicItemList[i];
            if (item.itemID == itemID)
            {
                return item;
            }
        }
    }
    return null;
}
#endregion  // 와이비

#region 네트워크
/// <summary>
/// The request has no body; ResponseRelicItemList fills relicItemList from the reply.
/// </summary>
public RequestAsync RequestRelicItemList()
{
    int Cmd = 6144;
    int reqId = RequestAsync.GetREQID();

    // 보낸 패킷을 담당하는 부분
    CMsg.PushStart(Cmd, reqId);
    CMsg.PushStop();
    return RequestAsync.SendAsync(SeverType.GAME, Cmd, reqId, CMsg.GetMsg(), ResponseRelicItemList);
}
/// <summary>
/// On success, reads a short count followed by that many packed items and replaces the whole list;
/// each item gets Init before UnPack so its stat slots exist.
/// </summary>
int ResponseRelicItemList()
{
    CMsg.PopStart();

    // 받은 패킷을 담당하는 부분
    byte res = CMsg.ReadByte();
    if (res == 1)
    {
        Int16 length = CMsg.ReadShort();
        relicItemList.Clear();
        for (int i = 0; i < length; i++)
        {
            RelicItemInfo info = new RelicItemInfo();
            info.Init();
            relicItemList.Add(info.UnPack());
        }
    }
    else
    {
    }
    return res;
}

/// <summary>
/// Sends the item's full packed state as the message body.
/// </summary>
public RequestAsync RequestRelicItemListUpdate(RelicItemInfo relicItem)
{
    int Cmd = 6146;
    int reqId = RequestAsync.GetREQID();

    // 보낸 패킷을 담당하는 부분
    CMsg.PushStart(Cmd, reqId);
    relicItem.Pack();
    CMsg.PushStop();
    return RequestAsync.SendAsync(SeverType.GAME, Cmd, reqId, CMsg.GetMsg(), ResponseRelicItemListUpdate);
}
int ResponseRelicItemListUpdate()
{
    CMsg.PopStart();

    // 받은 패킷을 담당하는 부분
    byte res = CMsg.ReadByte();
    if (res == 1)
    {
    }
    else
    {
    }
    return res;
}
/// <summary>
/// Creates the item locally with fresh random stats between PushStart and PushStop, so packing the
/// new last entry makes it the message body.
/// </summary>
public RequestAsync RequestRelicItemAdd(int itemCode, Int64 itemID)
{
    int Cmd = 6156;
    int reqId = RequestAsync.GetREQID();

    // 보낸 패킷을 담당하는 부분
    CMsg.PushStart(Cmd, reqId);
    AddRelicItem(itemCode, itemID);
    relicItemList[relicItemList.Count - 1].Pack();
    CMsg.PushStop();
    return RequestAsync.SendAsync(SeverType.GAME, Cmd, reqId, CMsg.GetMsg(), ResponseRelicItemAdd);
}
int ResponseRelicItemAdd()
{
    CMsg.PopStart();

    // 받은 패킷을 담당하는 부분
    byte res = CMsg.ReadByte();
    if (res == 1)
    {
    }
    else
    {
    }
    return res;
}
public RequestAsync RequestRelicItemDel(int id)
{
    int Cmd = 6158;
    int reqId = RequestAsync.GetREQID();

    // 보낸 패킷을 담당하는 부분
    CMsg.PushStart(Cmd, reqId);
    CMsg.Write(id);
    CMsg.PushStop();
    return RequestAsync.SendAsync(SeverType.GAME, Cmd, reqId, CMsg.GetMsg(), ResponseRelicItemDel);
}
int ResponseRelicItemDel()
{
    CMsg.PopStart();

    // 받은 패킷을 담당하는 부분
    byte res = CMsg.ReadByte();
    if (res == 1)
    {
    }
    else
    {
    }
    return res;
}

public RequestAsync RequestRelicList()
{
    int Cmd = 6148;
    int reqId = RequestAsync.GetREQID();

    // 보낸 패킷을 담당하는 부분
    CMsg.PushStart(Cmd, reqId);
    CMsg.PushStop();
    return RequestAsync.SendAsync(SeverType.GAME, Cmd, reqId, CMsg.GetMsg(), ResponseRelicList);
}
int ResponseRelicList()
{
    CMsg.PopStart();

    // 받은 패킷을 담당하는 부분
    byte res = CMsg.ReadByte();
    if (res == 1)
    {
        // Overwrites the six piece counts in slot order.
        relic.UnPack();
    }
    else
    {
    }
    return res;
}

/// <summary>
/// Writes the six counts in the same order as RelicInfo.Pack.
/// </summary>
public RequestAsync RequestRelicListUpdate()
{
    int Cmd = 6150;
    int reqId = RequestAsync.GetREQID();

    // 보낸 패킷을 담당하는 부분
    CMsg.PushStart(Cmd, reqId);
    for (int i = 0; i < RelicInfo.MAX_TYPE_COUNT; i++)
    {
        CMsg.Write(relic.countList[i]);
    }
    CMsg.PushStop();
    return RequestAsync.SendAsync(SeverType.GAME, Cmd, reqId, CMsg.GetMsg(), ResponseRelicListUpdate);
}
int ResponseRelicListUpdate()
{
    CMsg.PopStart();

    // 받은 패킷을 담당하는 부분
    byte res = CMsg.ReadByte();
    if (res == 1)
    {
    }
    else
    {
    }
    return res;
}
public RequestAsync RequestOtherUserRelicItemList(int accID)
{
    int Cmd = 6160;
    int reqId = RequestAsync.GetREQID();

    // 보낸 패킷을 담당하는 부분
    CMsg.PushStart(Cmd, reqId);
    CMsg.Write(accID);
    CMsg.PushStop();
    return RequestAsync.SendAsync(SeverType.GAME, Cmd, reqId, CMsg.GetMsg(), ResponseOtherUserRelicItemList);
}
int ResponseOtherUserRelicItemList()
{
    CMsg.PopStart();

    // 받은 패킷을 담당하는 부분
    byte res = CMsg.ReadByte();
    if (res == 1)
    {
        // An account id comes before the count and is read so the following reads line up; the
        // list that follows replaces otherUserRelicItemList.
        int accId = CMsg.ReadInt();
        Int16 length = CMsg.ReadShort();
        otherUserRelicItemList.Clear();
        for (int i = 0; i < length; i++)
        {
            RelicItemInfo info = new RelicItemInfo();
            info.Init();
            otherUserRelicItemList.Add(info.UnPack());
        }
    }
    else
    {
    }
    return res;
}
#endregion  // 네트워크
}
