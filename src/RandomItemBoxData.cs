/*
 * Wraps one row of a random item box held in a BaseData, attached by InitBaseData before any
 * getter. GetItemCode draws one item code from up to ten code and rate pairs that follow Grade.
 */
using UnityEngine;

public partial class RandomItemBoxData : IF_DataClassFunction< RandomItemBoxData >, IF_GetText
{
    public enum eInt
    {
        Code,
        IconCode,
        TextCode,
        DetailTextCode,
        Grade,

        /// <summary>
        /// Pairs repeat with a stride of 2 from here: ItemCode_1 is at 5 and Rate_1 at 6, so pair i
        /// + 1 sits at 5 + 2i and 6 + 2i.
        /// </summary>
        ItemCode_1,
        Rate_1
    }

    private struct CountTable
    {
        public int min;
        public int max;
    }

    private const int MAX_TALBE = 10;

    private BaseData m_data = null;


    public RandomItemBoxData()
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

    public RandomItemBoxData GetThis()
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

    public string GetText()
    {
        return GameMgr.Instance.Database.FindData<TextData>( GetAttribute( eInt.TextCode ) ).GetAttribute( TextData.eStr.Text1 );
    }

    public int GetItemCode()
    {
        int randomValue = Random.Range( 0, 1000 );
        int sumValue    = 0;

        int itemCode    = 0;
        // Rates add up against a roll of 0 to 999: with rates 300, 500 and 200, a roll of 650
        // passes 300, falls under 800 and returns the second code. If the sum never exceeds the
        // roll, itemCode stays 0 and 0 is returned.
        for( int i = 0; i < MAX_TALBE; ++i ) 
        {
            sumValue += GetAttribute( (eInt)(eInt.Rate_1 + (i * 2)) );
            if( randomValue < sumValue ) 
            {
                itemCode = GetAttribute( (eInt)(eInt.ItemCode_1 + (i * 2)) );
                break;
            }
        }

        return itemCode;
    }
}
