/*
 * Each time it is shown, the popup asks the server for the player's VIP data, then fills in the
 * level and the progress toward the next level, and opens the page for the next level. Input stays
 * off until the request has finished and is turned off again by Hide. Pages run from 1 to
 * Define.MAXVIPLEVEL, and UIRefresh redraws from the player's cached info without a new request.
 */
using System.Collections;
using UnityEngine;

// The VIP popup (the top bar's VIP button): the player's VIP level and points toward the next level, and the bonuses
// of one VIP level (VIPData), paged with the arrows.
public class UI2_VIPViewController : MonoUI2, UI2_Move
{
	[SerializeField] private UI2_VIPView m_view;

	/// <summary>
	/// The VIP level whose bonuses are shown, from 1 to Define.MAXVIPLEVEL.
	/// </summary>
	private int m_page;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.VIP;

		UIEventListener.Get(m_view.btnColose).onClick = Act;
		UIEventListener.Get(m_view.btnLeftArrow).onClick = Act;
		UIEventListener.Get(m_view.btnRightArrow).onClick = Act;

		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf { get { return m_view.gameObject.activeSelf; } }

	private void Act(GameObject g)
	{
		if (IsActiveAble == false)
			return;

		if (g == m_view.btnColose)
			Uimgr.HideUI(ViewCode, false);
		else if (g == m_view.btnLeftArrow && m_page > 1)
			SetPage(m_page - 1);
		else if (g == m_view.btnRightArrow && m_page < Define.MAXVIPLEVEL)
			SetPage(m_page + 1);
	}

	// The player's VIP level and points, as the server holds them.
	private IEnumerator ShowRoutine()
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestVIPData())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}
		// The data is drawn only after the request has finished, and input is enabled last.
		SetData();
		IsActiveAble = true;
	}

	private void SetData()
	{
		UserBasicInfo info = GameMgr.Instance.Player.UserBasicInfo;
		int level = info.m_vipLevel;
		// next is the next level's charge amount. At the top level it is the player's own points,
		// so the bar is full. For example, 500 points toward a 1000 charge gives 0.5.
		int next = level < Define.MAXVIPLEVEL ? FindVIPData(level + 1).GetAttribute(VIPData.eInt.ChargeAmount) : info.m_vipExp;
		m_view.SetViewMyVIPData(level, (float)info.m_vipExp / next, next, info.m_vipExp);
		// The page opens on the next level, clamped, so level 0 opens page 1 and the top level
		// stays on its own page.
		SetPage(Mathf.Clamp(level + 1, 1, Define.MAXVIPLEVEL));
	}

	private void SetPage(int vipLevel)
	{
		m_page = vipLevel;
		VIPData data = FindVIPData(vipLevel);
		// Amounts formatted with "#,0" get thousands separators, so 12345 shows as "12,345".
		m_view.SetViewVipInfoData(SYSMgr_Localize.TextFormat(2004, new object[] { vipLevel }),
			SYSMgr_Localize.TextFormat(2005, new object[] {
				data.GetAttribute(VIPData.eInt.ChargeAmount).ToString("#,0"),
				data.GetAttribute(VIPData.eInt.Gold).ToString("#,0"),
				data.GetAttribute(VIPData.eInt.AddStamina),
				data.GetAttribute(VIPData.eInt.AddAttackPoint),
				data.GetAttribute(VIPData.eInt.AddAquSlot),
				data.GetAttribute(VIPData.eInt.AddFishSellGold),
				data.GetAttribute(VIPData.eInt.EnchantDisCount),
				data.GetAttribute(VIPData.eInt.CleanPoint) }));
	}

	private static VIPData FindVIPData(int vipLevel)
	{
		// The VIP level is turned into the VIPData table's code before the lookup.
		return GameMgr.Instance.Database.FindData<VIPData>(Myutility.ConvertCodeToInt(StaticMarbleData.DataTableName.VIPData, vipLevel));
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf)
			return;

		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		StartCoroutine(ShowRoutine());
	}

	public void Hide()
	{
		if (m_view.gameObject.activeSelf == false)
			return;

		IsActiveAble = false;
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
		// Back acts as the close button, including the IsActiveAble check.
		Act(m_view.btnColose);
	}
}
