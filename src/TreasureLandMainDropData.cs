/*
 * Wraps one row of main treasure land drops held in a BaseData; after InitBaseData attaches the
 * row, GetItemList gathers its nonzero drop codes.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TreasureLandMainDropData : IF_DataClassFunction< TreasureLandMainDropData >
{
    public enum eInt
    {
        Code,
        LandType,

        /// <summary>
        /// Column 2; the eighteen drop codes read by GetItemList run from here to column 19.
        /// </summary>
        DropCode_1
    }

    private BaseData m_data = null;
    private const int MAXITEM_COUNT = 18;


    public TreasureLandMainDropData()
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

    public TreasureLandMainDropData GetThis()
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

    public int[] GetItemList()
    {
        List<int> list = new List<int>();
        // Columns holding 0 are skipped, so codes 101, 0 and 205 followed by zeros give {101,
        // 205}; an all-zero row returns an empty array.
        for( int i = 0, count = MAXITEM_COUNT; i < count; ++i ) 
        {
            int value = GetAttribute( (eInt)(eInt.DropCode_1 + i) );

            if( value == 0 ) 
                continue;

            list.Add( value );
        }

        return list.ToArray();
    }
}
