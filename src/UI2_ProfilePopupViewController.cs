/*
 * Runs the profile popup for the player or for a visited user. Show starts ShowRoutine. For a
 * visit, it first requests the other user's info, items, aquarium, sockets, marbles and relics. It
 * then requests the guild info and photo URL, fills the view through SetData and plays the open
 * animation, after which the avatar is built and the camera zoomed in.
 * GameMgr.Instance.IsOtherVisit selects own or visited data throughout. Button handling is gated
 * by IsActiveAble, which is set at the end of ShowRoutine and cleared by Hide.
 */
using System.Collections;
using UnityEngine;

public class UI2_ProfilePopupViewController : MonoUI2, UI2_Move
{
	[SerializeField]
	private UI2_ProfileView m_view;

	[SerializeField]
	private GameObject m_characterView;

	[SerializeField]
	private CharacterCostumScript m_avata;

	[SerializeField]
	private Camera m_avataCamera;

	[SerializeField]
	private UI2_ItemInfoViewController m_infoPopupViewController;

	private UI2_TopBackAddViewController m_topViewController;

	private GameObject _btnClose;

	/// <summary>
	/// Degrees turned per frame while a rotate button is held, multiplied by m_dir.
	/// </summary>
	public float m_rotSmooth;

	/// <summary>
	/// True while a rotate button is pressed; read every frame by AvataRotate.
	/// </summary>
	private bool m_isRot;

	/// <summary>
	/// 1 after a left-button press, -1 after a right-button press.
	/// </summary>
	private float m_dir;

	/// <summary>
	/// Set from outside; 0 shows the aquarium invite button, and 1 makes ActBack set the friend
	/// view's ACTINDEX.
	/// </summary>
	public static int PROFILETYPE;

	public override void Init()
	{
		for (int i = 0; i < m_view.PartsItemView.Length; i++)
		{
			// Every parts slot shares Act_PartsInfo, which finds the slot by matching the clicked
			// button.
			UIEventListener.Get(m_view.PartsItemView[i].BtnTouch).onClick = Act_PartsInfo;
		}
		// onPress reports both press and release, so rotation lasts only while the button is held.
		UIEventListener.Get(m_view.BtnLeftRotate).onPress = Act_Rotate;
		UIEventListener.Get(m_view.BtnRightRotate).onPress = Act_Rotate;
		UIEventListener.Get(m_view.BtnZoomOut).onClick = Act;
		UIEventListener.Get(m_view.BtnZoomIn).onClick = Act;
		UIEventListener.Get(m_view.BtnCharaterChange).onClick = Act;
		UIEventListener.Get(m_view.BtnInviteAquarium).onClick = Act;
		// Replaces the serialized reference with the controller that Uimgr registers under
		// ITEMINFO.
		m_infoPopupViewController = Uimgr.GetUIController<UI2_ItemInfoViewController>(UI2_ViewCode.ITEMINFO);
		m_topViewController = new UI2_TopBackAddViewController(m_view.TopView, ViewCode);
		m_topViewController.onBackCallback = ActBack;
		_btnClose = GetUI("Btn_Close");
		UIEventListener.Get(_btnClose).onClick = Act;
		// The view starts hidden; ShowRoutine activates it.
		Myutility.SafeActive(m_view.gameObject, active: false);
	}

	public override bool ViewActiveSelf => m_view.gameObject.activeSelf;

	private void SetData()
	{
		SetProfile();
		SetPartsData();
		SetButtonState();
	}

	private void SetButtonState()
	{
		bool val = PROFILETYPE == 0;
		Myutility.SafeActive(m_view.BtnInviteAquarium, val);
		// The character change button is hidden in every case.
		Myutility.SafeActive(m_view.BtnCharaterChange, false);
	}

