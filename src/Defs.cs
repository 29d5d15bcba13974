// Values the game's requests are checked against.
public static class Defs
{
    public const int API_RESULT_OK = RequestAsync.RES_OK;
}
