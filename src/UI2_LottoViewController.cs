using System.Collections;
using UnityEngine;

// The lotto screen (the lounge's lotto button) over its two machines: the normal lotto (gold or a normal coupon) and
// the premium lotto (cash or a premium coupon). Each lotto holds a pattern (a LottoData row) of 15 products that the
// player draws one at a time (SYSMgr_Lotto picks them); both get new patterns once the server's refresh time has passed
// since they were last sent, and the reset button buys a new pattern for the lotto shown.
public class UI2_LottoViewController : MonoUI2, UI2_Move
{
	const int PRODUCTCOUNT = 15;
	const int ELEVENCOUNT = 11;     // eleven draws for the price of ten
	const float DRAWTIME = 3f;      // the machine's draw before the prize shows

	[SerializeField] private UI2_LottoView m_view;
	[SerializeField] private LottoMachineController m_lottoMachine;

	private UI2_TopBackAddViewController m_topViewController;
	private SYSMgr_Lotto.eLottoType m_type = SYSMgr_Lotto.eLottoType.PREMIUM;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.Lotto;
		m_topViewController = new UI2_TopBackAddViewController(m_view.TopView, ViewCode);

		UIEventListener.Get(m_view.BtnLeft).onClick = Act;
		UIEventListener.Get(m_view.BtnRight).onClick = Act;
		UIEventListener.Get(m_view.BtnReset).onClick = Act;
		foreach (UI2_LottoType lottoType in new UI2_LottoType[] { m_view.Normal, m_view.Prenium })
		{
			UIEventListener.Get(lottoType.BtnSelect1).onClick = Act;
			UIEventListener.Get(lottoType.BtnSelect2).onClick = Act;
			UIEventListener.Get(lottoType.BtnSelectEleven).onClick = Act;
		}

