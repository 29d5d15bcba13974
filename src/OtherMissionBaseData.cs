/*
 * Wraps one row of mission data held in a BaseData; InitBaseData must attach the row before any
 * getter, because each one reads from m_data. GetText looks the row's TextCode up in the TextData
 * table and returns its Text1 string.
 */
using UnityEngine;

public partial class OtherMissionBaseData : IF_DataClassFunction< OtherMissionBaseData >, IF_GetText
{
    /// <summary>
    /// Member values 0, 1 and 2 are the int column indices the row is read at, so their order must
    /// match the data.
    /// </summary>
    public enum eInt
    {
        Code,
        TextCode,
        CompleteCode
    }

    private const int MAX_TALBE = 10;

    private BaseData m_data = null;


    public OtherMissionBaseData()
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

    public OtherMissionBaseData GetThis()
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
}
