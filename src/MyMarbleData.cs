/*
 * Holds one marble's ID, code and experience, and copies them from another instance. It also
 * writes them to and reads them from CMsg, where UnPack must read long, int, int in the order Pack
 * writes them.
 */
using UnityEngine;

public class MyMarbleData : IF_GetID {
    /// <summary>
    /// id값. 1,2,3...이렇게 증가하는값
    /// </summary>
    public long ID;
    public int code;
    /// <summary>
    /// 잘할수록 증가.
    /// </summary>
    public int exp;
    /// <summary>
    /// 장착여부. true 이면 장착 false면 안장착상태
    /// </summary>
    public bool isEquip;
    public MyMarbleData(MyMarbleData marble) {
        if(marble == null) {
            // On null the fields keep their default value of zero.
            new MyMarbleData();
        }
        else {
            // isEquip is not copied, so the copy starts with it false.
            ID = marble.ID;
            code = marble.code;
            exp = marble.exp;
        }
    }
    public MyMarbleData() {
        ID = 0;
        code = 0;
        exp = 0;
    }
    #region IF_GetID
    long IF_GetID.ID {
        get {
            return ID;
        }
    }
    #endregion
    #region C#Network
    public void Pack() {
        CMsg.Write(ID);
        CMsg.Write(code);
        CMsg.Write(exp);
    }
    public MyMarbleData UnPack() {
        ID = CMsg.ReadLong();
        code = CMsg.ReadInt();
        exp = CMsg.ReadInt();
        return this;
    }
    #endregion
}
