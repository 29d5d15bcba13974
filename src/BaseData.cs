/*
 * Holds one data row as five typed arrays (byte, short, int, uint, string) and returns a value by
 * its position in the array of that type. Init, InitListData and the list constructor all copy the
 * given lists with ToArray, so the caller may clear and reuse its lists afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseData : IF_InitData
{
    private byte[] m_byteList;
    private short[] m_shortList;
    private int[] m_intList;
    private uint[] m_uIntList;
    private string[] m_strList;

    public BaseData() {	}
    public BaseData(List<byte> p_byteList, List<short> p_shortList, List<int> p_intList, List<uint> p_uintList, List<string> p_strList)
    {
        m_byteList = p_byteList.ToArray();
        m_shortList = p_shortList.ToArray();
        m_intList = p_intList.ToArray();
        m_uIntList = p_uintList.ToArray();
        m_strList = p_strList.ToArray();
    }
    /// <summary>
    /// Copies the array references only, so both objects read the same arrays.
    /// </summary>
    public BaseData(BaseData p_data)
    {
        m_byteList = p_data.m_byteList;
        m_shortList = p_data.m_shortList;
        m_intList = p_data.m_intList;
        m_uIntList = p_data.m_uIntList;
        m_strList = p_data.m_strList;
    }
    public void Init(List<byte> p_byteList, List<short> p_shortList, List<int> p_intList, List<uint> p_uintList, List<string> p_strList)
    {
        m_byteList = p_byteList.ToArray();
        m_shortList = p_shortList.ToArray();
        m_intList = p_intList.ToArray();
        m_uIntList = p_uintList.ToArray();
        m_strList = p_strList.ToArray();
    }

    /// <summary>
    /// Indexes straight into the array: an index past the end throws IndexOutOfRangeException, and
    /// any getter called before the arrays are set (default constructor without Init) throws
    /// NullReferenceException.
    /// </summary>
    public byte GetByteAtrribut(int index)
    {
        byte value = m_byteList[index];
        return value;
    }
    public short GetShortAtrribut(int index)
    {
        short value = m_shortList[index];
        return value;
    }
    public int GetIntAtrribut(int index)
    {
        int value = m_intList[index];
        return value;
    }
    public uint GetUIntAtrribut(int index)
    {
        uint value = m_uIntList[index];
        return value;
    }
    public string GetStringAtrribut(int index)
    {
        string value = m_strList[index];
        return value;
    }
    public void InitListData(List<byte> p_byteList, List<short> p_shortList, List<int> p_intList, List<uint> p_uintList, List<string> p_strList)
    {
        Init(
            p_byteList,
            p_shortList,
            p_intList,
            p_uintList,
            p_strList
            );
    }
}
