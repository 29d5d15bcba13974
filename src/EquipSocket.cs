using UnityEngine;

public class EquipSocket {
    /// <summary>
    /// 구슬 파레트의 색갈갯수
    /// </summary>
    private const int COLORMAX = 3;
    /// <summary>
    /// id. 1023(S) 310(G) 20(T)
    /// </summary>
    public long ID;
    public long equipID;
    /// <summary>
    /// 1,2,3 셋중 하나
    /// </summary>
    public int count;
    /// <summary>
    /// 0,1,2,3 이 셋중하나. 0은 3가지 다른색 1이면 다 blue 이런식
    /// </summary>
    public int[] color;
    /// <summary>
    /// 장착되어진 구슬의 ID값
    /// </summary>
    public long[] marbleID;
    public EquipSocket() {
        color = new int[COLORMAX];
        marbleID = new long[COLORMAX];
    }
    #region net
    /// <summary>
    /// Fields are read in the same order and widths that Pack writes them, so any change must be
    /// made in both methods.
    /// </summary>
    public EquipSocket UnPack() {
        ID = CMsg.ReadLong();
        equipID = CMsg.ReadLong();
        count = CMsg.ReadInt();
        // This always reads COLORMAX entries into the arrays made by the constructor, whatever
        // count holds.
        for(int i = 0, iend = color.Length; i <iend; ++i) {
            color[i] = CMsg.ReadInt();
        }
        for(int i = 0, iend = marbleID.Length; i < iend; ++i) {
            marbleID[i] = CMsg.ReadLong();
        }
        return this;
    }
    public void Pack() {
        CMsg.Write(ID);
        CMsg.Write(equipID);
        CMsg.Write(count);
        for(int i = 0, iend = color.Length; i < iend; ++i) {
            CMsg.Write(color[i]);
        }
        for(int i = 0, iend = marbleID.Length; i < iend; ++i) {
            CMsg.Write(marbleID[i]);
        }
    }
    #endregion
}
