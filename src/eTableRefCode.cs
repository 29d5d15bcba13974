// Main codes of the play tables (a row's code is Myutility.ConvertCodeToInt(main code, sub code)).
public static class eTableRefCode
{
    public const int ValueData = 55;        // PlayValueData, sub code = eNewState
    public const int YachtAddData = 24;     // YachtAddData, sub code = the yacht item's sub code
}
