// Who a raid was found for: RaidData holds a fish and icons for each.
public enum eRaidType
{
    FRIEND = 0,
    GUILD = 1,
}
