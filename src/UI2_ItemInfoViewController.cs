/*
 * Shows a one-item detail popup for plain items, enchanted equipment and relic items, filling the
 * shared detail panel found under "ItemInfo" and then asking Uimgr to show this view. Each
 * ShowView overload fills the data first, sets the "IsDrop" marker, and then calls Uimgr.ShowUI,
 * while Show and Hide play the open and close animations. IsActiveAble gates the OK button and
 * Back, so a close is requested only while the view is open, and DeActive reports HideComplete
 * once the close animation ends. Init must run before any ShowView because it resolves these
 * sub-views.
 */
using UnityEngine;

public class UI2_ItemInfoViewController : MonoUI2, UI2_Move
{
	[SerializeField] private UI2_LottoItemInfoView m_view;

	public override bool ViewActiveSelf {
		get {
			return m_view.gameObject.activeSelf;
		}
	}

	private GameObject m_parent;

    private int _enChant;
    private int _itemCode;
    private int _itemCount;
    private GameObject m_isDropUI;
    private UI2_AllItemDetailInfo m_collectItemInfo;

    public override void Init()
    {
        base.Init();
        m_collectItemInfo = GetUI<UI2_AllItemDetailInfo>("ItemInfo");
        m_isDropUI = GetUI("IsDrop");

		UIEventListener.Get(m_view.BtnOK).onClick = Act_Close;
        
		// Starts hidden because Show returns early when the view is already active, so this reset
		// is what lets the first Show open it.
		Myutility.SafeActive(m_view.gameObject, false);
	}

    //일반템
	public void ShowView(int itemCode, int itemCount, bool isDrop = false) {
        // The three-argument overload forces the drop marker off, so the marker must be set after
        // it returns for isDrop to take effect.
        ShowView(0, itemCode, itemCount);
        Myutility.SafeActive(m_isDropUI, isDrop);
	}

	public void ShowView (int enchant, int itemCode, int itemCount, SocketInfo info) {
		SetData(enchant, itemCode, itemCount);
        m_view.ItemInfo.SetSocket(info);
        Myutility.SafeActive(m_isDropUI, false);
	    Uimgr.ShowUI(ViewCode);
	}

    //장비템
    public void ShowView(int enchant, int itemCode, int itemCount)
    {
        SetData(enchant, itemCode, itemCount);
        Myutility.SafeActive(m_isDropUI, false);
        Uimgr.ShowUI(ViewCode);
    }

    public void ShowView(int relicItemCode, int itemCount, RelicItemInfo relicInfo)
    {
		SetRelicItemData (relicItemCode, itemCount, relicInfo);
		Myutility.SafeActive (m_isDropUI, false);
	    Uimgr.ShowUI(ViewCode);
    }

	private void SetRelicItemData(int relicItemCode, int itemCount, RelicItemInfo relicInfo) {
		LoadAllDataScript database = GameMgr.Instance.Database;

		RelicItemData relicData = database.FindData<RelicItemData>(relicItemCode);
        UI2_RelicItemDetailInfo relicItemDetailInfo = m_collectItemInfo.GetRelicItemInfoView ();

		int itemGrade = relicData.GetAttribute(RelicItemData.eInt.Grade);
		int icon = relicData.GetAttribute(RelicItemData.eInt.Icon);
		
		// The owned relic's level goes to the slot icon, while the detail's level line gets
		// degree, which is fixed at 1.
		int level = relicInfo.level;
		int degree = 1;
		int wearPartIndex = Define.GetPartsIndexByCode(relicItemCode);
		TextData textData = database.FindData<TextData>(relicData.GetAttribute(RelicItemData.eInt.Text_Name));

        string displayName = textData.GetAttribute(TextData.eStr.Text1);

		relicItemDetailInfo.ItemSlot.SetMarbleViewData(icon, itemGrade, level, 0);
		relicItemDetailInfo.ItemName.SetNameWithGrade(displayName, itemGrade);

		relicItemDetailInfo.SetLevel(degree);
		relicItemDetailInfo.SetWearParts(wearPartIndex);

		relicItemDetailInfo.SetStatuse(new RelicItemStateData(relicData, relicInfo));
	}

    private void SetData(int enchant, int itemCode, int itemCount)
	{
		LoadAllDataScript database = GameMgr.Instance.Database;
		DefineEnum.eRewardItemType type = Define.ConvertRewardCodeToEnum(itemCode);
		// Kept so that UIRefresh can rebuild the same view; relic shows don't update these fields.
		_enChant = enchant;
		_itemCode = itemCode;
		_itemCount = itemCount;

		
		BasicItemDetailData detailData = new BasicItemDetailData().InitWithEnchant(GameMgr.Instance.Database, itemCode, enchant);

        UI2_ItemDetailInfo itemDetailInfo = m_collectItemInfo.GetItemInfoView();

		itemDetailInfo.SetData(detailData, null, itemCount);
	}
	
	private void Act_Close(GameObject g) {
		// Hide clears IsActiveAble before its close animation, so taps made while the view is
		// closing don't request another hide.
		if (IsActiveAble == false)
		{
			return;
		}
		
		Uimgr.HideUI(ViewCode, false);
	}
	
	public void Show() {
		if(m_view.gameObject.activeSelf) {
			return ;
		}

		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
			
		IsActiveAble = true;
	}
	
	public void Hide() {
		
		if(m_view.gameObject.activeSelf == false) {
			return ;
		}
		
		IsActiveAble = false;
		
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
		
	}
	
	private void DeActive(ActiveAnimation anim) {
		Uimgr.HideComplete(ViewCode);
		
		m_view.gameObject.SetActive(false);
	}

    public override void UIRefresh()
    {
        // Replays the last SetData values, which also calls Uimgr.ShowUI again.
        ShowView(_enChant, _itemCode, _itemCount);
    }

	public override void Back() {
		// Back goes through the same guard as the OK button.
		Act_Close(m_view.BtnOK);
	}
}
