using UnityEngine;

// A match game on the championship's screen: its number, time, target fish, rule, levels and entry fee (gold); the one running
// now holds the enter button (code 0).
public class UI2_ChampionShipMatchCellViewController : UI2_CellViewController
{
	public UILabel labelNumber;
	public UILabel labelTime;
	public UILabel labelFish;
	public UILabel labelRule;
	public UILabel labelLevel;
	public UILabel labelFee;
	public GameObject btnEnter;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(btnEnter).onClick = g => { if (OnCallback != null) OnCallback(CellIndex, 0); };
	}

	public void SetViewData(ChampionShipMatchGame match, bool running)
	{
		labelNumber.text = string.Format(SYSMgr_Localize.GetText(3104), match.MatchNumber);   // {0}경기
		labelTime.text = string.Format("{0:MM/dd HH:mm} ~ {1:MM/dd HH:mm}", match.StartTime, match.EndTime);
		labelFish.text = GameMgr.Instance.Database.FindData<FishBaseData>(match.TargetFishCode).GetTextData();
		labelRule.text = SYSMgr_Localize.GetText(3100 + match.Rule);   // the rule's name (ChamsShipRuleType 1 to 3)
		labelLevel.text = string.Format("Lv.{0}~{1}", match.MinLevel, match.MaxLevel);
		labelFee.text = match.Fee.ToString("#,0");
		btnEnter.SetActive(running);
	}
}
