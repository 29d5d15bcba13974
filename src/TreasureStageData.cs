/*
 * Wraps one row of treasure stage tuning values held in a BaseData, such as velocities, sight
 * sizes and salvage bounds, read by enum index after InitBaseData attaches the row.
 */
using UnityEngine;

public partial class TreasureStageData : IF_DataClassFunction< TreasureStageData >
{
    /// <summary>
    /// Members map to int columns 0 to 12 in declaration order; inserting a member shifts every
    /// later column, so AddBonusSalvageRate would move from 12 to 13.
    /// </summary>
    public enum eInt
    {
        Code,
        StageCode,
        BaseVelocity,
        VelocityInKrakenSightLarge,
        VelocityInKrakenSightSmall,   
        KrakenSightLarge,
        KrakenSightSmall,
        LookValueInKrakenSightLarge,
        MinusBaseLookValue,
        MinAddSalvage,
        MaxAddSalvage,
        AddBonusSalvagePercent,
        AddBonusSalvageRate
    }


    private BaseData m_data = null;


    public TreasureStageData()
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

    public void InitBaseData( BaseData p_data )
    {
        m_data = p_data;
    }

    public TreasureStageData GetThis()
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
