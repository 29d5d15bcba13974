/*
 * Ties a RequestAsync to the time it was sent and forwards code matching and reply completion to
 * that request.
 */
using UnityEngine;

public class WaitRequest
{

    const int WAITTIME = 7;

    public RequestAsync _req;
    public float _sendTimeSec;

    public WaitRequest(RequestAsync req, float sendTimeSec)
    {
        _req = req;
        _sendTimeSec = sendTimeSec;
    }

    /// <summary>
    /// Returns false for any time given, so no resend is signalled from here.
    /// </summary>
    public bool IsReSend(float currentTimeSec)
    {
        return false;
    }


    public bool IsCompare(int commandCode, int subCode)
    {
        return _req.IsCompareCode( commandCode, subCode );
    }

    public bool CheckCompleteProcess(ProtocolMsg receiveMsg)
    {
        return _req.CheckCompleteProcess(receiveMsg);
    }
}