		Myutility.SafeActive(m_view.gameObject, false);
		Myutility.SafeActive(m_lottoMachine.gameObject, false);   // the machines and their cameras show with the screen
	}

	public override bool ViewActiveSelf { get { return m_view.gameObject.activeSelf; } }

	private void Act(GameObject g)
	{
		if (IsActiveAble == false)
			return;

		if (g == m_view.BtnLeft)
			SelectType(SYSMgr_Lotto.eLottoType.NORMAL);
		else if (g == m_view.BtnRight)
			SelectType(SYSMgr_Lotto.eLottoType.PREMIUM);
		else if (g == m_view.BtnReset)
			StartCoroutine(ResetRoutine(m_type));
		else
		{
			for (int i = 0; i < (int)SYSMgr_Lotto.eLottoType.END; i++)
			{
				SYSMgr_Lotto.eLottoType type = (SYSMgr_Lotto.eLottoType)i;
				UI2_LottoType lottoType = type == SYSMgr_Lotto.eLottoType.NORMAL ? m_view.Normal : m_view.Prenium;
				DefineEnum.eCashType moneyType = type == SYSMgr_Lotto.eLottoType.NORMAL ? DefineEnum.eCashType.GOLD : DefineEnum.eCashType.CASH;
				DefineEnum.eCashType couponType = type == SYSMgr_Lotto.eLottoType.NORMAL ? DefineEnum.eCashType.NORMALCOUPONE : DefineEnum.eCashType.PREMIUMCOUPONE;
				if (g == lottoType.BtnSelect1)
					StartCoroutine(DrawRoutine(type, couponType, Define.GetLottoCouponCount(i), 1));
				else if (g == lottoType.BtnSelect2)
					StartCoroutine(DrawRoutine(type, moneyType, GetPrice(type), 1));
				else if (g == lottoType.BtnSelectEleven)
					StartCoroutine(DrawRoutine(type, moneyType, GetPrice(type) * 10, ELEVENCOUNT));
			}
		}
	}

	private static int GetPrice(SYSMgr_Lotto.eLottoType type)
	{
		return type == SYSMgr_Lotto.eLottoType.NORMAL ? SYSMgr_Lotto.GetNormalPrice() : SYSMgr_Lotto.GetPremiumPrice();
	}

	private void SelectType(SYSMgr_Lotto.eLottoType type)
	{
		m_type = type;
		m_lottoMachine.SetType((LottoMachineController.eMACHINE)type);
		SetData();
	}

	// The lottos as the server holds them; new patterns when they were last sent before the server's refresh time.
	private IEnumerator ShowRoutine()
	{
		SYSMgr_Lotto lotto = GameMgr.Instance.Lotto;
		using (RequestAsync reqAsync = lotto.RequestLottoRefreshTime())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}
		using (RequestAsync reqAsync = lotto.RequestLottoInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}
		if (lotto.GetUserLastRefreshTime() < lotto.GetAfterRefreshTime())
		{
			int licence = GameMgr.Instance.Player.GetLicence();
			lotto.GetPatternLotto(licence, SYSMgr_Lotto.eLottoType.NORMAL);
			lotto.GetPatternLotto(licence, SYSMgr_Lotto.eLottoType.PREMIUM);
			using (RequestAsync reqAsync = lotto.RequestLottoInfoUpdate())
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				reqAsync.GetResult();
			}
		}
		SetData();
		IsActiveAble = true;
	}

	// Pays, then draws count products one after another: each runs the machine with the ball of its grade and goes to
	// the inventory; the lotto goes to the server and the (last) prize shows.
	private IEnumerator DrawRoutine(SYSMgr_Lotto.eLottoType type, DefineEnum.eCashType payType, int cost, int count)
	{
		SYSMgr_Lotto lotto = GameMgr.Instance.Lotto;
		if (lotto.GetListLottoProductCodeIndex(type).Length < count)
		{
			lotto.CreateRemainProductPopup();
			yield break;
		}
		PlayerMgrScript player = GameMgr.Instance.Player;
		LottoData lottoData = GameMgr.Instance.Database.FindData<LottoData>(lotto.GetLottoCode(type));
		foreach (int index in lotto.GetListLottoProductCodeIndex(type))   // no room for a product that the draws may give: unpaid
			if (player.IsFullInvenAndPopup(lottoData.GetAttribute((LottoData.eInt)(1 + index * 2)), lottoData.GetAttribute((LottoData.eInt)(2 + index * 2)) * count))
				yield break;
		if (player.IsCheckingMoneyWithAddValue(payType, -cost) == false)
			yield break;

		IsActiveAble = false;
		Myutility.SafeActive(m_view.m_blockCollider, true);
		if (type != m_type)
			SelectType(type);
		yield return StartCoroutine(player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.LOTTO, payType, -cost));

		int goodsCode = 0, goodsCount = 0;
		for (int i = 0; i < count; i++)
		{
			lotto.GetLottoItem(type, out goodsCode, out goodsCount);
			m_lottoMachine.ActMachineAnimation(new BasicItemData(GameMgr.Instance.Database, goodsCode).grade);
			yield return new WaitForSeconds(DRAWTIME);

			GameMgr.Instance.SetGetRewardStart();
			yield return StartCoroutine(GameMgr.Instance.GetRewardItemRoutine(goodsCode, goodsCount, new IEResult(),
				PlayerMgrScript.ActionSort.LOTTO, PlayerMgrScript.ItemAction.LOTTO));
		}
		yield return StartCoroutine(UpdateRoutine());

		Myutility.SafeActive(m_view.m_blockCollider, false);
		IsActiveAble = true;
		Uimgr.GetUIController<UI2_ItemInfoViewController>(UI2_ViewCode.ITEMINFO).ShowView(goodsCode, goodsCount);
	}

	// Pays the reset price for a new pattern of the lotto.
	private IEnumerator ResetRoutine(SYSMgr_Lotto.eLottoType type)
	{
		PlayerMgrScript player = GameMgr.Instance.Player;
		DefineEnum.eCashType moneyType = type == SYSMgr_Lotto.eLottoType.NORMAL ? DefineEnum.eCashType.GOLD : DefineEnum.eCashType.CASH;
		int price = Define.GetLottoResetPrice((int)type);
		if (player.IsCheckingMoneyWithAddValue(moneyType, -price) == false)
			yield break;

		IsActiveAble = false;
		yield return StartCoroutine(player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.LOTTORESET, moneyType, -price));
		GameMgr.Instance.Lotto.GetPatternLotto(player.GetLicence(), type);
		yield return StartCoroutine(UpdateRoutine());
		IsActiveAble = true;
	}

	// The lottos, the money and the coupons to the server, and the screen anew.
	private IEnumerator UpdateRoutine()
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Lotto.RequestLottoInfoUpdate())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}
		NetworkManager.Request(GameMgr.Instance.Player.RequestUpdateUserInfo(), null);
		NetworkManager.Request(GameMgr.Instance.Player.RequestUpdateCouponeCount(), null);   // the coupons too: they are not in the user info
		SetData();
	}

	private void SetData()
	{
		PlayerMgrScript player = GameMgr.Instance.Player;
		m_view.Normal.SetViewData(0, player.GetCouponCount(0), Define.GetLottoCouponCount(0), SYSMgr_Lotto.GetNormalPrice());
		m_view.Prenium.SetViewData(1, player.GetCouponCount(1), Define.GetLottoCouponCount(1), SYSMgr_Lotto.GetPremiumPrice());
		m_view.DragPanel.Init2(PRODUCTCOUNT, SetCellData, null);
	}

	// A product of the lotto shown: its item, marked once drawn.
	private void SetCellData(GameObject item, int index)
	{
		UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();
		SYSMgr_Lotto lotto = GameMgr.Instance.Lotto;
		LottoData lottoData = GameMgr.Instance.Database.FindData<LottoData>(lotto.GetLottoCode(m_type));
		int goodsCode = lottoData.GetAttribute((LottoData.eInt)(1 + index * 2));
		int goodsCount = lottoData.GetAttribute((LottoData.eInt)(2 + index * 2));
		BasicItemData basic = new BasicItemData(GameMgr.Instance.Database, goodsCode);

		cell.CellIndex = index;
		cell.View.SetItemState(System.Array.IndexOf(lotto.GetListLottoProductCodeIndex(m_type), index) < 0);
		cell.View._lbLevel.text = basic.level.ToString();
		cell.View._lbParts.text = basic.parts;
		cell.View._itemSlotView.SetViewData(basic.iconCode, basic.grade, 0, goodsCount);
		cell.View._itemNameView.SetNameWithGrade(basic.name, basic.grade);
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf)
			return;

		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		m_type = SYSMgr_Lotto.eLottoType.PREMIUM;   // the machines start on the premium one
		m_lottoMachine.SetActive(true);
		StartCoroutine(ShowRoutine());
	}

	public void Hide()
	{
		if (m_view.gameObject.activeSelf == false)
			return;

		IsActiveAble = false;
		m_lottoMachine.SetActive(false);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		Uimgr.HideComplete(ViewCode);
		m_view.gameObject.SetActive(false);
	}

	public override void UIRefresh()
	{
		SetData();
	}

	public override void Back()
	{
		m_topViewController.Act_Back(null);
	}
}
