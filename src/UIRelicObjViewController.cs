// Shows the player's relic pieces (SYSMgr_Relic.Relic), one UIRelicObj a piece kind.
public class UIRelicObjViewController
{
    private UIRelicObj[] m_relicObjs;

    public UIRelicObjViewController(UIRelicObj[] relicObjs)
    {
        m_relicObjs = relicObjs;
    }

    public void SetData()
    {
        RelicInfo relic = GameMgr.Instance.SysRelic.Relic;
        // Runs to the shorter of the slot array and RelicInfo.MAX_TYPE_COUNT, so slots past that
        // keep whatever they showed before.
        for (int i = 0; i < m_relicObjs.Length && i < RelicInfo.MAX_TYPE_COUNT; i++)
        {
            int code = relic.GetCode(i);
            RelicPieceData pieceData = GameMgr.Instance.Database.FindData<RelicPieceData>(code);
            // With no RelicPieceData row for the code, icon code 0 makes UIIcon show no texture,
            // while the count is still shown.
            int iconCode = pieceData != null ? pieceData.GetAttribute(RelicPieceData.eInt.IconCode) : 0;
            m_relicObjs[i].SetData(iconCode, relic.GetRelicCount(code));
        }
    }
}
