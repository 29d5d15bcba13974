/*
 * Typed view over one map row held in a BaseData; enum values cast to int give the position in the
 * matching typed array, so eShort.SceneIndex is the first short column. InitBaseData must attach a
 * row before any getter, property or GetTextData runs.
 */
using UnityEngine;

public partial class MapData : IF_DataClassFunction<MapData>, IF_AssetbundleData
{
    /// <summary>
    /// Equals the count of Step1 to Step5.
    /// </summary>
    public const int STEPMAX = 5;
    public enum eInt
    {
        Code = 0,
        IconCode,
        TextCode,
        Step1,
        Step2,
        Step3,
        Step4,
        Step5,
        DifficultCode,
        DetailText,
        ReCoMinLevel,
        ReCoMaxLevel,
        BGM,
        FEVERFISHCODE,
        LockState,
    }
    public enum eShort
    {
        SceneIndex = 0,
        UnderSceneIndex,
        Type,
        Licenece,
        Level,
        UseStamina,
    }
    
    private BaseData m_data;

    public MapData() { }

    public byte GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
    public short GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
    public int GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
    public uint GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
    public string GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

    public void InitBaseData(BaseData p_data) { m_data = p_data; }
    public MapData GetThis() { return this; }
    public int Code { get { return GetAttribute(eInt.Code); } }

    public string GetTextData()
    {
        // Looks up TextCode as a TextData in the shared database and returns its Text1.
        return GameMgr.Instance.Database.FindData<TextData>(this.GetAttribute(eInt.TextCode)).GetAttribute(TextData.eStr.Text1);
    }
    public string AssetBundleName
    {
        // Name comes from the DA prefix and the scene index.
        get { return Myutility.GetResourceName("DA", (int)this.GetAttribute(eShort.SceneIndex)); }
    }
}
