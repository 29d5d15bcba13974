using System.Collections.Generic;

// A table row that the data loader fills from the attribute lists it reads.
public interface IF_InitData
{
    /// <summary>
    /// Each list holds one value type; the row takes its fields from them.
    /// </summary>
    void InitListData(List<byte> p_byteList, List<short> p_shortList, List<int> p_intList, List<uint> p_uintList, List<string> p_strList);
}