	private void SetProfile()
	{
		UserBasicInfo userBasicInfo = null;
		GuildInfoData guildInfoData = null;
		bool otherUser;
		if (GameMgr.Instance.IsOtherVisit)
		{
			userBasicInfo = GameMgr.Instance.Player.OtherUserInfo;
			if (userBasicInfo.m_guildID != 0)
			{
				guildInfoData = GameMgr.Instance.Guild.OtherGuildInfoData;
			}
			otherUser = true;
		}
		else
		{
			userBasicInfo = GameMgr.Instance.Player.UserBasicInfo;
			if (userBasicInfo.m_guildID != 0)
			{
				guildInfoData = GameMgr.Instance.Guild.MyGuildInfoData;
			}
			otherUser = false;
		}
		string fishName;
		// A fish base code of 0 gives an empty name, which UI2_ProfileInfo replaces with its
		// fallback text.
		if (userBasicInfo.m_bigFishData.fishBasecode == 0)
		{
			fishName = string.Empty;
		}
		else
		{
			FishBaseData fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(userBasicInfo.m_bigFishData.fishBasecode);
			fishName = fishBaseData.GetTextData();
		}
		// The last argument is the number of hours since last access, truncated by the cast: 25.9
		// hours gives 25.
		m_view.SetProfileViewData(otherUser, userBasicInfo.acc_id, userBasicInfo.m_nickName, (int)userBasicInfo.m_level, userBasicInfo.m_licence, (guildInfoData == null) ? string.Empty : guildInfoData.Name, fishName, userBasicInfo.m_bigFishData.length, userBasicInfo.m_bigFishData.weight, (int)((Define.GetCurrentTime().ToLocalTime() - userBasicInfo.LastAccessLocalTime).TotalHours));
		m_view.SetProfileImg(otherUser, ProfileImangeManager.GetProfileImgUrl(userBasicInfo.acc_id));
	}

	private void ActBack()
	{
		if (PROFILETYPE == 1)
		{
			UI2_FriendViewController.ACTINDEX = 3;
		}
	}

	private void Act(GameObject g)
	{
		if (!IsActiveAble)
		{
			return;
		}
		if (m_view.BtnInviteAquarium == g)
		{
			// When this returns true, the popup stays open and the aquarium is not shown.
			if (GameMgr.Instance.Aquarium.OtherAquariumResourceDownLoad())
			{
				return;
			}
			Uimgr.HideUI(ViewCode, false);
			Uimgr.ShowUI(UI2_ViewCode.Aquarium);
		}
		if (m_view.BtnZoomOut == g)
		{
			Act_Zoom(g);
		}
		else if (m_view.BtnZoomIn == g)
		{
			Act_Zoom(g);
		}
		else if (_btnClose == g)
		{
			Uimgr.HideUI(ViewCode, false);
		}
	}

	private void Act_Rotate(GameObject g, bool state)
	{
		// Release sets m_isRot false but keeps m_dir, which the next press overwrites.
		m_isRot = state;
		if (state)
		{
			if (m_view.BtnLeftRotate == g)
			{
				m_dir = 1f;
			}
			if (m_view.BtnRightRotate == g)
			{
				m_dir = -1f;
			}
		}
	}

	private IEnumerator RotateRoutine()
	{
		while (true)
		{
			if (m_isRot)
			{
				m_avata.Rotate(new Vector3(0f, m_dir * m_rotSmooth, 0f));
			}
			yield return null;
		}
	}

	/// <summary>
	/// While held, each frame adds m_dir * m_rotSmooth degrees about Y; with m_rotSmooth at 2,
	/// holding left turns 2 degrees per frame.
	/// </summary>
	private void AvataRotate()
	{
		if (m_isRot)
		{
			m_avata.Rotate(new Vector3(0f, m_dir * m_rotSmooth, 0f));
		}
	}

	private void Update()
	{
		AvataRotate();
	}

	/// <summary>
	/// Any button other than ZoomIn sets the zoomed-out camera.
	/// </summary>
	private void Act_Zoom(GameObject g)
	{
		if (m_view.BtnZoomIn == g)
		{
			m_avata.SetCameraPosition(m_avataCamera, CharacterAddInfoController.eCAMERATRANS.ZOOMIN);
			return;
		}
		m_avata.SetCameraPosition(m_avataCamera, CharacterAddInfoController.eCAMERATRANS.ZOOMOUT);
	}

