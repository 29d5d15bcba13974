/*
 * Wraps one row of jewel-box table data held in a BaseData and reads its columns by enum index.
 * InitBaseData must attach the row before any accessor runs, because every getter reads through
 * m_data. GetColorPR and GetGradePR gather consecutive rate columns into arrays, GetText resolves
 * TextCode through the TextData table, and GetOpenCount rolls a count between the row's minimum
 * and maximum.
 */
using UnityEngine;

public partial class JewelBoxData : IF_DataClassFunction< JewelBoxData >, IF_GetText
{
    /// <summary>
    /// Each member's int value counts from 0 in declaration order and is the column index passed to
    /// GetIntAtrribut, so reordering or inserting members changes the column every name reads.
    /// </summary>
    public enum eInt
    {
        Code,
        IconCode,
        TextCode,
        DetailTextCode,
        Grade,

        Red_PR,
        Green_PR,
        Blue_PR,

        Grade1_PR,
        Grade2_PR,
        Grade3_PR,
        Grade4_PR,
        Grade5_PR,
        Grade6_PR,

        Min_Count,
        Max_Count
    }

    public const int MAX_COLOR_TYPE = 3;
    public const int MAX_GRADE_TYPE = 6;

    private BaseData m_data = null;


    public JewelBoxData()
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

    public JewelBoxData GetThis()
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

    public int[] GetColorPR()
    {
        int [] colorEnchantRates = new int [MAX_COLOR_TYPE];

        colorEnchantRates[0] = GetAttribute( eInt.Red_PR );
        colorEnchantRates[1] = GetAttribute( eInt.Green_PR );
        colorEnchantRates[2] = GetAttribute( eInt.Blue_PR );

        return colorEnchantRates;
    }

    public int[] GetGradePR()
    {
        int[] gradeRate = new int[MAX_GRADE_TYPE];

        // Relies on Grade1_PR through Grade6_PR being consecutive: i = 2 reads Grade1_PR + 2,
        // which is Grade3_PR.
        for( int i = 0, count = gradeRate.Length; i < count; ++i ) 
        {
            gradeRate[i] = GetAttribute( (eInt)(eInt.Grade1_PR + i) );
        }

        return gradeRate;
    }

    public int GetOpenCount()
    {
        // The int Random.Range excludes its upper bound, so adding 1 makes Max_Count reachable:
        // Min_Count 2 and Max_Count 4 give 2, 3 or 4.
        return Random.Range( GetAttribute( eInt.Min_Count ),
                             GetAttribute( eInt.Max_Count ) + 1 );
    }
}
