/*
 * Keeps the client-side ranking state for stage, yacht, VS-mode and world-raid rankings, and
 * exchanges it with the game server. Each Request method builds a message in the shared CMsg
 * buffer and sends it with a response callback. That callback reads the reply from CMsg in the
 * server's field order and fills one of the manager's lists or dictionaries. UI code then reads
 * that state through the Get/Find methods, which return index arrays into the lists. Init must run
 * before any other member, since every collection is null until then. Several responses overwrite
 * the same list, so whichever reply arrived last is what the getters show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Value type holding the player's own rank and score for one ranking, keyed by stage code in
/// SYSMgr_Rank. Because it is a struct, an entry read from the dictionary is a copy and has to be
/// stored back after any change.
/// </summary>
public struct RankData
{
    public int m_rank;
    public long m_score;
    public int m_lastWeekRank;
    public long m_lastWeekScore;
    public bool m_rankUp;
    public bool m_update;
    public int m_rankChangeValu;
    public int m_scoreChangeValue;

    /// <summary>
    /// Reads four fields from CMsg in wire order (int, long, int, long) and returns a copy of the
    /// filled struct. Callers use new RankData().UnPack() to get the value. The change and flag
    /// fields are not on the wire and stay at their defaults.
    /// </summary>
    public RankData UnPack()
    {
        m_rank = CMsg.ReadInt();
        m_score = CMsg.ReadLong();
        m_lastWeekRank = CMsg.ReadInt();
        m_lastWeekScore = CMsg.ReadLong();

        return this;
    }
    /// <summary>
    /// Zeroes only the four fields that UnPack reads; m_rankUp, m_update and both change values
    /// keep their current values.
    /// </summary>
    public void Clear()
    {
        m_rank = 0;
        m_score = 0;
        m_lastWeekRank = 0;
        m_lastWeekScore = 0;
    }
}
/// <summary>
/// One row of a score-based leaderboard (stage, yacht or raid list) as sent by the server.
/// </summary>
public class RankListData
{
    public int m_accID;
    public int m_rank;
    public long m_score;
    public string m_nickname;
    public int m_level;
    public RankListData()
    {

    }
    /// <summary>
    /// Field order must match the server row layout exactly: account id, rank, score (long),
    /// nickname, level. Returns this so a new instance can be built and filled in one expression.
    /// </summary>
    public RankListData UnPack()
    {
        m_accID = CMsg.ReadInt();
        m_rank = CMsg.ReadInt();
        m_score = CMsg.ReadLong();
        m_nickname = CMsg.ReadString();
        m_level = CMsg.ReadInt();
        return this;
    }
}

/// <summary>
/// One row of the VS-mode leaderboard. Rank and win point are read-only from outside, while
/// Nickname and Level also have setters so the friend-list coroutine can fill them after a
/// per-account rank reply.
/// </summary>
public class VSModeRankListData
{
    protected int m_accID;
    protected int m_rank;
    protected int m_winPoint;
    protected string m_nickname;
    int m_level;

    public VSModeRankListData()
    {

    }

    public int AccID
    {
        get { return m_accID; }
    }
    public int Rank
    {
        get { return m_rank; }
    }
    public int WinPoint
    {
        get { return m_winPoint; }
    }
    public string Nickname
    {
        get { return m_nickname; }
        set { m_nickname = value; }
    }

    public int Level
    {
        get { return m_level; }
        set { m_level = value; }
    }

    /// <summary>
    /// Reads the five-field list-row layout. VSModeRankData declares its own non-virtual UnPack
    /// with a different layout, so the method that runs depends on the declared type of the
    /// reference.
    /// </summary>
    public virtual VSModeRankListData UnPack()
    {
        m_accID = CMsg.ReadInt();
        m_rank = CMsg.ReadInt();
        m_winPoint = CMsg.ReadInt();
        m_nickname = CMsg.ReadString();
        m_level = CMsg.ReadInt();
        return this;
    }
}

/// <summary>
/// A single account's VS-mode rank for this week and last week, plus the dense friend-relative
/// positions fr_Rank and fr_lastRank computed by SYSMgr_Rank.
/// </summary>
public class VSModeRankData : VSModeRankListData
{
    protected int m_lastWeekRank;
    protected int m_lastWeekWinPoint;
    /// <summary>
    /// Dense 1-based position among friends, filled by SetThisFriendRank and SetLastFriendRank.
    /// Entries whose server rank is 0 are skipped there and keep their previous value.
    /// </summary>
    public int fr_Rank;
    public int fr_lastRank;
    public VSModeRankData()
    {
    }


    public int LastWeekRank
    {
        get { return m_lastWeekRank; }
    }

    public int LastWeekWinPoint
    {
        get { return m_lastWeekWinPoint; }
    }

    /// <summary>
    /// Reads the single-account rank layout: account id, rank, win point, last-week rank, last-week
    /// win point. Nickname and level are not part of this reply, which is why
    /// NetRequestMyFriendVSRankList sets them separately.
    /// </summary>
    public VSModeRankData UnPack()
    {
        m_accID = CMsg.ReadInt();
        m_rank = CMsg.ReadInt();
        m_winPoint = CMsg.ReadInt();
        m_lastWeekRank = CMsg.ReadInt();
        m_lastWeekWinPoint = CMsg.ReadInt();
        return this;
    }
    public void Clear()
    {
        m_accID = 0;
        m_rank = 0;
        m_winPoint = 0;
        m_lastWeekRank = 0;
        m_lastWeekWinPoint = 0;
    }

    /// <summary>
    /// MemberwiseClone copies every field, including fr_Rank and fr_lastRank. The nickname is
    /// copied as its own string, so later changes to the shared m_vsRankData do not reach a
    /// snapshot already stored in the friend list.
    /// </summary>
    public VSModeRankData DeepCopy()
    {
        VSModeRankData v = (VSModeRankData)MemberwiseClone();
        v.Nickname = string.Copy(Nickname);

        return v;
    }
}


public class SYSMgr_Rank : MonoBehaviour
{
    public enum RANKTYPE : byte
    {
        THISWEEK = 0,
        LASTWEEK
    }

    public const int MAXREWARD = 6;
    /// <summary>
    /// Dictionary key under which the world-raid entry of m_myAllRankData is stored. It is built
    /// with the same helper that builds the stage and yacht keys.
    /// </summary>
    public static readonly int RAIDSTAGECODE = Myutility.ConvertCodeToInt(48, 9999);


    /// <summary>
    /// The player's own rank per ranking, keyed by a code from Myutility.ConvertCodeToInt. Stage
    /// keys use 48 as the first argument and yacht keys use 54, so update responses must build the
    /// key the same way as the rank responses that created the entry.
    /// </summary>
    Dictionary<int, RankData> m_myAllRankData;
    /// <summary>
    /// Scratch target for each single-account VS rank reply. It is overwritten by every
    /// ResponseVSModeRank, so anything that must persist is stored as a DeepCopy.
    /// </summary>
    VSModeRankData m_vsRankData;

    /// <summary>
    /// Shared by the stage, yacht and world-raid list responses; each success clears it and refills
    /// it, so it holds whichever list arrived last.
    /// </summary>
    List<RankListData> m_rankList;
    List<VSModeRankListData> m_vsRankList;
    List<VSModeRankData> m_VsFreindRankList;
    List<RewardDataClass> m_thisWeekRewardList;
    List<RewardDataClass> m_lastWeekRewardList;

    /// <summary>
    /// Reused buffer for the index arrays returned to callers. ToArray hands out a separate array,
    /// so callers may keep the result after the next query clears this list.
    /// </summary>
    List<int> m_result;

    int m_stageIndex;

    public VSModeRankData VsRankData { get { return m_vsRankData; } }

    /// <summary>
    /// Creates every collection. The two reward lists get a capacity of MAXREWARD because each
    /// reward response adds exactly that many entries.
    /// </summary>
    public void Init()
    {
        m_result = new List<int>();
        m_rankList = new List<RankListData>();
        m_vsRankData = new VSModeRankData();
        m_vsRankList = new List<VSModeRankListData>();
        m_VsFreindRankList = new List<VSModeRankData>();
        m_thisWeekRewardList = new List<RewardDataClass>(MAXREWARD);
        m_lastWeekRewardList = new List<RewardDataClass>(MAXREWARD);
        m_myAllRankData = new Dictionary<int, RankData>();
    }

    /// <summary>
    /// Empties the lists and the VS scratch data but leaves m_myAllRankData as it is, so per-stage
    /// entries remain available after a Reset.
    /// </summary>
    public void Reset()
    {
        m_lastWeekRewardList.Clear();
        m_rankList.Clear();
        m_result.Clear();
        m_stageIndex = 0;
        m_thisWeekRewardList.Clear();
        m_VsFreindRankList.Clear();
        m_vsRankData.Clear();
        m_vsRankList.Clear();
    }

    /// <summary>
    /// Returns a copy of the reward list. Any value other than THISWEEK selects last week's list.
    /// </summary>
    public RewardDataClass[] GetListReward(RANKTYPE type)
    {
        return type == RANKTYPE.THISWEEK ? m_thisWeekRewardList.ToArray() : m_lastWeekRewardList.ToArray();
    }

    /// <summary>
    /// Returns 0..Count-1 for m_rankList, so the caller can fetch each row with GetRank; an empty
    /// list gives an empty array.
    /// </summary>
    public int[] GetListRank()
    {
        m_result.Clear();
        for (int i = 0, imax = m_rankList.Count; i < imax; i++)
        {
            m_result.Add(i);
        }

        return m_result.ToArray();
    }

    /// <summary>
    /// Throws KeyNotFoundException if no rank response has stored this code yet.
    /// </summary>
    public RankData GetMyRankDataWithStageCode(int stageCode)
    {
        return m_myAllRankData[stageCode];
    }

    /// <summary>
    /// Sorts the shared friend list by the chosen week's rank, then returns the indices of entries
    /// with a non-zero rank. A zero rank sorts first in ascending order and is filtered out. The
    /// indices are valid only until the next call sorts the list by the other week.
    /// </summary>
    public int[] GetListVsModeFreindRank(RANKTYPE type)
    {
        m_result.Clear();
        m_VsFreindRankList.Sort((x, y) => 
        {
            if (type == RANKTYPE.LASTWEEK)
            {
                return x.LastWeekRank.CompareTo(y.LastWeekRank);
            }
            else
            {
                return x.Rank.CompareTo(y.Rank);
            }
        });

        for (int i = 0, imax = m_VsFreindRankList.Count; i < imax; i++ )
        {
            int rankCheck = type == RANKTYPE.THISWEEK ? m_VsFreindRankList[i].Rank : m_VsFreindRankList[i].LastWeekRank;
            if (rankCheck == 0)
                continue;

            m_result.Add(i);
        }

        return m_result.ToArray();
    }

    /// <summary>
    /// Returns the player's 1-based position among friends that have a non-zero rank for the chosen
    /// week, or -1 if the player has rank 0 or is not in the list. For example, with sorted ranks
    /// 0, 4, 9 (player), 12, the zero is skipped and 4 bumps the counter, giving 2.
    /// </summary>
    public int GetMyVSFriendRankOffset(RANKTYPE type)
    {
        m_VsFreindRankList.Sort((x, y) =>
        {
            if (type == RANKTYPE.LASTWEEK)
            {
                return x.LastWeekRank.CompareTo(y.LastWeekRank);
            }
            else
            {
                return x.Rank.CompareTo(y.Rank);
            }
        });

        // Starts at 1 so the first ranked entry counts as position 1; each ranked entry before the
        // player adds one.
        int idx = 1;

        for (int i = 0, imax = m_VsFreindRankList.Count; i < imax; i++)
        {
            int rankCheck = type == RANKTYPE.THISWEEK ? m_VsFreindRankList[i].Rank : m_VsFreindRankList[i].LastWeekRank;

            // Entries other than the player only advance the counter when they are ranked; the
            // player's own entry ends the loop either way.
            if(m_VsFreindRankList[i].AccID != GameMgr.Instance.Player.AccID)
            {
                if (rankCheck == 0)
                    continue;
                else
                    ++idx;
                continue;
            }

            if (rankCheck == 0)
                return -1;

            return idx;
        }
        return -1;
    }

    /// <summary>
    /// Pages through the friend list. Only ranked entries get a 1-based position, and entries whose
    /// position is in [offset, offset+count) are returned by list index. For example, offset 2 and
    /// count 3 return the 2nd, 3rd and 4th ranked friends. The list is re-sorted first, so the
    /// indices match FindFriendRank only until the next sort.
    /// </summary>
    public int[] GetListVsModeFreindRank(RANKTYPE type, int offset, int count)
    {
        m_result.Clear();
        m_VsFreindRankList.Sort((x, y) =>
        {
            if (type == RANKTYPE.LASTWEEK)
            {
                return x.LastWeekRank.CompareTo(y.LastWeekRank);
            }
            else
            {
                return x.Rank.CompareTo(y.Rank);
            }
        });
        int idx = 1;
        for (int i = 0, imax = m_VsFreindRankList.Count; i < imax; i++)
        {
            int rankCheck = type == RANKTYPE.THISWEEK ? m_VsFreindRankList[i].Rank : m_VsFreindRankList[i].LastWeekRank;
            if (rankCheck == 0)
                continue;

            if (offset <= idx && offset + count > idx)
            {
                m_result.Add(i);
            }
            ++idx;
        }

        return m_result.ToArray();
    }

    /// <summary>
    /// The index must come from the latest GetListVsModeFreindRank or offset call, because each of
    /// them re-sorts the list.
    /// </summary>
    public VSModeRankData FindFriendRank(int index)
    {
        return m_VsFreindRankList[index];
    }

    public int[] GetListVsModeRank()
    {
        m_result.Clear();
        for (int i = 0, imax = m_vsRankList.Count; i < imax; i++)
        {
            m_result.Add(i);
        }

        return m_result.ToArray();
    }

    public VSModeRankListData FindVSmodeRank(int index)
    {
        return m_vsRankList[index];
    }

    public void SetStageIndex(int stageIndex)
    {
        m_stageIndex = stageIndex;
    }

    public RankListData GetRank(int index)
    {
        return m_rankList[index];
    }

    /// <summary>
    /// Returns a new, unfilled row when the list is empty (zero values and a null nickname) instead
    /// of null.
    /// </summary>
    public RankListData GetBestRank()
    {
        if (m_rankList.Count > 0)
            return m_rankList[0];

        return new RankListData();
    }

    /// <summary>
    /// Coroutine that rebuilds the friend VS ranking. It refreshes the friend list, asks for each
    /// friend's VS rank one at a time, asks for the player's own rank, then computes the
    /// friend-relative positions. Requests run one after another because every reply overwrites the
    /// single m_vsRankData.
    /// </summary>
    public IEnumerator NetRequestMyFriendVSRankList()
    {
        // Cleared at the start, so the list stays partly filled while the coroutine is still
        // waiting on replies.
        m_VsFreindRankList.Clear();

        using (RequestAsync reqAsync = GameMgr.Instance.Friend.RequestFriendList())
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int result = reqAsync.GetResult();
            if (result != (int)ONE_NET_STS.SUCCESS)
            {
            }
        }

        int[] idxs = GameMgr.Instance.Friend.GetListMyFriendList();

        if (idxs != null)
        {
            for (int i = 0, imax = idxs.Length; i < imax; i++)
            {
                UserSimpleData fd = GameMgr.Instance.Friend.FindMyFriendSimpleData(idxs[i]);
                // A failed reply still leaves m_vsRankData cleared by ResponseVSModeRank, so that
                // friend is stored with rank 0 and is left out of the ranked views.
                using (RequestAsync reqAsync = RequestVsModeRank(fd.AccID))
                {
                    yield return NetworkManager.WaitRequest(reqAsync);
                    int result = reqAsync.GetResult();
                    if (result != (int)ONE_NET_STS.SUCCESS)
                    {
                    }
                }

                // The per-account reply carries no nickname or level, so these come from the
                // friend record before the snapshot is taken.
                m_vsRankData.Nickname = string.Copy(fd.NickName);
                m_vsRankData.Level = fd.Level;
                // A copy is added because m_vsRankData is reused for the next request; adding the
                // object itself would make every entry the same instance.
                m_VsFreindRankList.Add(m_vsRankData.DeepCopy());
            }
        }

        // The player is added after all friends, so the player appears in the ranking next to
        // them.
        using (RequestAsync reqAsync = RequestVsModeRank(GameMgr.Instance.Player.AccID))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int result = reqAsync.GetResult();
            if (result != (int)ONE_NET_STS.SUCCESS)
            {
            }
        }

        m_vsRankData.Nickname = string.Copy(GameMgr.Instance.Player.GetNickName());
        m_vsRankData.Level = GameMgr.Instance.Player.Level;
        m_VsFreindRankList.Add(m_vsRankData.DeepCopy());

        // Runs only after every reply has been stored, because it sorts and numbers the complete
        // list.
        SetFriendRank();

    }

    /// <summary>
    /// The this-week pass runs second, so the list is left sorted by this week's rank.
    /// </summary>
    private void SetFriendRank()
    {
        SetLastFriendRank();
        SetThisFriendRank();
    }
    /// <summary>
    /// Dense ranking over last-week ranks. After an ascending sort, the position goes up only when
    /// the server rank increases. For example, ranks 0, 5, 5, 9 get positions –, 1, 1, 2, and the
    /// zero entry is skipped.
    /// </summary>
    private void SetLastFriendRank()
    {
        m_VsFreindRankList.Sort((x, y) => { return x.LastWeekRank.CompareTo(y.LastWeekRank); });
        int cachedRank = 0;
        int cachedTrank = 0;
        for (int i = 0, imax = m_VsFreindRankList.Count; i < imax; i++)
        {
            int lastRank = m_VsFreindRankList[i].LastWeekRank;
            if (lastRank == 0)
                continue;

            if (cachedRank < lastRank)
            {
                cachedTrank++;
                cachedRank = lastRank;
            }
            m_VsFreindRankList[i].fr_lastRank = cachedTrank;

        }
    }
    /// <summary>
    /// Same dense ranking as SetLastFriendRank but on this week's rank, writing fr_Rank.
    /// </summary>
    private void SetThisFriendRank()
    {
        m_VsFreindRankList.Sort((x, y) => { return x.Rank.CompareTo(y.Rank); });
        int cachedRank = 0;
        int cachedTrank = 0;
        for (int i = 0, imax = m_VsFreindRankList.Count; i < imax; i++)
        {
            int thisRank = m_VsFreindRankList[i].Rank;
            if (thisRank == 0)
                continue;

            if (cachedRank < thisRank)
            {
                cachedTrank++;
                cachedRank = thisRank;
            }

            m_VsFreindRankList[i].fr_Rank = cachedTrank;
        }
    }

    /// <summary>
    /// Sends the player's new stage score. On success the reply updates the stage entry in
    /// m_myAllRankData.
    /// </summary>
    public RequestAsync RequestStageUpdateScore(int stageIndex, long score)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_STAGE_UPDATE_SCORE_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(stageIndex);
        CMsg.Write(score);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseStageUpdateScore);
    }
    /// <summary>
    /// The entry for this stage must already exist, created by ResponseStageRank; otherwise the
    /// dictionary indexer throws KeyNotFoundException.
    /// </summary>
    private int ResponseStageUpdateScore()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            int stageIndex = CMsg.ReadInt();
            int rank = CMsg.ReadInt();
            int score = CMsg.ReadInt();

            int code = Myutility.ConvertCodeToInt(48, stageIndex);
            RankData prv = m_myAllRankData[code];
            // Old rank minus new rank: moving from 10 to 7 stores 3, so a positive value means the
            // rank number went down.
            prv.m_rankChangeValu = prv.m_rank - rank;
            prv.m_rank = rank;
            prv.m_score = score;
            // Writes the modified struct copy back; without this the changes would be lost.
            m_myAllRankData[code] = prv;
            // Adds one RANKUP alert on every successful update, whatever the rank change.
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.RANKUP, 1);
        }
        else
        {
        }

        return result;
    }

    /// <summary>
    /// Requests one page of a stage leaderboard. The reply replaces m_rankList.
    /// </summary>
    public RequestAsync RequestStageListScore(byte type, int stageIndex, int offset, int count)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_STAGE_LIST_SCORE_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(type);
        CMsg.Write(stageIndex);
        CMsg.Write(offset);
        CMsg.Write(count);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseStageListScore);
    }
    private int ResponseStageListScore()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            m_rankList.Clear();
            // Type and stage are read only to move past them to the row count, which sets how many
            // rows follow.
            byte type = CMsg.ReadByte();
            int stage = CMsg.ReadInt();
            short size = CMsg.ReadShort();
            for (short i = 0; i < size; ++i)
            {
                m_rankList.Add(new RankListData().UnPack());
            }
        }
        else
        {
        }

        return result;
    }

    /// <summary>
    /// Sends a yacht race record. The reply updates the yacht entry keyed with 54 as the first code
    /// argument.
    /// </summary>
    public RequestAsync RequestYachtUpdateRecord(int stageIndex, long recordSec)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_YACHT_RANK_UPDATE_RECORD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(stageIndex);
        CMsg.Write(recordSec);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseYachtUpdateRecord);
    }
    private int ResponseYachtUpdateRecord()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {

            int stageIndex = CMsg.ReadInt();
            int rank = CMsg.ReadInt();
            long record = CMsg.ReadLong();
            // Must use the same key as ResponseYachtRank, which creates this entry; a missing key
            // throws here.
            int code = Myutility.ConvertCodeToInt(54, stageIndex);
            RankData prv = m_myAllRankData[code];
            prv.m_rankChangeValu = prv.m_rank - rank;
            prv.m_rank = rank;
            prv.m_score = record;
            m_myAllRankData[code] = prv;
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.RANKUP, 1);
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestYachtListRecord(byte type, int stageIndex, int offset, int count)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_YACHT_RANK_LIST_UPDATE_RECORD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(type);
        CMsg.Write(stageIndex);
        CMsg.Write(offset);
        CMsg.Write(count);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseYachtListRecord);
    }
    private int ResponseYachtListRecord()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            m_rankList.Clear();
            byte type = CMsg.ReadByte();
            int stage = CMsg.ReadInt();
            short size = CMsg.ReadShort();
            for (short i = 0; i < size; ++i)
            {
                m_rankList.Add(new RankListData().UnPack());
            }
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestStageRank(int stageIndex)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_STAGE_RANK_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(stageIndex);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseStageRank);
    }
    /// <summary>
    /// Stores the player's own stage rank, adding the key on first reply and replacing it
    /// afterwards. This is what later score updates rely on.
    /// </summary>
    private int ResponseStageRank()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            int StageIndex = CMsg.ReadInt();
            RankData rankData = new RankData().UnPack();
            int code = Myutility.ConvertCodeToInt(48, StageIndex);
            if (m_myAllRankData.ContainsKey(code) == false)
            {
                m_myAllRankData.Add(code, rankData);
            }
            else
            {
                m_myAllRankData[code] = rankData;
            }
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestYachtRank(int stageIndex)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_YACHT_RANK_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(stageIndex);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseYachtRank);
    }
    /// <summary>
    /// Yacht counterpart of ResponseStageRank, keyed with 54 as the first code argument.
    /// </summary>
    private int ResponseYachtRank()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            int racingIndex = CMsg.ReadInt();
            RankData rankData = new RankData().UnPack();
            int code = Myutility.ConvertCodeToInt(54, racingIndex);
            if (m_myAllRankData.ContainsKey(code) == false)
            {
                m_myAllRankData.Add(code, rankData);
            }
            else
            {
                m_myAllRankData[code] = rankData;
            }
        }
        else
        {
        }

        return result;
    }

    /// <summary>
    /// Asks for one account's VS-mode rank; the reply lands in the shared m_vsRankData.
    /// </summary>
    public RequestAsync RequestVsModeRank(int accID)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_VSMODE_RANK_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(accID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseVSModeRank);
    }
    private int ResponseVSModeRank()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();
        // Clears before checking the result, so a failed reply leaves all-zero data instead of the
        // previous account's values.
        m_vsRankData.Clear();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            m_vsRankData.UnPack();
        }
        else
        {
        }
        return result;
    }

    /// <summary>
    /// The type is narrowed to a byte on the wire; the reply replaces m_vsRankList.
    /// </summary>
    public RequestAsync RequestVsModeRankList(int type, int Offset, int count)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_VSMODE_RANK_LIST_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write((byte)type);
        CMsg.Write(Offset);
        CMsg.Write(count);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseVSModeRankList);
    }
    /// <summary>
    /// Clears only on success, so a failed reply keeps the previous list. A non-positive size adds
    /// no rows.
    /// </summary>
    private int ResponseVSModeRankList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            m_vsRankList.Clear();
            byte type = CMsg.ReadByte();
            short size = CMsg.ReadShort();
            for (int i = 0, imax = size; i < imax; i++)
            {
                m_vsRankList.Add(new VSModeRankListData().UnPack());
            }
        }
        else
        {
        }

        return result;
    }

    /// <summary>
    /// Asks the server to grant the VS-mode rank reward. Only failure has a visible effect here: a
    /// localized error popup.
    /// </summary>
    public RequestAsync RequestVsModeRankReward()
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_VSMODE_RANK_REWARD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseVsModeRankReward);
    }
    private int ResponseVsModeRankReward()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
        }
        else
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
                                    SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC));
        }

        return result;
    }

    public RequestAsync RequestStageRankReward()
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_STAGE_REWARD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseStageRankReward);
    }
    private int ResponseStageRankReward()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
        }
        else
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
                                        SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC));
        }

        return result;
    }

    public RequestAsync RequestRacingRankReward()
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_YACHT_RANK_REWARD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseRacingRankReward);
    }
    private int ResponseRacingRankReward()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
        }
        else
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
                                        SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC));
        }

        return result;
    }

    public RequestAsync RequestVSModeRankRewardList()
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_VS_REWARD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseVSModeRankRewardList);
    }
    /// <summary>
    /// Reads exactly MAXREWARD reward entries for this week, then MAXREWARD for last week, in that
    /// order. Each entry gets a starting rank one past the previous entry's MaxRank: if the first
    /// entry has MaxRank 3, the second gets 4.
    /// </summary>
    private int ResponseVSModeRankRewardList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            if (m_thisWeekRewardList.Count != 0)
            {
                m_thisWeekRewardList.Clear();
            }

            // The first reward bracket always starts at rank 1; this is reset before the last-week
            // loop.
            int preMaxRank = 1;

            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_thisWeekRewardList.Add(new RewardDataClass().UnPack());
                m_thisWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_thisWeekRewardList[i].MaxRank + 1;
            }

            if (m_lastWeekRewardList.Count != 0)
            {
                m_lastWeekRewardList.Clear();
            }

            preMaxRank = 1;

            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_lastWeekRewardList.Add(new RewardDataClass().UnPack());
                m_lastWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_lastWeekRewardList[i].MaxRank + 1;
            }
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestStageRankRewardList(int stageIndex)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_STAGE_REWARD_LIST_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(stageIndex);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseStageRankRewardList);
    }
    /// <summary>
    /// Same reward layout as the VS reward list, preceded by a stage index that is read only to
    /// advance the buffer.
    /// </summary>
    private int ResponseStageRankRewardList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            int stageIdx = CMsg.ReadInt();

            if (m_thisWeekRewardList.Count != 0)
            {
                m_thisWeekRewardList.Clear();
            }
            int preMaxRank = 1;
            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_thisWeekRewardList.Add(new RewardDataClass().UnPack());
                m_thisWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_thisWeekRewardList[i].MaxRank + 1;
            }

            if (m_lastWeekRewardList.Count != 0)
            {
                m_lastWeekRewardList.Clear();
            }

            preMaxRank = 1;

            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_lastWeekRewardList.Add(new RewardDataClass().UnPack());
                m_lastWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_lastWeekRewardList[i].MaxRank + 1;
            }
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestRacingRankRewardList(int stageIndex)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_YACHT_RANK_REWARD_LIST_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(stageIndex);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseRacingRankRewardList);
    }
    /// <summary>
    /// Racing reward list; it fills the same two reward lists as the stage and VS versions, so
    /// whichever reply came last is what GetListReward returns.
    /// </summary>
    private int ResponseRacingRankRewardList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            int stageIndex = CMsg.ReadInt();

            if (m_thisWeekRewardList.Count != 0)
            {
                m_thisWeekRewardList.Clear();
            }
            int preMaxRank = 1;
            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_thisWeekRewardList.Add(new RewardDataClass().UnPack());
                m_thisWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_thisWeekRewardList[i].MaxRank + 1;
            }

            if (m_lastWeekRewardList.Count != 0)
            {
                m_lastWeekRewardList.Clear();
            }

            preMaxRank = 1;
            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_lastWeekRewardList.Add(new RewardDataClass().UnPack());
                m_lastWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_lastWeekRewardList[i].MaxRank + 1;
            }
        }
        else
        {
        }

        return result;
    }

    /// <summary>
    /// Requests one page of the world-raid leaderboard. The reply replaces the shared m_rankList.
    /// </summary>
    public RequestAsync RequestWorldRaidRankList(byte type, int offset, int count)
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_RAID_SCORE_LIST_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.Write(type);
        CMsg.Write(offset);
        CMsg.Write(count);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseWorldRaidRankList);
    }
    private int ResponseWorldRaidRankList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            m_rankList.Clear();
            byte type = CMsg.ReadByte();
            short size = CMsg.ReadShort();
            for (short i = 0; i < size; ++i)
            {
                m_rankList.Add(new RankListData().UnPack());
            }
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestWorldRaidMyRank()
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_RAID_SCORE_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseWorldRaidMyRank);
    }
    /// <summary>
    /// The raid rank has no stage index in the reply, so it is stored under the fixed RAIDSTAGECODE
    /// key.
    /// </summary>
    private int ResponseWorldRaidMyRank()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            RankData rankData = new RankData().UnPack();
            int code = RAIDSTAGECODE;
            if (m_myAllRankData.ContainsKey(code) == false)
            {
                m_myAllRankData.Add(code, rankData);
            }
            else
            {
                m_myAllRankData[code] = rankData;
            }
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestWorldRaidRankRewardList()
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_RAID_REWARD_LIST_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseWorldRaidRankRewardList);
    }
    /// <summary>
    /// Raid reward list with the same six-plus-six layout and chained starting ranks as the other
    /// reward-list responses.
    /// </summary>
    private int ResponseWorldRaidRankRewardList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
            if (m_thisWeekRewardList.Count != 0)
            {
                m_thisWeekRewardList.Clear();
            }

            int preMaxRank = 1;

            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_thisWeekRewardList.Add(new RewardDataClass().UnPack());
                m_thisWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_thisWeekRewardList[i].MaxRank + 1;
            }

            if (m_lastWeekRewardList.Count != 0)
            {
                m_lastWeekRewardList.Clear();
            }

            preMaxRank = 1;

            for (int i = 0, imax = MAXREWARD; i < imax; ++i)
            {
                m_lastWeekRewardList.Add(new RewardDataClass().UnPack());
                m_lastWeekRewardList[i].SetRewardRank(preMaxRank);
                preMaxRank = m_lastWeekRewardList[i].MaxRank + 1;
            }
        }
        else
        {
        }

        return result;
    }

    public RequestAsync RequestWorldRaidRankReward()
    {
        ushort ProtocolID = (ushort)FRIEND_PROTOCOL.FRIEND_RANK_RAID_REWARD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(ProtocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, ProtocolID, reqID, CMsg.GetMsg(), ResponseWorldRaidRankReward);
    }
    /// <summary>
    /// Only a failed grant shows the localized error popup; success changes no state here.
    /// </summary>
    private int ResponseWorldRaidRankReward()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();

        if (result == (byte)ONE_NET_STS.SUCCESS)
        {
        }
        else
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
                                        SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC));
        }

        return result;
    }
}
