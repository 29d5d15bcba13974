/*
 * Shows one reward of a given type inside a prefab. Each currency-like reward has its own child
 * element with a TEXT label, and items, marbles and relics share one item slot view. SetReward
 * runs Init on its first call, hides every element, then turns on and fills only the one matching
 * the type, so at most one element stays visible after each call.
 */
using UnityEngine;

public class UI2_Reward : UI_VersionPrefab
{
    /// <summary>
    /// Pairs a child root object with the UILabel found under it at path TEXT, so a reward element
    /// can be toggled and labelled through one handle.
    /// </summary>
    class UILabelStruct
    {
        GameObject root;
        UILabel lbtext;

        public UILabelStruct(GameObject g)
        {
            this.root = g;
            lbtext = Myutility.FindChildrenByPath<UILabel>(this.root, "TEXT");
        }
        public void SetText(string text)
        {
            lbtext.text = text;
        }
        public void SetActive(bool state)
        {
            Myutility.SafeActive(root, state);
        }
    }

    UILabelStruct uiCash;
    UILabelStruct uiClean;
    UILabelStruct uiNormalCoupon;
    UILabelStruct uiPrimumCoupone;
    UILabelStruct uiExp;
    UILabelStruct uiGold;
    UILabelStruct uiStamina;
    UI2_ItemSlotView uiItemslot;

    /// <summary>
    /// Set by Init; SetReward checks it so the child lookups happen only on the first call.
    /// </summary>
    bool isInit = false;
	
	public void Init()
	{
        uiCash = new UILabelStruct(GetUI("CASH"));
        uiClean = new UILabelStruct(GetUI("CLEAN"));
        uiNormalCoupon = new UILabelStruct(GetUI("NORMALCOUPON"));
        uiPrimumCoupone = new UILabelStruct(GetUI("PREMIUMCOUPON"));
        uiExp = new UILabelStruct(GetUI("EXP"));
        uiGold = new UILabelStruct(GetUI("GOLD"));
        uiStamina = new UILabelStruct(GetUI("STAMINA"));
        uiItemslot = GetUI<UI2_ItemSlotView>("ITEM");

        // Only the item slot and the normal coupon element are passed to
        // Myutility.SetActiveParent, each after a null check.
        if (uiItemslot != null)
            Myutility.SetActiveParent(uiItemslot.gameObject, true, true);

        if (GetUI("NORMALCOUPON") != null)
            Myutility.SetActiveParent(GetUI("NORMALCOUPON"), true, true);

        isInit = true;
	}
	
	public void SetReward( DefineEnum.eRewardItemType type, int iconCode, int grade, int count )
	{
        if (isInit == false)
            Init();

        // Everything is reset first so a reward shown by an earlier call does not stay visible
        // when the type changes.
        uiCash.SetActive(false);
        uiClean.SetActive(false);
        uiNormalCoupon.SetActive(false);
        uiPrimumCoupone.SetActive(false);
        uiExp.SetActive(false);
        uiGold.SetActive(false);
        uiStamina.SetActive(false);
        uiItemslot.SetActive(false);

        if (type == DefineEnum.eRewardItemType.NONE)
            return;

        // A zero count leaves every element hidden, the same as NONE.
        if (count == 0)
            return;

        switch (type)
        {
            case DefineEnum.eRewardItemType.GOLD:
                uiGold.SetActive(true);
                // The #,0 format adds group separators and drops decimals, so 12345 becomes 12,345
                // under a culture whose group separator is a comma.
                uiGold.SetText(count.ToString("#,0"));
                break;
            case DefineEnum.eRewardItemType.CASH:
                uiCash.SetActive(true);
                uiCash.SetText(count.ToString("#,0"));
                break;
            case DefineEnum.eRewardItemType.CLEANPOINT:
                uiClean.SetActive(true);
                uiClean.SetText(count.ToString("#,0"));
                break;
            case DefineEnum.eRewardItemType.STAMINA:
                uiStamina.SetActive(true);
                uiStamina.SetText(count.ToString("#,0"));
                break;
            case DefineEnum.eRewardItemType.EXP:
                uiExp.SetActive(true);
                uiExp.SetText(count.ToString("#,0"));
                break;
            case DefineEnum.eRewardItemType.NOMARLCOUPON:
                uiNormalCoupon.SetActive(true);
                // Coupons show a multiplier instead of a grouped number, so count 3 becomes x3.
                uiNormalCoupon.SetText(string.Format("x{0}", count));
                break;
            case DefineEnum.eRewardItemType.PREMIUMCOUPON:
                uiPrimumCoupone.SetActive(true);
                uiPrimumCoupone.SetText(string.Format("x{0}", count));
                break;
            case DefineEnum.eRewardItemType.MARBLE:
                uiItemslot.SetActive(true);
                // Marbles and relics go through SetMarbleViewData with 1 as the third argument,
                // while the default branch uses SetViewData with 0; every item-slot branch clears
                // socket data.
                uiItemslot.SetMarbleViewData(iconCode, grade, 1, count);
                uiItemslot.SetSocketData(null);
                break;
            case DefineEnum.eRewardItemType.RELICITEM:
                uiItemslot.SetActive(true);
                uiItemslot.SetMarbleViewData(iconCode, grade, 1, count);
                uiItemslot.SetSocketData(null);
                break;
            // LICENCE leaves every element hidden.
            case DefineEnum.eRewardItemType.LICENCE:
                break;
            // Any other type is shown as a plain item in the item slot, from iconCode and grade.
            default:
                uiItemslot.SetActive(true);
                uiItemslot.SetViewData(iconCode, grade, 0, count);
                uiItemslot.SetSocketData(null);
                break;
        }
	}
}
