// A reward: the code of what is given and how many.
public struct RewardStruct
{
    public int rewardCode;
    public int rewardCount;
}
