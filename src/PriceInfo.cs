  /*
   * Pairs a price amount with its cash type; the default constructor gives zero priced in GOLD.
   */
  using UnityEngine;

  public class PriceInfo
  {
    public PriceInfo()
    {
      _price = 0;
      _type = DefineEnum.eCashType.GOLD;
    }

    public PriceInfo(int price, DefineEnum.eCashType type)
    {
      _price = price;
      _type = type;
    }

    public DInt _price;

    public DefineEnum.eCashType _type;
  }
