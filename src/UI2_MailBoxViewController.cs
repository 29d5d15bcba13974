/*
 * Show fetches the received mail from the server and builds one cell per mail the manager lists;
 * only then does it open the view and allow input. A cell's receive tap starts ReceiveRoutine for
 * that mail, which asks the server to release the attachment, grants it, marks the mail done and
 * rebuilds the list. SetList, SetCell and Act_Cell all use m_indexList to link each cell to the
 * manager's mail list. IsActiveAble blocks taps until the open finishes and again from the start
 * of a close.
 */
using System.Collections;
using UnityEngine;

// The mailbox (the top bar's mail button, the battle menu's mailbox): the mail received, each with its attachment to take.
public class UI2_MailBoxViewController : MonoUI2, UI2_Move
{
	[SerializeField] GameObject m_view;
	[SerializeField] GameObject m_btnClose;
	[SerializeField] UIDraggablePanel2 m_dragPanel;

	/// <summary>
	/// Maps each cell position to the manager's mail list index. SetList replaces it and rebuilds
	/// the cells at the same moment, so they stay in step.
	/// </summary>
	private int[] m_indexList = new int[0];

	public override void Init()
	{
		UIEventListener.Get(m_btnClose).onClick = Act_Close;
		Myutility.SafeActive(m_view, false);
		this.ViewCode = UI2_ViewCode.MailBox;
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	private void SetList()
	{
		m_indexList = GameMgr.Instance.Mail.GetListRecieveMail();
		m_dragPanel.Init2(m_indexList.Length, SetCell, Act_Cell);
	}

	void SetCell(GameObject item, int index)
	{
		UI2_MailCellViewController cell = item.GetComponent<UI2_MailCellViewController>();
		cell.CellIndex = index;
		MailData mail = GameMgr.Instance.Mail.FindMailDataByListIndex(m_indexList[index]);
		cell.View.SetViewData(mail);
	}

	void Act_Cell(int cellindex, int code)
	{
		if (IsActiveAble == false) {
			return;
		}

		TaskCoroutine.StartCoroutine(this, ActComplete, ReceiveRoutine(GameMgr.Instance.Mail.FindMailDataByListIndex(m_indexList[cellindex])));
	}

	// The attachment: the server lets it go, the player gets it (money, or an item through the reward's way).
	private IEnumerator ReceiveRoutine(MailData mail)
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Mail.RequestMailItemRecieve(mail.m_ID)) {
			yield return NetworkManager.WaitRequest(reqAsync);
			// Any result other than 1 stops here: nothing is granted, and the mail stays in the
			// list as it was.
			if (reqAsync.GetResult() != 1) {
				yield break;
			}
		}

		DefineEnum.eRewardItemType type = Define.ConvertRewardCodeToEnum(mail.m_itemcode);
		// Gold and cash are added straight to the player's money, and the user info is sent
		// afterwards. Any other code goes through the reward item routine.
		if (type == DefineEnum.eRewardItemType.GOLD || type == DefineEnum.eRewardItemType.CASH) {
			DefineEnum.eCashType cash = type == DefineEnum.eRewardItemType.GOLD ? DefineEnum.eCashType.GOLD : DefineEnum.eCashType.CASH;
			yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.REWARD, cash, mail.m_itemCount));
			using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo()) {
				yield return NetworkManager.WaitRequest(reqAsync);
				reqAsync.GetResult();
			}
		}
		else {
			IEResult result = new IEResult();
			yield return StartCoroutine(GameMgr.Instance.GetRewardItemRoutine(mail.m_itemcode, mail.m_itemCount, result, PlayerMgrScript.ActionSort.REWARD, PlayerMgrScript.ItemAction.REWARD));
		}

		// The mail is marked received and the list rebuilt only after the grant has finished.
		GameMgr.Instance.Mail.RecieveItemComplete(mail.m_ID);
		SetList();
	}

	private void Act_Close(GameObject g)
	{
		if (IsActiveAble == false) {
			return;
		}

		Uimgr.HideUI(ViewCode);
	}

	private IEnumerator ShowRoutine()
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Mail.RequestMailRecieveList(0)) {
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}
		SetList();
		// The view turns on only after the request returns, so the list is already built when it
		// appears.
		m_view.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	#region Base Func
	public void Show() {
		if (m_view.activeSelf) {
			return;
		}
		StartCoroutine(ShowRoutine());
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
		Act_Close(m_btnClose);
	}
	#endregion
}
