// What a request's callback answers (RequestAsync.GetResult).
public static class NetworkLib
{
    public static class eResponse
    {
        public const int SUCC = RequestAsync.RES_OK;
    }
}
