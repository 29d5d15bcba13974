/*
 * Runs the level-up sequence. ShowView stores the level and fills the effect label, the reward
 * slots and the level-up shop list; it then plays a sound, shows the effect and, after a
 * three-second coroutine wait, slides in the reward panel. The OK button reverses that panel, and
 * HideLevelupView swaps in the shop panel. The shop's close button calls Hide, whose reverse
 * animation ends in DeActive, which hides the views and may open a review prompt. SetTabCategory
 * fills m_shopCodes, and both the cell builder and the click handler index into it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_LevelUpViewController : MonoBehaviour, UI2_Move
{
	[SerializeField] private UI2_LevelUPEffectView m_effectView;

	[SerializeField] private UI2_LevelUpView m_levelUpView;

	[SerializeField] private UI2_LevelUpShopView m_shopView;
	
	[SerializeField] private UI2_ShopPopupViewController m_popUpViewController;

	private GameObject m_callObj;

	private int m_level;

	public void Init () {
		// Both buttons share Act, which tells them apart by comparing the sender with each view's
		// button.
		UIEventListener.Get(m_levelUpView.BtnOK).onClick = Act;
		UIEventListener.Get(m_shopView.BtnClose).onClick = Act;

		Myutility.SafeActive(m_effectView.gameObject, false);
		Myutility.SafeActive(m_levelUpView.gameObject, false);
		Myutility.SafeActive(m_shopView.gameObject, false);

		m_popUpViewController.Init(false);
	}

	public bool IsActive {
		get {
			return isActive;
		}
	}

	private void SetData (int level) {
		m_level = level;
		m_effectView.SetViewData(level);
		SetRewardView();
		SetTabCategory();
	}

	private void Act(GameObject g) {
		if( g == m_levelUpView.BtnOK) {

			// Closing the reward panel doesn't end the sequence; this animation's callback opens
			// the shop panel instead.
			ActiveAnimation.Play(m_levelUpView.animation, AnimationOrTween.Direction.Reverse, HideLevelupView);
		}

		if( g == m_shopView.BtnClose) {
			Hide();
		}
	}

	public bool isLevelUpView() {
		return m_levelUpView.gameObject.activeSelf;
	}

	/// <summary>
	/// The back-key handlers route through Act so that they behave like the matching button taps.
	/// </summary>
	public void BackLevelUpView() {
		Act(m_levelUpView.BtnOK);
	}

	public bool isShopView() {
		return m_shopView.gameObject.activeSelf;
	}

	public void BackShopView() {
		Act(m_shopView.BtnClose);
	}

	public bool isShopPopup() {
		return m_popUpViewController.ViewActiveSelf;
	}

	public void backShopPopup() {
		m_popUpViewController.Back();
	}

	private void HideLevelupView(ActiveAnimation anim) {
		Myutility.SafeActive(anim.gameObject, false);

		Myutility.SafeActive(m_shopView.gameObject, true);
		ActiveAnimation.Play(m_shopView.animation, AnimationOrTween.Direction.Forward);
	}

	private void Act_ShopItemSlotCell(int cellIndex, int actCode) {
		LoadAllDataScript database = GameMgr.Instance.Database;
		// cellIndex indexes m_shopCodes as SetTabCategory filled it for the current level.
		int id = m_shopCodes[cellIndex];
		ShopItemData shopData = database.FindData<ShopItemData>(id);

		int itemId = shopData.GetAttribute(ShopItemData.eInt.ItemCode);
		ItemData itemData = database.FindData<ItemData>(itemId);
		int count = shopData.GetAttribute(ShopItemData.eInt.Count);
		int price = itemData.GetAttribute(ItemData.eInt.Price);
		DefineEnum.eCashType moneyType = (DefineEnum.eCashType)itemData.GetAttribute(ItemData.eShort.MoneyType);

		// A zero or negative price is raised to 1 before it is multiplied by count; for example,
		// price 0 with count 5 gives a base of 5.
		if(price <= 0) price = 1;

		// result_cash starts at 20 and is passed by ref, so GetShopItemPriceInfo may replace it.
		// This mirrors SetCellData, so the popup computes the price the same way as the cell.
		int result_cash = 20;
		int result_price = 0;
		price = price * count;
		
		//무기 티어값찾고 가격 계산해주기
		SYSMgr_Shop.GetShopItemPriceInfo(price, Define.GetPartsIndexByCode(itemId), moneyType, ref result_cash, out result_price);
		
		m_popUpViewController.SetData(itemId, count, moneyType, result_price);
		m_popUpViewController.Show();
	}

	private void SetRewardView () {
		// The reward row key is built from the LevelUP reward type and the new level.
		int rewardCode = Myutility.ConvertCodeToInt((int)DefineEnum.eRewardCodeEx.LevelUP, m_level);
		LevelRewardData levelReward = GameMgr.Instance.Database.FindData<LevelRewardData>(rewardCode);

		RewardStruct[] rewards = new RewardStruct[3];
		for(int i = 0; i < 3; ++i) {
			// Attributes come in code/count pairs: i=0 reads 1 and 2, i=1 reads 3 and 4, and i=2
			// reads 5 and 6.
			int levelUpRewardCode 			= levelReward.GetAttribute((LevelRewardData.eInt)(1 + i * 2));
			int levelUpRewardCount			= levelReward.GetAttribute((LevelRewardData.eInt)(2 + i * 2));
			
			rewards[i].rewardCode = levelUpRewardCode;
			rewards[i].rewardCount = levelUpRewardCount;
		}

		m_levelUpView.SetViewData(rewards);
	}

	List<int> m_shopCodes = new List<int>();
	private void SetTabCategory () {
		SYSMgr_Shop shopSys = GameMgr.Instance.Shop;

		// Cleared first so that codes from an earlier level don't linger; the panel is then built
		// for exactly the new count.
		m_shopCodes.Clear();

		m_shopCodes.AddRange(shopSys.GetListLevelupShop(m_level));

		int count = m_shopCodes.Count;

		// SetCellData builds each visible cell, and Act_ShopItemSlotCell handles cell clicks; both
		// read m_shopCodes by index.
		m_shopView.DragPanle.Init2(count, SetCellData, Act_ShopItemSlotCell);
	}

	private void SetCellData(GameObject item, int index) {
		UI2_ShopSlotCellViewController instance = item.GetComponent<UI2_ShopSlotCellViewController>();

		LoadAllDataScript database = GameMgr.Instance.Database;
		int id = m_shopCodes[index];
		ShopItemData shopData = database.FindData<ShopItemData>(id);

		int itemId = shopData.GetAttribute(ShopItemData.eInt.ItemCode);
		ItemData itemData = database.FindData<ItemData>(itemId);

		int grade = itemData.GetAttribute(ItemData.eShort.Grade);
		int iconCode = itemData.GetAttribute(ItemData.eInt.IconCode);
		int goodsCode = -1;
		
		int count = shopData.GetAttribute(ShopItemData.eInt.Count);
		int price = (int)((float)itemData.GetAttribute(ItemData.eInt.Price));

		DefineEnum.eCashType orignType = (DefineEnum.eCashType)itemData.GetAttribute(ItemData.eShort.MoneyType);

		if(price <= 0) price = 1;

		int result_cash = 20;
		int result_price = 0;
		price = price * count;
		
		//무기 티어값찾고 가격 계산해주기
		SYSMgr_Shop.GetShopItemPriceInfo(price, Define.GetPartsIndexByCode(itemId), orignType, ref result_cash, out result_price);
		
		int level = itemData.GetAttribute(ItemData.eShort.Level);
		TextData textData = database.FindData<TextData>(itemData.GetAttribute 	(ItemData.eInt.TextCode));
        string name = textData.GetAttribute(TextData.eStr.Text1);

		instance.View.SetLevel(level);
		
		// Passes the total before conversion (price times count) along with the computed
		// result_price and result_cash.
		instance.View.SetPrice(orignType, result_cash, price, result_price);
		instance.View.ItemSlotView.SetViewData(iconCode, grade, goodsCode, count);
		
        instance.View.ItemNameView.SetNameWithGrade(name, grade);
		
		instance.CellIndex = index;
	}

	private bool isActive = false;
	public void ShowView(int level, GameObject g) {
		// Set before the data load and cleared only in Hide, so IsActive stays true through the
		// whole sequence, shop included.
		isActive = true;
		m_callObj = g;
		SetData(level);
		Show();
	}

	public void Show() {

		//현자의부름 // 레벨업 // :SND.UIC.24.levelup (nosync)
		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.LEVEL_UP), gameObject.GetInstanceID());

		m_effectView.gameObject.SetActive(true);

		// The reward panel appears only after ShowRoutin's 3-second wait, so the effect is shown
		// on its own first.
		StartCoroutine(ShowRoutin());
	}

	private IEnumerator ShowRoutin()
	{
		//-----------------캐릭터 레벨업 문구 뜰시간
		yield return new WaitForSeconds(3);

		Myutility.SafeActive(m_levelUpView.gameObject, true);
		ActiveAnimation.Play(m_levelUpView.animation, AnimationOrTween.Direction.Forward);
		
	}

	public void Hide() {

		isActive = false;
		// Drops the pending LEVELUP event before the shop panel closes.
		GameEventHandler.RemoveEvent(GameEventHandler.eEvent.LEVELUP);
		ActiveAnimation.Play(m_shopView.animation, AnimationOrTween.Direction.Reverse, DeActive);

	}

	private void DeActive(ActiveAnimation anim) {
		
		Myutility.SafeActive(m_effectView.gameObject, false);
		Myutility.SafeActive(m_shopView.gameObject, false);
		
		//google 인경우는 review 요청을 하자
		if(GameMgr.Market != GameMgr.eMarket.IOS) {
			if(GameMgr.Instance.Player.IsCallReviewPopup() == true) {
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1789), string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), Act_GoogleReview());
			}
		}
	}
	/// <summary>
	/// Handed to the popup as its action. It sends the review request, waits for it, and then opens
	/// ApkUpdateURL whatever the result.
	/// </summary>
	private IEnumerator Act_GoogleReview() {
		
		using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestSetReview()) {
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == (int)DefineEnum.eNetRequest.Success) {
				
			}
		}
		
		string url = GameMgr.ApkUpdateURL;
		Application.OpenURL(url);
	}
}
