/*
 * Wraps one row pairing a Count with a NeedGold value, held in a BaseData and read by enum index
 * after InitBaseData attaches it.
 */
using UnityEngine;

public partial class RelicRestateGoldData : IF_DataClassFunction< RelicRestateGoldData >
{
    /// <summary>
    /// Code, Count and NeedGold read int columns 0, 1 and 2; reordering them swaps which value each
    /// name returns.
    /// </summary>
    public enum eInt
    {
        Code,
        Count,
        NeedGold
    }

    private BaseData m_data = null;


    public RelicRestateGoldData()
    {

    }


    /// <summary>
    /// Each overload casts its enum to int and reads that index from the matching typed getter on
    /// the row.
    /// </summary>
    public byte GetAttribute( eByte value )
    {
        return m_data.GetByteAtrribut( (int)value );
    }

    public short GetAttribute( eShort value )
    {
        return m_data.GetShortAtrribut( (int)value );
    }

    public int GetAttribute( eInt value )
    {
        return m_data.GetIntAtrribut( (int)value );
    }

    public uint GetAttribute( eUInt value )
    {
        return m_data.GetUIntAtrribut( (int)value );
    }

    public string GetAttribute( eStr value )
    {
        return m_data.GetStringAtrribut( (int)value );
    }

    public void InitBaseData( BaseData p_data )
    {
        m_data = p_data;
    }

    public RelicRestateGoldData GetThis()
    {
        return this;
    }

    public int Code
    {
        get
        {
            return GetAttribute( eInt.Code );
        }
    }
}
