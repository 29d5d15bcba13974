/*
 * Models one request-response exchange with a server and keeps a static queue of pending requests
 * shared by every instance. SendAsync builds a request and enqueues it: init requests go to the
 * front and the rest to the back. PeekRequest takes the first match for a server type. GetSendMsg
 * stamps the send time and returns the payload. When a reply arrives, CheckCompleteProcess matches
 * it and marks the request complete, which ends the Wait coroutine. GetResult then runs the
 * callback, or returns 1 if there is none, and the static counters raised in Wait are lowered
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RequestAsync : System.IDisposable
{
    float m_doChekTime;
    int m_repeatCount;

    MsgCompleteType msgCompleteType;
    SeverType m_serverType;

    ProtocolMsg sendProtocolMsg;

    byte[] m_revMsg;
    System.Func<int> m_callback = null;

    bool isComplete;
    bool isInit;

    float startTime;
    float doTime;
    public const int RES_OK = 1;
    public float waitTime = 10.0f;

    object _lock = new object();

    public RequestAsync(SeverType serverType, int code, int subCode, byte[] msg, System.Func<int> callback, bool first)
    {
        
        ServerType = serverType;

        sendProtocolMsg._code = code;
        sendProtocolMsg._subCode = subCode;
        
        m_repeatCount = 0;
        m_callback = callback;
        sendProtocolMsg._msg = msg;
        isComplete = false;
        isInit = first;

        // Requests without a callback are marked SEND. Requests with a callback keep the enum's
        // default value.
        if ( null == callback )
        {
            msgCompleteType = MsgCompleteType.SEND;
        }

    }

    static ushort msgID = 1;

    public static int NetCount = 0;
    public static int ReqCount = 0;

    /// <summary>
    /// Advances the shared id before returning it. Starting from 1, calls yield 2, 3, …, 65535,
    /// then wrap to 1, so 0 is never returned.
    /// </summary>
    public static int GetREQID()
    {
        if ( msgID >= ushort.MaxValue )
        {
            msgID = 1;
        }
        else
        {
            msgID++;
        }

        return msgID;
    }

    public int RepeatCount
    {
        get { return m_repeatCount; }
    }

    public MsgCompleteType MsgCompleteType
    {
        get { return msgCompleteType; }
    }

    public SeverType ServerType
    {
        get { return m_serverType; }
        set { m_serverType = value; }
    }

    public bool IsComplete
    {
        get { return isComplete; }
    }

    public bool IsInit
    {
        get { return isInit; }
    }

    public int Code
    {
        get { return sendProtocolMsg._code; }
    }

    public int subCode
    {
        get { return sendProtocolMsg._subCode; }
    }

    /// <summary>
    /// Shared across all server types. Each entry's ServerType and isInit decide which lookup finds
    /// it.
    /// </summary>
    static List<RequestAsync> _SendMsg = new List<RequestAsync>();


    void SetRevMsg(byte[] msg)
    {
        // Measures from the startTime set in GetSendMsg. That call must come first, or the logged
        // time counts from application start.
        doTime = (Time.realtimeSinceStartup - startTime);
        Myutility.NetLog(string.Format("time : 0x{0} | sec:{1}", Code.ToString("X4"), doTime.ToString("F3")));

        m_revMsg = msg;

        isComplete = true;
    }

    public byte[] GetSendMsg()
    {
        startTime = Time.realtimeSinceStartup;
        return sendProtocolMsg._msg;
    }

    /// <summary>
    /// A reply matches when its code is the request code plus one and its sub code is equal. For
    /// example, request 0x0100 with sub code 3 is answered by 0x0101 with sub code 3.
    /// </summary>
    public bool CheckCompleteProcess(ProtocolMsg receive)
    {
        if ( sendProtocolMsg._code + 1 != receive._code )
            return false;

        if ( sendProtocolMsg._subCode != receive._subCode )
            return false;

        SetRevMsg( receive._msg );


        return true;
    }

    public bool IsCompareCode(int mainCode, int subCode)
    {
        return sendProtocolMsg.IsCompare( mainCode, subCode );
    }

    /// <summary>
    /// Yields once per frame until a matching reply sets isComplete. It uses real time, so
    /// timeScale does not affect it. The counters raised here are lowered in GetResult, so each
    /// Wait should be paired with one GetResult.
    /// </summary>
    public IEnumerator Wait()
    {
        NetCount++;

        if ( m_callback != null )
        {
            ReqCount++;
        }

        int count = 0;
		float previouseTime = Time.realtimeSinceStartup;
        // Starting the accumulator at 30 makes the first pass count a tick at once. After that,
        // one tick is counted per 30 seconds of waiting.
        m_doChekTime = 30;

        while ( isComplete == false )
        {

            float currentTime = Time.realtimeSinceStartup;
            float deltaTime = ( currentTime - previouseTime );
            previouseTime = currentTime;

            m_doChekTime += deltaTime;

            if (m_doChekTime >= 30)
            {
                count++;
                m_doChekTime = 0.0f;
            }
            yield return null;
        }

    }

    int ResSimpleProtocol()
    {
        return 1;
    }

    public void ResetReapeat()
    {
        m_repeatCount = 0;
    }

    public void AddReapeat()
    {
        m_repeatCount++;
    }

    /// <summary>
    /// With a callback, the received bytes are handed to CMsg before the callback runs, and the
    /// callback's return value becomes the result.
    /// </summary>
    public int GetResult()
    {
        NetCount--;

        if ( m_callback == null )
        {
            int result = ResSimpleProtocol();

            
            return result;
        }
        else
        {
            ReqCount--;
            CMsg.SetMsg( m_revMsg );
            int result = m_callback();

            
            return result;
        }

    }

    public void Dispose()
    {
        sendProtocolMsg._msg = null;
        m_revMsg = null;
    }

    public static bool ExistInitRequest(SeverType serverType)
    {
        for ( int i = 0, icnt = _SendMsg.Count; i < icnt; i++ )
        {
            RequestAsync req = _SendMsg[i];
            if ( req.ServerType != serverType )
                continue;

            if ( req.isInit )
                return true;
        }

        return false;
    }

    public static bool IsInitRequest(SeverType serverType)
    {
        for ( int i = 0, icnt = _SendMsg.Count; i < icnt; i++ )
        {
            RequestAsync req = _SendMsg[i];
            if ( req.ServerType != serverType )
                continue;

            if ( req.isInit )
                return true;
        }

        return false;
    }

    /// <summary>
    /// Removes and returns the first queued request whose server type and init flag both match, or
    /// null if none does. Returning right after RemoveAt keeps the index loop valid. Because
    /// AddSendMsg puts init requests at the front, the most recently added init request is found
    /// first among them.
    /// </summary>
    public static RequestAsync PeekRequest(SeverType serverType, bool init = false)
    {
        for ( int i = 0, icnt = _SendMsg.Count; i < icnt; i++ )
        {
            RequestAsync req = _SendMsg[i];
            if ( req.ServerType != serverType )
                continue;

            if ( req.isInit != init )
                continue;

            _SendMsg.RemoveAt( i );

            return req;
        }

        return null;
    }

    public static RequestAsync SendAsync( SeverType serverType
        , int code
        , int subCode
        , byte[] msg
        , System.Func<int> callback = null, bool first = false )
    {
        RequestAsync req = new RequestAsync( serverType, code, subCode, msg, callback, first );

        AddSendMsg( req );

        return req;
    }

    public static void AddSendMsg(RequestAsync reqAsync)
    {
        if ( reqAsync.isInit == false )
        {
            _SendMsg.Add( reqAsync );
        }
        else
        {
            _SendMsg.Insert( 0, reqAsync );
        }
    }
}
