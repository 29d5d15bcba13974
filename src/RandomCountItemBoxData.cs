/*
 * Wraps one row of a random-count item box held in a BaseData, which InitBaseData must attach
 * before any getter. GetOpenCount first rolls whether the special count tables apply, then picks
 * one of five min and max tables by weight and rolls a count inside it.
 */
using UnityEngine;

public partial class RandomCountItemBoxData : IF_DataClassFunction< RandomCountItemBoxData >, IF_GetText
{
    public enum eInt
    {
        Code,
        IconCode,
        TextCode,
        DetailTextCode,
        Grade,

        ItemCode,

        Special_PR,

        /// <summary>
        /// Normal tables sit at indices 7 to 21 as five min, max and weight triples with a stride
        /// of 3.
        /// </summary>
        N_MIN_Count,
        N_MAX_Count,
        N_GET_PR,

        /// <summary>
        /// Evaluates to 7 + 5 × 3 = 22, so the special tables follow the normal block at 22 to 36
        /// with the same stride.
        /// </summary>
        S_MIN_Count = N_MIN_Count + (NORMAL_COUNT * 3),
        S_MAX_Count,
        S_GET_PR,
    }

    private struct CountTable
    {
        public int min;
        public int max;
    }

    private const int MAX_TALBE = 5;

    public const int NORMAL_COUNT  = 5;
    public const int SPECAIL_COUNT = 5;

    private BaseData m_data = null;


    public RandomCountItemBoxData()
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

    public RandomCountItemBoxData GetThis()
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

    public int GetOpenCount()
    {
        int specialChance = GetAttribute( eInt.Special_PR );

        // Special_PR is out of 1000: a value of 50 beats a roll of 0 to 999 in 50 cases, a 5%
        // chance, and 0 never picks the special tables.
        int specialRandom = Random.Range( 0, 1000 );
        CountTable[] tables = new CountTable[5];
        int[]        probs  = new int       [5];
        if( specialChance > specialRandom ) 
        {
            for( int i = 0, count = tables.Length; i < count; ++i ) 
            {
                // Table i reads the triple i × 3 past the first: for special tables, i = 2 reads
                // indices 28, 29 and 30.
                tables[i].min = GetAttribute( eInt.S_MIN_Count + (i * 3) );
                tables[i].max = GetAttribute( eInt.S_MAX_Count + (i * 3) );

                probs [i] = GetAttribute( eInt.S_GET_PR + (i * 3) );
            }
        }
        else 
        {
            for( int i = 0, count = tables.Length; i < count; ++i ) 
            {
                tables[i].min = GetAttribute( eInt.N_MIN_Count + (i * 3) );
                tables[i].max = GetAttribute( eInt.N_MAX_Count + (i * 3) );

                probs[i] = GetAttribute( eInt.N_GET_PR + (i * 3) );
            }
        }

        // Myutility.GetSelect receives the five weights, and its return value picks the table.
        CountTable table = tables[Myutility.GetSelect( probs )];
        
        // Adding 1 makes max inclusive, because the int Random.Range excludes its upper bound.
        return Random.Range( table.min, (table.max + 1) );
    }
}
