// The opponent of a VS game as the match or the invite made it known; AccID 0 while there is none.
public class VsPlayer
{
    public int AccID;
    public string NickName = string.Empty;
    public int WinPoint;
    public int Licence;
    public byte CharacterType;
    public int[] PartsCode = new int[0];

    public void UnPack()
    {
        AccID = CMsg.ReadInt();
        NickName = CMsg.ReadString();
        WinPoint = CMsg.ReadInt();
        Licence = CMsg.ReadInt();
        CharacterType = CMsg.ReadByte();
        PartsCode = new int[CMsg.ReadShort()];
        for (int i = 0; i < PartsCode.Length; i++)
            PartsCode[i] = CMsg.ReadInt();
    }

    public void Clear()
    {
        AccID = 0;
        NickName = string.Empty;
        WinPoint = 0;
        Licence = 0;
        CharacterType = 0;
        PartsCode = new int[0];
    }
}
