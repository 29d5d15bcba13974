/*
 * Wraps one row of treasure land drop data held in a BaseData, read by enum index after
 * InitBaseData attaches the row.
 */
using UnityEngine;

public partial class TreasureLandDropData : IF_DataClassFunction< TreasureLandDropData >
{
    public const int MAX_ITEM = 150;


    /// <summary>
    /// Code and LanType read columns 0 and 1, then DropCode_1, DropCount_1 and DropRate_1 read
    /// columns 2, 3 and 4.
    /// </summary>
    public enum eInt
    {
        Code,
        LanType,

        DropCode_1,
        DropCount_1,
        DropRate_1
    }

    private BaseData m_data = null;


    public TreasureLandDropData()
    {

    }
    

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

    /// <summary>
    /// Must run before any GetAttribute, because every overload reads through m_data.
    /// </summary>
    public void InitBaseData( BaseData p_data )
    {
        m_data = p_data;
    }

    public TreasureLandDropData GetThis()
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
