// Kinds of items as the missions count their use (the sub code of an ITEMUSE mission): worn gear, or a gacha box (main code 9).
public static class DefineItemCode
{
    public enum eDispatchType
    {
        EQUIP = 0,
        GACHA = 1,
    }
}