	private void Act_PartsInfo(GameObject g)
	{
		for (int i = 0; i < m_view.PartsItemView.Length; i++)
		{
			// Only the slot whose button was clicked is handled, and the loop breaks after showing
			// its popup.
			if (!(g == m_view.PartsItemView[i].BtnTouch))
			{
				continue;
			}
			InventoryItemData inventoryItemData;
			if (GameMgr.Instance.IsOtherVisit)
			{
				inventoryItemData = GameMgr.Instance.Inventory.FindOtherUserInvenItemByIndex(i);
			}
			else
			{
				inventoryItemData = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(i);
			}
			// An item ID of 0 marks an empty slot; the slot is reset to empty and no popup opens.
			if (inventoryItemData.itemID == 0L)
			{
				m_view.PartsItemView[i].View.SetEmpty();
				continue;
			}
			SocketInfo soketInfo;
			if (GameMgr.Instance.IsOtherVisit)
			{
				soketInfo = GameMgr.Instance.SysMarble.GetOtherUserSoketInfo(inventoryItemData.itemID);
			}
			else
			{
				soketInfo = GameMgr.Instance.SysMarble.GetSoketInfo(inventoryItemData.itemID);
			}
			// Relic items open the popup with relic info; other items open it with their enchant
			// count and socket info.
			if (!Define.IsRelicItem(inventoryItemData.item_code))
			{
				m_infoPopupViewController.ShowView(inventoryItemData.enchantCount, inventoryItemData.item_code, inventoryItemData.remainCount, soketInfo);
				break;
			}
			RelicItemInfo relicItemInfo = GameMgr.Instance.SysRelic.FindRelicItemInfo(inventoryItemData.itemID, GameMgr.Instance.IsOtherVisit);
			m_infoPopupViewController.ShowView(inventoryItemData.item_code, inventoryItemData.remainCount, relicItemInfo);
			break;
		}
	}

	private void SetPartsData()
	{
		for (int i = 0; i < m_view.PartsItemView.Length; i++)
		{
			GameMgr instance = GameMgr.Instance;
			InventoryItemData inventoryItemData;
			if (GameMgr.Instance.IsOtherVisit)
			{
				inventoryItemData = GameMgr.Instance.Inventory.FindOtherUserInvenItemByIndex(i);
			}
			else
			{
				inventoryItemData = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(i);
			}
			if (inventoryItemData.itemID == 0L)
			{
				m_view.PartsItemView[i].View.SetEmpty();
				continue;
			}
			int enchant = 0;
			SocketInfo info;
			// Relics take their enchant from the relic level and use the marble layout without
			// socket data; other items use their enchant count and show sockets.
			if (Define.IsRelicItem(inventoryItemData.item_code))
			{
				RelicItemInfo relicItemInfo = instance.SysRelic.FindRelicItemInfo(inventoryItemData.itemID, GameMgr.Instance.IsOtherVisit);
				enchant = relicItemInfo.level;
				info = null;
				BasicItemData basicItemData = new BasicItemData(instance.Database, inventoryItemData.item_code, enchant);
				m_view.PartsItemView[i].View.SetMarbleViewData(basicItemData.iconCode, basicItemData.grade, basicItemData.enchant, inventoryItemData.remainCount);
			}
			else
			{
				enchant = inventoryItemData.enchantCount;
				if (GameMgr.Instance.IsOtherVisit)
				{
					info = GameMgr.Instance.SysMarble.GetOtherUserSoketInfo(inventoryItemData.itemID);
				}
				else
				{
					info = GameMgr.Instance.SysMarble.GetSoketInfo(inventoryItemData.itemID);
				}
				BasicItemData basicItemData2 = new BasicItemData(instance.Database, inventoryItemData.item_code, enchant);
				m_view.PartsItemView[i].View.SetViewData(basicItemData2.iconCode, basicItemData2.grade, basicItemData2.enchant, inventoryItemData.remainCount);
				m_view.PartsItemView[i].View.SetSocketData(info);
			}
		}
	}

	public void Show()
	{
		UI2_RankRewardViewController.isClose = true;
		// Loading starts only while the view is hidden.
		if (!m_view.gameObject.activeSelf)
		{
			StartCoroutine(ShowRoutine());
		}
	}

