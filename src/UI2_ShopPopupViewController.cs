using UnityEngine;

// The shop's buy popup: one item (its details, the count sold and the price) and a buy button that buys it through the shop.
// closeAfterBuy: whether the popup closes once the item was bought (else it stays to buy again).
public class UI2_ShopPopupViewController : MonoBehaviour
{
	[SerializeField] protected UI2_ShopPopupView m_view;

	protected int m_itemCode;
	protected int m_count;
	protected DefineEnum.eCashType m_moneyType;
	protected int m_price;
	bool m_closeAfterBuy;
	bool m_isBuying;

	public bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	public void Init(bool closeAfterBuy)
	{
		m_closeAfterBuy = closeAfterBuy;
		UIEventListener.Get(m_view.BtnClose).onClick = Act;
		UIEventListener.Get(m_view.BtnBuy).onClick = Act;
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public void SetData(int itemCode, int count, DefineEnum.eCashType moneyType, int price)
	{
		m_itemCode = itemCode;
		m_count = count;
		m_moneyType = moneyType;
		m_price = price;

		BasicItemDetailData detail = new BasicItemDetailData().Init(GameMgr.Instance.Database, itemCode);
		m_view.ItemDetailInfo.SetData(detail, null, count);
		m_view.Price.SetPrice((int)moneyType, price);
	}

	public void Show()
	{
		m_isBuying = false;
		Myutility.SafeActive(m_view.gameObject, true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
	}

	public void Hide()
	{
		if (!ViewActiveSelf)
			return;

		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	public void Back()
	{
		Act(m_view.BtnClose);
	}

	void DeActive(ActiveAnimation anim)
	{
		Myutility.SafeActive(m_view.gameObject, false);
	}

	void Act(GameObject g)
	{
		if (m_isBuying)
			return;

		if (g == m_view.BtnClose)
			Hide();
		else if (g == m_view.BtnBuy)
		{
			m_isBuying = true;
			StartCoroutine(GameMgr.Instance.Shop.BuyItem(m_itemCode, m_count, m_moneyType, m_price, OnBuyEnd));
		}
	}

	void OnBuyEnd(bool bought)
	{
		m_isBuying = false;
		if (!bought)
			return;

		UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText((int)eTextID.COMPLETE_BUY), 0);
		OnBought();
		if (m_closeAfterBuy)
			Hide();
	}

	// What a popup does after its item was bought.
	protected virtual void OnBought()
	{
	}
}
