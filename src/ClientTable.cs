// The client-side tables of the treasure mode, by their main codes.
public static class ClientTable
{
    public enum eTableID
    {
        Client_ReefObject = Define.MC_DATA_REEF_TRANS,
        Client_TreasurePosition = Define.MC_DATA_TREASURE_OBJ_POSITION,
    }
}