	private IEnumerator ShowRoutine()
	{
		// For a visit, each request is awaited before the next. The parts and aquarium requests
		// read OtherUserInfo, so they depend on the first request having filled it.
		if (GameMgr.Instance.IsOtherVisit)
		{
			int accID = GameMgr.Instance.VisitUserAccID;
			using (RequestAsync reqAsync2 = GameMgr.Instance.Player.RequestOtherUserInfo(accID))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
			using (RequestAsync reqAsync2 = GameMgr.Instance.Inventory.RequestEquipItemList(accID))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
			using (RequestAsync reqAsync2 = GameMgr.Instance.Inventory.RequestUsingItemList(accID))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
			using (RequestAsync reqAsync2 = GameMgr.Instance.Inventory.RequestPartsItemList(accID, GameMgr.Instance.Player.OtherUserInfo.m_selectCharacterType))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
			using (RequestAsync reqAsync2 = GameMgr.Instance.Aquarium.RequestOtherUserAquarium(GameMgr.Instance.VisitUserAccID, GameMgr.Instance.Player.OtherUserInfo.m_mainAquariumID))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
			using (RequestAsync reqAsync2 = GameMgr.Instance.SysMarble.RequestSocketList(accID))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
			using (RequestAsync reqAsync2 = GameMgr.Instance.SysMarble.RequestMarbleList(accID))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
			using (RequestAsync reqAsync2 = GameMgr.Instance.SysRelic.RequestOtherUserRelicItemList(accID))
			{
				yield return NetworkManager.WaitRequest(reqAsync2);
				int result2 = reqAsync2.GetResult();
			}
		}
		UserBasicInfo info;
		if (GameMgr.Instance.IsOtherVisit)
		{
			info = GameMgr.Instance.Player.OtherUserInfo;
		}
		else
		{
			info = GameMgr.Instance.Player.UserBasicInfo;
		}
		// Guild info is requested only when the user has a guild, matching the guild check in
		// SetProfile.
		if (info.m_guildID != 0)
		{
			using (RequestAsync reqAsync = GameMgr.Instance.Guild.RequestGuildInfo(info.m_guildID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				int result = reqAsync.GetResult();
			}
		}
		// Waits for the photo URL request for this account before SetProfile reads it through
		// GetProfileImgUrl.
		yield return StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(info.acc_id));
		SetData();
		m_isRot = false;
		m_view.gameObject.SetActive(true);
		m_characterView.SetActive(true);
		// ShowFinish runs when the forward animation ends and builds the avatar.
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, ShowFinish);
		// Buttons respond only from this point on.
		IsActiveAble = true;
	}

	private void ShowFinish(ActiveAnimation anim)
	{
		StartCoroutine(GenerateCharacter());
	}

	private IEnumerator GenerateCharacter()
	{
		byte characterType;
		int[] partsCode;
		if (GameMgr.Instance.IsOtherVisit)
		{
			characterType = GameMgr.Instance.Player.OtherUserInfo.m_selectCharacterType;
			partsCode = GameMgr.Instance.Inventory.GetListOtherUserPartsCodes();
		}
		else
		{
			characterType = GameMgr.Instance.Player.SelectCharacter;
			partsCode = GameMgr.Instance.Inventory.GetListPartsCodes();
		}
		yield return StartCoroutine(m_avata.NewCharacterGenerate(characterType, partsCode));
		// After every generation the camera starts zoomed in.
		m_avata.SetCameraPosition(m_avataCamera, CharacterAddInfoController.eCAMERATRANS.ZOOMIN);
	}

	public void Hide()
	{
		if (m_view.gameObject.activeSelf)
		{
			// Input is blocked first; then the item popup, avatar and character view are removed
			// before the closing animation plays.
			IsActiveAble = false;
			m_infoPopupViewController.Hide();
			m_avata.DestroyCharacter();
			m_characterView.SetActive(false);
			ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
		}
	}

	/// <summary>
	/// Runs after the reverse animation and reports to Uimgr that hiding has finished.
	/// </summary>
	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void UIRefresh()
	{
		// Refills profile, parts and buttons from data already loaded, without new requests.
		SetData();
	}

	public override void Back()
	{
		// Closes the item info popup first if it is open; otherwise acts like the close button,
		// which is ignored while IsActiveAble is false.
		if (m_infoPopupViewController.ViewActiveSelf)
		{
			m_infoPopupViewController.Back();
		}
		else
		{
			Act(_btnClose);
		}
	}
}
