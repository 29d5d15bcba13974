using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The shop's lists: the cash charges on sale, and the items of the shop list (Define.MC_DATA_SHOPLIST) that the selected
// character can wear, which the level-up shop offers by the level that unlocks them.
public class SYSMgr_Shop : MonoBehaviour
{
    public List<int> m_cashShopItem = new List<int>();
    List<int> m_shopItem = new List<int>();
    byte m_characterType;

    // The price after the sale: saleRate comes in as the screen's own sale (percent) and goes out as the one applied.
    public static void GetShopItemPriceInfo(int price, int partsIndex, DefineEnum.eCashType type, ref int saleRate, out int salePrice)
    {
        // Real-money items never get a sale, and saleRate is set back to 0 so the caller shows
        // none.
        if (type == DefineEnum.eCashType.REALMONEY || saleRate <= 0)
        {
            saleRate = 0;
            salePrice = price;
            return;
        }

        // Capped at 100%. The price rounds up and is at least 1: 999 at 15% gives 849.15, which
        // becomes 850, and 100% gives 1.
        saleRate = Mathf.Min(saleRate, 100);
        salePrice = Mathf.Max(1, Mathf.CeilToInt(price * (1f - saleRate * 0.01f)));
    }

    public void SelectShopDataByCharacterType(byte characterType)
    {
        LoadAllDataScript database = GameMgr.Instance.Database;
        m_characterType = characterType;

        // Both lists are cleared first so a change of character leaves no entries from the last
        // one.
        m_cashShopItem.Clear();
        m_cashShopItem.AddRange(database.GetCodeArray(Define.MC_DATA_CASHCHARGE));

        m_shopItem.Clear();
        m_shopItem.AddRange(database.GetCodeArray<ShopItemData>(Define.MC_DATA_SHOPLIST, IsWearable));
    }

    bool IsWearable(ShopItemData shopData)
    {
        ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(shopData.GetAttribute(ShopItemData.eInt.ItemCode));
        if (itemData == null)
            return false;

        int charType = itemData.GetAttribute(ItemData.eShort.CharType);
        // CharType 0 means any character can wear the item.
        return charType == 0 || charType == m_characterType;
    }

    // The shop list's items that a shop sells: the clean shop those sold for clean points; of the others the cloth shop the
    // cloth, the gear shop the rest.
    public int[] GetListShop(UI2_ViewCode shop)
    {
        LoadAllDataScript database = GameMgr.Instance.Database;
        List<int> result = new List<int>();
        for (int i = 0, count = m_shopItem.Count; i < count; ++i)
        {
            int itemCode = database.FindData<ShopItemData>(m_shopItem[i]).GetAttribute(ShopItemData.eInt.ItemCode);
            bool clean = database.FindData<ItemData>(itemCode).GetAttribute(ItemData.eShort.MoneyType) == (short)DefineEnum.eCashType.CLEANPOINT;
            // ?: binds looser than &&, so the clean shop takes clean items. Any other view takes
            // non-clean items, cloth for Shop_Cloth and non-cloth otherwise. FindData is not
            // null-checked because IsWearable already dropped items without ItemData.
            if (shop == UI2_ViewCode.CLEANSHOP ? clean : !clean && (Define.ConvertToInvenCategoryFromCode(itemCode) == eInvenCategory.CLOTH) == (shop == UI2_ViewCode.Shop_Cloth))
                result.Add(m_shopItem[i]);
        }
        return result.ToArray();
    }

    // Buys count of itemCode for price in type's money: spends the money, puts the item into the inventory, tells the server
    // and logs it; onEnd hears whether it was bought.
    public IEnumerator BuyItem(int itemCode, int count, DefineEnum.eCashType type, int price, System.Action<bool> onEnd)
    {
        PlayerMgrScript player = GameMgr.Instance.Player;
        // Both checks run before anything is spent, so a failure here costs nothing.
        if (player.IsFullInvenAndPopup(itemCode, count) || !player.IsCheckingMoneyWithAddValue(type, -price))
        {
            if (onEnd != null) onEnd(false);
            yield break;
        }

        // The money is spent before the server hears of the item. If the request fails, the else
        // branch below adds price back.
        yield return StartCoroutine(player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.SHOP_BUY, type, -price));

        RequestAsync req;
        if (Myutility.GetMainCodeIndexByCode(itemCode) == 30)
            req = GameMgr.Instance.SysMarble.RequestMarbleAdd(GameMgr.Instance.SysMarble.AddMarble(itemCode));
        else if (Define.SeparateItemTypeByItemcode(itemCode) == SYSMgr_Inventory.eItemType.USING)
            req = GameMgr.Instance.Inventory.RequestUsingItemUpdate(GameMgr.Instance.Inventory.AddUsingItemCount(itemCode, count));
        else
            req = GameMgr.Instance.Inventory.RequestEquipItemAdd(GameMgr.Instance.Inventory.AddEquipItem(itemCode));

        int result;
        // The request is disposed once its result is read.
        using (req)
        {
            yield return NetworkManager.WaitRequest(req);
            result = req.GetResult();
        }

        // Only a successful buy is logged.
        if (result == (int)DefineEnum.eNetRequest.Success)
            NetworkManager.Request(PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.GET, PlayerMgrScript.ItemAction.BUY, itemCode, count,
                PlayerMgrScript.ConvertToGoodsSort(type), price), null);
        else
            yield return StartCoroutine(player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.SHOP_BUY, type, price));
        // Runs on failure too, after the refund, so the server gets the restored money.
        NetworkManager.Request(player.RequestUpdateUserInfo(), null);
        if (type == DefineEnum.eCashType.CLEANPOINT)
            NetworkManager.Request(player.RequestUpdateCleanPoint(), null);   // the clean points are not in the user info

        if (onEnd != null) onEnd(result == (int)DefineEnum.eNetRequest.Success);
    }

    public int[] GetListLevelupShop(int level)
    {
        LoadAllDataScript database = GameMgr.Instance.Database;
        List<int> result = new List<int>();
        for (int i = 0, count = m_shopItem.Count; i < count; ++i)
        {
            ShopItemData shopData = database.FindData<ShopItemData>(m_shopItem[i]);
            // Only items whose level equals the given level are offered, not lower ones.
            ItemData itemData = database.FindData<ItemData>(shopData.GetAttribute(ShopItemData.eInt.ItemCode));
            if (itemData.GetAttribute(ItemData.eShort.Level) == level)
                result.Add(m_shopItem[i]);
        }
        return result.ToArray();
    }
}
