/*
 * Shows a popup listing charge products of one of two kinds. CASH lists real-money packages from
 * the shop's cash item list. GOLD lists cash-to-gold exchange entries loaded from the database.
 * ShowView fills m_cashList with product codes, sets the title, builds the drag panel with a
 * cell-fill callback and a cell-action callback, then plays the show animation. Tapping a cell
 * rebuilds the product name, asks for confirmation in a popup and hands it a CashCharge coroutine.
 * That coroutine starts a store purchase or swaps cash for gold, then syncs user info with the
 * server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_CashChargeViewController : MonoUI2, UI2_Move
{
    public enum eType
    {
        CASH,
        GOLD
    }

    #region Prefab Mapping
    public UI2_CashChargeView m_view;
    #endregion

    /// <summary>
    /// Product codes in display order; a cell's index is its position in this list.
    /// </summary>
    List<int> m_cashList;

    /// <summary>
    /// Selected by ShowView; decides pricing, naming and the CashCharge branch for every cell.
    /// </summary>
    eType m_type;

    /// <summary>
    /// Init must run before ShowView, because it creates the list that ShowView fills.
    /// </summary>
    public override void Init()
    {
        m_cashList = new List<int>();
        UIEventListener.Get(m_view.btnClose).onClick = Act;
        Myutility.SafeActive(m_view.gameObject, false);
    }


    public override bool ViewActiveSelf
    {
        get
        {
            return this.m_view.gameObject.activeSelf;
        }
    }

    public void ShowView( eType type )
    {
        // Clearing first keeps codes from a previously shown type from mixing into the new list.
        if (m_cashList.Count != 0)
            m_cashList.Clear();

        m_type = type;
        int index;
        if (type == eType.CASH)
        {
            m_cashList.AddRange(GameMgr.Instance.Shop.m_cashShopItem);
            index = 0;
        }
        else
        {
            m_cashList.AddRange( GameMgr.Instance.Database.GetCodeArray( DefineEnum.eLoadAllType.CashChangeList ) );
            index = 1;
        }

        m_view.title.text = type == eType.GOLD ? SYSMgr_Localize.GetText((int)eTextID.Gold) : SYSMgr_Localize.GetText((int)eTextID.CASH);
        SetTable();
        Show();
    }

    void SetTable()
    {
        int CelCount = m_cashList.Count;

        // The panel calls SetCashCellData to fill each cell and Act_CashItemCell when a cell is
        // tapped, both with the cell index.
        m_view.dragPanel.Init2(CelCount, SetCashCellData, Act_CashItemCell);
    }

    void SetCashCellData(GameObject item, int index)
    {
        UI2_ShopSlotCellViewController cell = item.GetComponent<UI2_ShopSlotCellViewController>();
        cell.CellIndex = index;

        LoadAllDataScript ldatabase = GameMgr.Instance.Database;

        int chargeCode = m_cashList[index];
        // The index must be within m_cashList, so the list must not change between building and
        // filling the table.
        CashChargeData chargeData = GameMgr.Instance.Database.FindData<CashChargeData>(chargeCode);

        // Every product is drawn as a level-1 RARE item with its icon from the charge data.
        int grade = (int)DefineEnum.eGradeLevel.RARE;
        int ICON_INDEX = chargeData.GetAttribute(CashChargeData.eInt.IconCode);
        
        int exp = -1;

        int level = 1;
        int Price;
        DefineEnum.eCashType priceType;
        string name;

        TextData
            textData = ldatabase.FindData<TextData>(chargeData.GetAttribute(CashChargeData.eInt.TextCode));

        if (m_type == eType.CASH)
        {
            Price = (int)chargeData.GetAttribute(CashChargeData.eUInt.Money) * 10;
            priceType = DefineEnum.eCashType.REALMONEY; // cash로 구매하는 것.

            // VIP 레벨에 따른 추가 증정치
            int addValue = 0;
            int vipLevel = GameMgr.Instance.Player.UserBasicInfo.m_vipLevel;
            if (vipLevel > 0)
            {
                // The VIP bonus row is keyed by code 78 and the VIP level, and the column comes
                // from the cell's position. For example, VIP level 2 at cell index 3 reads
                // attribute (eInt)4. A VIP level of 0 or below gives no bonus.
                VIPAddCashData addCashData = GameMgr.Instance.Database.FindData<VIPAddCashData>(Myutility.ConvertCodeToInt(78, vipLevel));
                addValue = addCashData.GetAttribute((VIPAddCashData.eInt)(1 + index));
            }

            if (addValue == 0)
            {
                name = string.Format("{0}", textData.GetAttribute(TextData.eStr.Text1));
            }
            else
            {
                // With a bonus, the name reads like "<product text> + vip 50".
                name = string.Format("{0} + vip {1}", textData.GetAttribute(TextData.eStr.Text1), addValue.ToString());
            }

            TextData PriceTextData = ldatabase.FindData<TextData>(chargeData.GetAttribute(CashChargeData.eInt.MoneyTextCode));
            // A real-money price is shown as a localized text string rather than a number.
            cell.View.SetRealPrice(PriceTextData.GetAttribute(TextData.eStr.Text1));
        }
        else
        {
            Price = (int)chargeData.GetAttribute(CashChargeData.eUInt.Money);
            priceType = DefineEnum.eCashType.CASH;
            name = string.Format("{0}", textData.GetAttribute(TextData.eStr.Text1));

            // A gold exchange shows a numeric price in cash.
            cell.View.SetPrice(priceType, 0, Price, Price, -1);
        }

        cell.View.SetLevel(level);

        cell.View.ItemSlotView.SetViewData(ICON_INDEX, grade, exp, level);

        cell.View.ItemNameView.SetNameWithGrade(name, grade);
    }

    void Act_CashItemCell( int cellIndex, int actCode )
    {
        // Taps are ignored while the view is hidden or playing its hide animation.
        if (this.IsActiveAble == false)
            return;

        // Rebuilds the same name as SetCashCellData, including the VIP bonus, so the confirmation
        // text matches the cell; both places must be changed together.
        int chargeCode = m_cashList[cellIndex];
        CashChargeData chargeData = GameMgr.Instance.Database.FindData<CashChargeData>(chargeCode);

        int Price;
        DefineEnum.eCashType priceType;
        LoadAllDataScript ldatabase = GameMgr.Instance.Database;

        TextData textData = ldatabase.FindData<TextData>(chargeData.GetAttribute(CashChargeData.eInt.TextCode));
       
        string name;
        if (m_type == eType.CASH)
        {
            Price = (int)chargeData.GetAttribute(CashChargeData.eUInt.Money) * 10;
            priceType = DefineEnum.eCashType.REALMONEY;

            // VIP 레벨에 따른 추가 증정치
            int addValue = 0;
            int vipLevel = GameMgr.Instance.Player.UserBasicInfo.m_vipLevel;
            if (vipLevel > 0)
            {
                VIPAddCashData addCashData = GameMgr.Instance.Database.FindData<VIPAddCashData>(Myutility.ConvertCodeToInt(78, vipLevel));
                addValue = addCashData.GetAttribute((VIPAddCashData.eInt)(1 + cellIndex));
            }

            if (addValue == 0)
            {
                name = string.Format("{0}", textData.GetAttribute(TextData.eStr.Text1));
            }
            else
            {
                name = string.Format("{0} + vip {1}", textData.GetAttribute(TextData.eStr.Text1), addValue.ToString());
            }
        }
        else
        {
            Price = (int)chargeData.GetAttribute(CashChargeData.eUInt.Money);
            priceType = DefineEnum.eCashType.CASH;
            name = textData.GetAttribute(TextData.eStr.Text1);
        }

        string msgFormat = SYSMgr_Localize.GetText((int)eTextID.WANT_CHARGE);
        string msg = string.Format(msgFormat, name);

        // The confirmation popup shows a WANT_CHARGE message formatted with the product name. It
        // receives a CashCharge coroutine carrying the price type, code, price and CashChipValue.
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)eTextID.NOTICE), msg, string.Empty, SYSMgr_Localize.GetText((int)eTextID.OK), SYSMgr_Localize.GetText((int)eTextID.CANCEL),
            CashCharge(priceType, chargeCode, Price, (int)chargeData.GetAttribute(CashChargeData.eUInt.CashChipValue)));
    }

    /// <summary>
    /// A real-money product calls the billing purchase with the SKU mapped from the charge code. An
    /// exchange checks both balance changes, then applies the cash deduction and the gold addition
    /// in sequence, waiting for each. Both paths then request a user info update.
    /// </summary>
    IEnumerator CashCharge(DefineEnum.eCashType type, int chargeCode, int price, int value)
    {
        if (type == DefineEnum.eCashType.REALMONEY)
        {
            // 실제 구매코드 넘겨줌
            SYSMgr_Billing.purchase(SYSMgr_Billing.GetSKUByCashCode(chargeCode));
        }
        else
        {
            // If either check fails, the coroutine ends before any money change or server update.
            if (GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.CASH, -price) == false)
                yield break;
            if (GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, value) == false)
                yield break;

            yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.GOLDSHOP_BUY, DefineEnum.eCashType.CASH, -price));
            yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.GOLDSHOP_BUY, DefineEnum.eCashType.GOLD, value));
        }

        using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            if (reqResult != NetworkLib.eResponse.SUCC)
            {
            }

        }

    }

    void Act(GameObject g)
    {
        Hide();
    }

    /// <summary>
    /// Enables input before the object becomes visible and plays the forward animation.
    /// </summary>
    public void Show()
    {
        IsActiveAble = true;
        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
    }

    public void Hide()
    {
        // Input is disabled at once, so taps during the reverse animation are ignored; DeActive
        // hides the object when the animation ends.
        IsActiveAble = false;
        ActiveAnimation.Play(
        m_view.animation,
        AnimationOrTween.Direction.Reverse,
        DeActive);
    }

    void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);
    }
    #region Page Logic
    /// <summary>
    /// Rebuilds the table from the current list without reloading codes or changing the type.
    /// </summary>
    public override void UIRefresh()
    {
        SetTable();
    }

    /// <summary>
    /// The back action behaves like pressing the close button.
    /// </summary>
    public override void Back()
    {
        Act(m_view.btnClose);
    }
    #endregion
}
