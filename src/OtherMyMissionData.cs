/*
 * Holds one daily or weekly mission on the client. The mission code, progress count and state come
 * from one server message. The target count and reward come from a second message, and the
 * complete code is set separately from game data. UpdateMissionData adds progress only when the
 * reported complete code matches, and it flags the mission for sending until UpdateComplete clears
 * the flag. SendRewardComplete then moves the mission on to REWARD.
 */
using UnityEngine;


public class OtherMyMissionData
{
    /// <summary>
    /// Progress moves from DONE to COMPLETE once the count reaches the target, then to REWARD when
    /// the reward is claimed. The state travels as a short in both pack and unpack.
    /// </summary>
    public enum MissonComplete
    {
        DONE = 0,
        COMPLETE,
        REWARD,
    }
    private int code;
    private short currentCount;
    private MissonComplete state;
    private short maxCount;

    //내가 받을 보상 - 클라 내부용
    private DInt rewardCode = new DInt();
    private DInt rewardCount = new DInt();
    //완료 코드 -> 조건을 완료면 카운팅을 추가시키기 위함
    private int completeCode;
    //미션의 보상 및 갱신상태
    private bool isUpdate;

	public OtherMyMissionData()
	{

	}
    public int Code
    {
        get { return code; }
    }

    public short CurrentCount
    {
        get { return currentCount; }
    }
    public short MaxCount
    {
        get { return maxCount; }
    }
    public MissonComplete State
    {
        get { return state; }
    }
    public int RewardCode
    {
        get { return (int)rewardCode; }
    }
    public int RewardCount
    {
        get { return (int)rewardCount; }
    }

    public bool IsUpdate
    {
        get { return isUpdate; }
    }
    public bool IsEqualMission(int missionCode)
    {
        return missionCode == Code;
    }
    public void SetCompleteCode( int completeCode)
    {
        this.completeCode = completeCode;
    }
    /// <summary>
    /// Writes code, count and state in the same order and widths that MissionDataUnPack reads them,
    /// leaving out the target and reward; it must run between CMsg.PushStart and PushStop.
    /// </summary>
    public void MissionDataPack()
    {
        CMsg.Write(Code);
        CMsg.Write(CurrentCount);
        CMsg.Write((short)state);

        Debug.Log(string.Format("MissionData Pack:\nCode:{0}, Count:{1}, state:{2}", Code, CurrentCount, state.ToString()));
    }

    public void MissionDataUnPack()
    {
        code = CMsg.ReadInt();
        currentCount = CMsg.ReadShort();
        state = (MissonComplete)CMsg.ReadShort();

        Debug.Log(string.Format("MissionData Unpack:\nCode:{0}, Count:{1}, state:{2}", Code, CurrentCount, state.ToString()));
    }

    public void NormalMissionExDataUnPack()
    {
        maxCount = CMsg.ReadShort();
        rewardCode = (DInt)CMsg.ReadInt();
        rewardCount = (DInt)CMsg.ReadInt();

        Debug.Log(string.Format("NormalMissionEx Unpack:\nMaxCount:{0}, rewardCode:{1}, rewardCount:{2}",
                                MaxCount, Myutility.ConvetIntCodeToStrCode(RewardCode), RewardCount));
    }

    /// <summary>
    /// For the aggregate mission the target comes from the caller rather than the message, so only
    /// the reward is read from the stream.
    /// </summary>
    public void CompleteMissionExDataUnPack(int count)
    {
        maxCount = (short)count;
        rewardCode = (DInt)CMsg.ReadInt();
        rewardCount = (DInt)CMsg.ReadInt();

        Debug.Log(string.Format("CompleteMissionEx Unpack:\nMaxCount:{0}, rewardCode:{1}, rewardCount:{2}",
                                MaxCount, Myutility.ConvetIntCodeToStrCode(RewardCode), RewardCount));
    }
    //미션 데이터 갱신
    public bool UpdateMissionData(int completeCode, short count)
    {
        if (!IsEqualCompleteCode(completeCode)) return false;
        isUpdate = true;
        currentCount += count;
        // A mismatched complete code returns false and changes nothing. Example: count 2, target
        // 3, one more action gives 3, which meets the target and marks COMPLETE; state is not
        // checked here, so callers skip missions that are not DONE.
        if (currentCount >= maxCount)
        {
            state = MissonComplete.COMPLETE;
        }
        return true;
    }

    private bool IsEqualCompleteCode(int completeCode)
    {
        return this.completeCode == completeCode;
    }
    public void UpdateComplete()
    {
        isUpdate = false;
    }
    public void SendRewardComplete()
    {
        state = MissonComplete.REWARD;
    }
}
