using UnityEngine;

// The jackpot popup: a fish sold in single mode drew the jackpot (SYSMgr_Jackpot.JackpotRoutine), which paid its share of the
// stage's pot. It shows the stage, the share drawn and the gold paid; its button closes it.
public class UI2_JackpotViewController : MonoUI2, UI2_Move
{
	[SerializeField] GameObject m_view;
	[SerializeField] UILabel m_labelStage;
	[SerializeField] UILabel m_labelRate;
	[SerializeField] UILabel m_labelMoney;
	[SerializeField] GameObject m_btnOK;

	public override void Init()
	{
		UIEventListener.Get(m_btnOK).onClick = Act_Close;
		Myutility.SafeActive(m_view, false);
		this.ViewCode = UI2_ViewCode.JACKPOT;
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	private void SetData()
	{
		SYSMgr_Jackpot jackpot = GameMgr.Instance.Jackpot;
		LoadAllDataScript database = GameMgr.Instance.Database;
		MapData map = database.FindData<MapData>(GameMgr.Instance.StageCode);
		m_labelStage.text = database.FindData<TextData>(map.GetAttribute(MapData.eInt.TextCode)).GetAttribute(TextData.eStr.Text1);
		m_labelRate.text = jackpot.JackpotRate + "%";
		m_labelMoney.text = jackpot.JackpotMoney.ToString("#,0");
	}

	private void Act_Close(GameObject g)
	{
		if (IsActiveAble == false) {
			return;
		}

		Uimgr.HideUI(ViewCode, false);
	}

	#region Base Func
	public void Show() {
		if (m_view.activeSelf) {
			return;
		}
		SetData();
		m_view.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}
	public void Hide() {
		if (!m_view.activeSelf) {
			return;
		}
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	void DeActive(ActiveAnimation anim) {
		m_view.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}
	public override void UIRefresh() {
	}

	public override void Back() {
		Act_Close(m_btnOK);
	}
	#endregion
}
