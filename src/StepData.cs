/*
 * Typed view over one step row in a BaseData; eInt.Fish1 reads the fourth int column and
 * CleanPoint1 the fourteenth, since positions count int columns only. InitBaseData must run before
 * any getter.
 */
using UnityEngine;

public partial class StepData : IF_DataClassFunction<StepData>
{
    public enum eInt : int
    {
        Code = 0,
        IconCode,
        TextCode,
        Fish1,
        Fish2,
        Fish3,
        Fish4,
        Fish5,
        Fish6,
        Fish7,
        Fish8,
        Fish9,
        Fish10,

        CleanPoint1,
        CleanPoint2,
        CleanPoint3,
        CleanPoint4,
        CleanPoint5,
        CleanPoint6,
        CleanPoint7,
        CleanPoint8,
        CleanPoint9,
        CleanPoint10,
    }
    public enum eShort : int
    {
        Parts = 0
    }

    /// <summary>
    /// Match Fish1 to Fish10 and CleanPoint1 to CleanPoint10, so fish n is eInt.Fish1 + (n - 1),
    /// e.g. n = 3 gives Fish3.
    /// </summary>
    public const int MAXFISH = 10;
    public const int MAXCLEANPOINT = 10;

    private BaseData m_data;

    public StepData() {}

    public byte GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
    public short GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
    public int GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
    public uint GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
    public string GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

    public void InitBaseData(BaseData p_data) { m_data = p_data; }
    public StepData GetThis() { return this; }
    public int Code { get { return GetAttribute(eInt.Code); } }
}
