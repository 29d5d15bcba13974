/*
 * Typed view over one item row held in a BaseData; enum values cast to int pick the position
 * within the matching typed array, so eShort.Grade is the fourth short column. A row is attached
 * in the constructor or later through InitBaseData, which FindData uses.
 */
using UnityEngine;

public partial class ItemData : IF_DataClassFunction<ItemData>
{
    public enum eInt
    {
        Code = 0,
        IconCode,
        TextCode,
        Price,
        NextItemCode,

        OptionCode,
        ATK,
        Tention_ATK,
        Swing_ATK,
        LuckPoint,
        BigFish,
        CRI,
        AddMaxDist,
        Tast,
        HeadOP,
        TPOP,
        GlovesOP,
        ShooseOP,
        RodOP,
        ReelOP
    }
    public enum eShort
    {
        Obj_Firtst,
        Obj_Second,
        CharType,
        Grade,
        Licence,
        Level,
        MaxEnchant,
        MoneyType,
        Etc,
        IsSocket
    }

    public const int MAXSTATECOUNT = 3 ;

    private BaseData m_data;

    public 	ItemData(){}
    /// <summary>
    /// With the parameterless constructor no row is attached, and every getter throws
    /// NullReferenceException until InitBaseData runs.
    /// </summary>
    public ItemData(BaseData p_data){m_data = p_data;}

    public byte GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
    public short GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
    public int GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
    public uint GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
    public string GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

    public void InitBaseData(BaseData p_data) { m_data = p_data; }
    public ItemData GetThis() { return this; }
    public int Code { get { return GetAttribute(eInt.Code); } }
}
