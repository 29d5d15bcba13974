// Main code indexes of the items that a drop can give.
public enum eItemMain
{
    GODL = Define.MC_DATA_GOLDCHARGE,
}
