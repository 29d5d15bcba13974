namespace UserInfo
{
    // The result of a request (RequestAsync.GetResult).
    public enum eNetworkResult
    {
        OK = RequestAsync.RES_OK,
    }
}
