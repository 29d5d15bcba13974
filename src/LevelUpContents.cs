// What opens at a new level: the guild at 5, racing at 10, the 1vs1 and championship modes at 15.
// Each one that opens now is marked new on the lounge's buttons.
public class LevelUpContents
{
    public void LevelUp(int level)
    {
        if (level == Define.MIN_ENTER_GUILD_LEVEL)
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.GUILD, 1);
        if (level == Define.MIN_ENTER_RACING_LEVEL)
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.RACE, 1);
        if (level == Define.MIN_ENTER_VSMODE_LEVEL)
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.VSMODE, 1);
    }
}
