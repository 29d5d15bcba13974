// A gift that the friend invite gives: how many invites reach it and its reward.
public struct GiftStruct
{
	public int inviteCount;
	public int rewardCode;
	public int rewardCount;
}
