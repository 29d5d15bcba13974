/*
 * Typed view over one fish row held in a BaseData: each enum value is cast to an int and used as
 * the position within the matching typed array, so eInt.Code reads the first int column. A row
 * must be attached with InitBaseData, as FindData does, before any getter or property is read.
 */
using UnityEngine;

public partial class FishBaseData : IF_DataClassFunction<FishBaseData>, IF_AssetbundleData
{
    /// <summary>
    /// Equals the count of NoteGradeCode1 to NoteGradeCode5.
    /// </summary>
    public const int MaxNoteGrade = 5;
    public enum eInt
    {
        Code = 0,
        IconCode,
        TextCode,
        HP,
        BasicWeight,
        IncreaseWeight,
        GetEXP,
        NoteGradeCode1,
        NoteGradeCode2,
        NoteGradeCode3,
        NoteGradeCode4,
        NoteGradeCode5,
        Level,
        Taste,
        Species
    }
    public enum eShort
    {
        Obj_Firtst,
        Obj_Second,
        Type,
        Live,
        BasicLength,
        IncreaseLength
    }
    public enum eUInt
    {
        SellGold,
        GetPoint
    }

    private BaseData m_data;

    public FishBaseData() { }

    public byte GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
    public short GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
    public int GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
    public uint GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
    public string GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

    public void InitBaseData(BaseData p_data) { m_data = p_data; }
    public FishBaseData GetThis() { return this; }
    public int Code { get { return GetAttribute(eInt.Code); } }

    public string GetTextData()
    {
        // Resolves a second row: TextCode is looked up as a TextData in the shared database and
        // its Text1 string is returned.
        return GameMgr.Instance.Database.FindData<TextData>(this.GetAttribute(eInt.TextCode)).GetAttribute(TextData.eStr.Text1);
    }
    public string AssetBundleName
    {
        get { return Myutility.GetResourceName("CA", (int)GetAttribute(eShort.Obj_Firtst)); }
    }
}
