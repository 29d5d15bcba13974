using UnityEngine;

// The battle's buy popup (its own prefab): one item at the shop's price, closing once bought and then calling _callback
// so that the screen that opened it shows its data again.
public class UI2_ExShopPopupViewController : UI2_ShopPopupViewController
{
	public System.Action _callback;

	public void Init()
	{
		Init(true);
	}

	public void SetData(int itemCode)
	{
		ItemData data = GameMgr.Instance.Database.FindData<ItemData>(itemCode);
		DefineEnum.eCashType cashType = (DefineEnum.eCashType)data.GetAttribute(ItemData.eShort.MoneyType);
		int price = data.GetAttribute(ItemData.eInt.Price);
		if (price <= 0)
			price = 1;

		int saleRate = 0;
		int salePrice = 0;
		SYSMgr_Shop.GetShopItemPriceInfo(price, Define.GetPartsIndexByCode(itemCode), cashType, ref saleRate, out salePrice);
		SetData(itemCode, 1, cashType, salePrice);
	}

	protected override void OnBought()
	{
		if (_callback != null)
			_callback();
	}
}
