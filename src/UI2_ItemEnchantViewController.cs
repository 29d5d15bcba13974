/*
 * Runs the equipment enchant window for one inventory item id. SetData fills the detail panel with
 * current stats, a preview at the next enchant level and both prices. Clicks reach Act, which
 * ignores them unless Show has set IsActiveAble. A normal enchant starts EnchantRoutine at once,
 * while a special one waits for a confirmation popup. The routine charges the price, updates the
 * server, rolls for success, plays the effect and refills the panel. Hide blocks input, refreshes
 * the inventory info popup and deactivates the view when its reverse animation ends.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class UI2_ItemEnchantViewController : MonoUI2, UI2_Move {

    [SerializeField]
    UI2_ItemEnchantView m_view;

    [SerializeField]
    GameObject m_effectView;

    [SerializeField]
    UI2_ItemSlotView _success_effectItemSlots;

    [SerializeField]
    UI2_ItemSlotView _fail_effectItemSlots;

    [SerializeField]
    UI2_ItemInfoPopupViewController m_infoViewController;

    public UI2_ItemInfoPopupViewController InfoViewController
    {
        set { m_infoViewController = value; }
    }


    /// <summary>
    /// Id of the item shown; set by SetData and read by EnchantRoutine and UIRefresh.
    /// </summary>
    long m_itemID;

    public override void Init()
    {
        UIEventListener.Get(m_view.BtnClose).onClick = new UIEventListener.VoidDelegate(Act);
        UIEventListener.Get(m_view.BtnNormalEnchant).onClick = new UIEventListener.VoidDelegate(Act);
        UIEventListener.Get(m_view.BtnSpecialEnchant).onClick = new UIEventListener.VoidDelegate(Act);

        m_effectView.SetActive(false);
        m_view.gameObject.SetActive(false);

        // Replaces any serialized reference, or one set through InfoViewController, with the
        // inventory controller's popup, which Hide refreshes.
        m_infoViewController = Uimgr.GetUIController<UI2_InventoryViewController>(UI2_ViewCode.Inventory).InfoPopupViewController;

        this.ViewCode = UI2_ViewCode.ITEMENCHANT;
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }



    /// <summary>
    /// One click handler for all three buttons, picked by comparing the sender. Back also routes
    /// through here, so it too is ignored while IsActiveAble is false.
    /// </summary>
    void Act(GameObject g)
    {
        // 뷰가 활성화된 경우에만 호출하도록 예외처리
        if (IsActiveAble == false)
        {
            return;
        }


        if (g == m_view.BtnClose)
        {
            Act_Close(g);
        }

        else if (g == m_view.BtnNormalEnchant)
        {
            Act_Enchant(g);
        }

        else if (g == m_view.BtnSpecialEnchant)
        {
            Act_Enchant(g);
        }

    }



    void Act_Close(GameObject g)
    {
        Uimgr.HideUI(this.ViewCode, false);
    }

    void Act_Enchant(GameObject g)
    {
        if (g == m_view.BtnSpecialEnchant)
        {
            // Only the center button has a callback, SpecialEnchant; the right callback is null.
            UI_PopupMgr.CreatePopup(
             SYSMgr_Localize.GetText(1316), //title
             SYSMgr_Localize.GetText(1380), //special enchant text
             SYSMgr_Localize.GetText(1014), //left button
             SYSMgr_Localize.GetText(1032), // right button
             SYSMgr_Localize.GetText(1424), // center button
             SpecialEnchant, // middle callback
             null, // right callback
             0);
        }

        if (g == m_view.BtnNormalEnchant)
        {
            // The normal enchant skips confirmation; ActComplete is handed to TaskCoroutine
            // together with the routine.
            TaskCoroutine.StartCoroutine(this, ActComplete, EnchantRoutine(true));
        }

    }

    void SpecialEnchant()
    {
        StartCoroutine(EnchantRoutine(false));
    }

    /// <summary>
    /// isNormal selects gold and the discounted total from Calculate_EnchantPrice; otherwise it
    /// selects cash and the special price.
    /// </summary>
    IEnumerator EnchantRoutine(bool isNormal)
    {
        InventoryItemData invenData = GameMgr.Instance.Inventory.FindItemByID(m_itemID, SYSMgr_Inventory.eItemType.EQUIP);

        LoadAllDataScript databank = GameMgr.Instance.Database;

        ItemData itemData = databank.FindData<ItemData>(invenData.item_code);

        int enchantCount = invenData.enchantCount;

        int itemPrice = itemData.GetAttribute(ItemData.eInt.Price);

        bool isCash = ((itemData.GetAttribute(ItemData.eShort.MoneyType) == 1) ? true : false);

        int price = 0;
        DefineEnum.eCashType type;

        //일반 강화
        if (isNormal)
        {
            type = DefineEnum.eCashType.GOLD;
            EnchantPriceResult disCount = GameMgr.Instance.Inventory.Calculate_EnchantPrice(enchantCount, isCash, itemPrice);
            //할인적용된 강화가격을 가져온다.

            price = disCount._totalPrice;
        }

        else //특별강화
        {
            type = DefineEnum.eCashType.CASH;
            price = Define.SYS_ENCHNATSUPER_MONEY(enchantCount, isCash, itemPrice);
            // For example, a computed 1,500,000 is charged as 1,000,000, and anything below
            // SYS_ENCHANTSUPER_MINMONEY is raised to it.
            price = Mathf.Clamp(price, Define.SYS_ENCHANTSUPER_MINMONEY, 1000000);
        }


        // Both the check and the charge use the negative price; if the check fails the routine
        // ends with nothing changed.
        if (GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(type, -price))
        {
            //비용차감
            yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.ENCHANT, type, -price));

            //유저 정보 업데이트
            using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();

                if (reqResult != 1)
                {

                }
            }


            // The charge and user info update happen before the success roll, so the price is paid
            // whether or not the enchant succeeds.
            bool success = false;

            //강화 성공여부를 알아온다.
            if (GameMgr.Instance.Inventory.IsSucessEnchant(isNormal, enchantCount, m_itemID))
            {
                //강화 횟수를 1증가시킨다
                success = true;
                // The item update request is sent only on success, and SetAllOptionSetup runs
                // after its reply.
                using (RequestAsync reqAsync = GameMgr.Instance.Inventory.RequestEquipItemUpdate(m_itemID))
                {
                    yield return NetworkManager.WaitRequest(reqAsync);
                    int reqResult = reqAsync.GetResult();

                    if (reqResult != 1)
                    {

                    }
                }

                GameMgr.Instance.Player.SetAllOptionSetup();

            }

            //이펙트 선택
            m_effectView.GetComponent<UIObjectSelect>().SetSelect((success) ? 1 : 0);
            // Selection 1 is the success effect and 0 the failure effect. It stays up 2 seconds
            // before the sound plays, then two half-second waits follow, 3 seconds in all before
            // it is hidden.
            m_effectView.SetActive(true);

            //이펙트 플레이
            yield return new WaitForSeconds(2.0f);

            //강화 사운드 (성공, 실패)
            int soundID = success ? AudioConstants.GetSoundID(AudioConstants.eEffect.ENCHANT_SUCCESS) : AudioConstants.GetSoundID(AudioConstants.eEffect.ENCHANT_FAIL01);
            SYSMgr_Audio.Instance.PlaySound(soundID, this.gameObject.GetInstanceID());

            //연출시간을 위해 0.5초가 소모된다.
            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(0.5f);

            //이펙트 숨김
            m_effectView.SetActive(false);

            //최대강화까지 도달했으면, 창을 닫는다.
            if (success == true && enchantCount + 1 >= itemData.GetAttribute(ItemData.eShort.MaxEnchant))
            {
                // enchantCount holds the value before this attempt: with 9 and MaxEnchant 10, a
                // success reaches 10 and the window closes.
                Uimgr.HideUI(this.ViewCode, false);
            }

            // Reloads from the inventory so the panel and prices reflect the new enchant level.
            SetData(m_itemID);

        }

        yield break;
    }


    public void ShowView(long itemID)
    {
        SetData(itemID);

        // 연출효과 애니메이션 후 보여줘야해서 바로 Show로 넘어가지 않았음
        Uimgr.ShowUI(this.ViewCode, null);

    }


    /// <summary>
    /// Stores itemID before the lookup, so an id missing from equipment still becomes the one
    /// UIRefresh reloads. Two ItemStateData are built, at enchant and at enchant + 1, giving each
    /// stat row its current and preview values. The effect item slots get the current enchant.
    /// </summary>
    void SetData(long itemID)
    {

        m_itemID = itemID;

        var invenMgr = GameMgr.Instance.Inventory;

        InventoryItemData invenData = invenMgr.FindItemByID(itemID, SYSMgr_Inventory.eItemType.EQUIP);

        if (invenData == null)
        {
            return;
        }

        LoadAllDataScript databank = GameMgr.Instance.Database;

        ItemData itemData = databank.FindData<ItemData>(invenData.item_code);



        int iconCode = itemData.GetAttribute(ItemData.eInt.IconCode);
        int grade = itemData.GetAttribute(ItemData.eShort.Grade);
        int enchant = invenData.enchantCount;
        int enchantMax = itemData.GetAttribute(ItemData.eShort.MaxEnchant);
        int remainCount = invenData.remainCount;

        int level = itemData.GetAttribute(ItemData.eShort.Level);
        int parts = Define.GetPartsIndexByCode(invenData.item_code);

        int itemPrice = itemData.GetAttribute(ItemData.eInt.Price);
        int itemMoneyType = itemData.GetAttribute(ItemData.eShort.MoneyType);

        // 텍스트데이터
        TextData textData = databank.FindData<TextData>(itemData.GetAttribute(ItemData.eInt.TextCode));
        string itemName = textData.GetAttribute(TextData.eStr.Text1);

        // 옵션 데이터
        OptionData optionData = databank.FindData<OptionData>(itemData.GetAttribute(ItemData.eInt.OptionCode));



        // 아이템 슬롯 뷰에 데이터 셋팅
        m_view.ItemDetailInfo.ItemSlot.SetViewData(iconCode, grade, enchant, remainCount);
        // 아이템 정보에 데이터 셋팅

        m_view.ItemDetailInfo.ItemName.SetNameWithGrade(itemName, grade);
        m_view.ItemDetailInfo.SetLevel(level);
        m_view.ItemDetailInfo.SetWearParts(parts);
        m_view.ItemDetailInfo.SetStatuseWithEnchant(new ItemStateData(itemData, optionData, enchant), new ItemStateData(itemData, optionData, enchant + 1));




        // Price
        UI2_Price priceNormal = Myutility.FindChildrenByPath<UI2_Price>(m_view.BtnNormalEnchant, "PRICE/PREFAB_PRICE_1");
        UI2_Price priceSpecial = Myutility.FindChildrenByPath<UI2_Price>(m_view.BtnSpecialEnchant, "PRICE/PREFAB_PRICE_1");

        bool isCash = ((itemMoneyType == 1) ? true : false);

        EnchantPriceResult normal = invenMgr.Calculate_EnchantPrice(enchant, isCash, itemPrice);
        priceNormal.SetPrice(0, normal._totalPrice);

		// The discount label appears only for a positive _disCountPrice, formatted into localized
		// text.
		if(normal._disCountPrice > 0)
		{
			m_view.DisCountPrice.gameObject.SetActive(true);
			m_view.DisCountPrice.SetData(string.Format(SYSMgr_Localize.GetText(2050),normal._disCountPrice));
		}
		else
		{
			m_view.DisCountPrice.gameObject.SetActive(false);
		}

        
        // Uses the same formula, inputs and clamp as EnchantRoutine, so the price shown matches
        // the price charged for unchanged data.
        int special = Define.SYS_ENCHNATSUPER_MONEY(enchant, isCash, itemPrice);
        special = Mathf.Clamp(special, Define.SYS_ENCHANTSUPER_MINMONEY, 1000000);

        priceSpecial.SetPrice(1, special);


        _success_effectItemSlots.SetViewData(iconCode, grade, enchant, remainCount);
        _fail_effectItemSlots.SetViewData(iconCode, grade, enchant, remainCount); 

    }

    /// <summary>
    /// Returns early if the view is already shown. Otherwise it activates the view, starts the
    /// forward animation and then allows clicks.
    /// </summary>
    public void Show()
    {
        // 이미 보여지고 있는 경우에는 넘어감
        if (m_view.gameObject.activeSelf == true)
        {
            return;
        }

        this.gameObject.SetActive(true);
        m_view.gameObject.SetActive(true);

        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);

        IsActiveAble = true;

    }

    /// <summary>
    /// Input is cut before the reverse animation, so clicks during it are ignored; DeActive runs
    /// when the animation ends.
    /// </summary>
    public void Hide()
    {
        // 사라져있는 상태라면 넘어간다
        if (m_view.gameObject.activeSelf == false)
        {
            return;
        }


        IsActiveAble = false;

        m_infoViewController.Reflesh();

        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    /// <summary>
    /// Hides the view and reports the finished hide to Uimgr.
    /// </summary>
    void DeActive( ActiveAnimation anim )
    {
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(this.ViewCode);
    }

    /// <summary>
    /// Rebuilds everything from the stored id.
    /// </summary>
    public override void UIRefresh()
    {
        SetData(m_itemID);
    }


    public override void Back()
    {
        Act(m_view.BtnClose);
    }
}
