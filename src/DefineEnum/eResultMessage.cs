namespace DefineEnum
{
    // The result byte that leads a billing answer.
    public enum eResultMessage
    {
        MSG_FAIL = RESULT.FAIL,
        MSG_SUCCESS = RESULT.SUCCESS,
    }
}
