// The game's network. RequestAsync.SendAsync queues a request; each frame the NetworkManager object
// (made on first use and kept across scene loads) connects the request's server when needed, sends
// what may go (requests flagged init once the connection is CONNECTED, the rest once READY), and
// dispatches the packets that its sockets' reader threads received: an answer (code + 1, same
// subCode) completes its request, so the coroutine waiting in WaitRequest goes on and runs the
// request's callback; a packet that answers nothing runs the alert callback registered for its code.
// Addresses: the login server's is the setting GAME_LOGIN_SERVER ("host:port", environment variable;
// default 127.0.0.1:17100); the game, chat and battle servers' come in the login answer (SetServerIPPort).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    public enum eResult { FAIL = 0, SUCCESS = 1 }

    public const string LOGIN_SERVER_SETTING = "GAME_LOGIN_SERVER";
    public const string DEFAULT_LOGIN_IP = "127.0.0.1";
    public const int DEFAULT_LOGIN_PORT = 17100;
    /// <summary>
    /// Reconnect attempts are counted in the shared _reconnectCount. Only a successful login
    /// connection resets it, so the fourth counted attempt takes the count from 3 to 4, and 4 &gt;
    /// 3 shows the quit popup instead of connecting.
    /// </summary>
    const int RECONNECT_LIMIT = 3;
    const float RECONNECT_DELAY = 1f;

    /// <summary>
    /// Seconds of real time that a link's requests may stay unsent before the player is told the
    /// network is lost.
    /// </summary>
    public static float m_disconnectStateLimitTime = 10f;
    public static int _reconnectCount;
    public static NetworkIgnoreState IgnoreState = NetworkIgnoreState.NONE;
    public static NetworkState CurrentNetState { get; private set; }

    class Link
    {
        public NetSocket socket;
        public bool addressSet, wasConnected;
        /// <summary>
        /// float.MinValue lets the first connect attempt pass the RECONNECT_DELAY check at once; a
        /// waitingSince below zero means nothing is pending.
        /// </summary>
        public float lastTry = float.MinValue, waitingSince = -1f;
        public readonly List<RequestAsync> initOut = new List<RequestAsync>(), outbox = new List<RequestAsync>();
    }

    /// <summary>
    /// One link per server type, made on first use by GetLink and dropped only in OnDestroy.
    /// </summary>
    static readonly Dictionary<SeverType, Link> s_links = new Dictionary<SeverType, Link>();

    // A request sent and not answered yet, or waiting to go out: the start lets real time pass for it, as a device's frames do.
    public static bool Busy
    {
        get
        {
            if (s_waiting.Count > 0) return true;
            foreach (Link link in s_links.Values) if (link.initOut.Count > 0 || link.outbox.Count > 0) return true;
            return false;
        }
    }
    /// <summary>
    /// Sent requests awaiting their answer, in send order; Dispatch gives a packet to the first one
    /// of that server which accepts it.
    /// </summary>
    static readonly List<WaitRequest> s_waiting = new List<WaitRequest>();
    /// <summary>
    /// One callback per command code; registering the same code again replaces the earlier
    /// callback.
    /// </summary>
    static readonly Dictionary<int, Func<int>> s_alerts = new Dictionary<int, Func<int>>();
    static NetworkManager s_instance;
    static bool s_quitShown;

    // ---- the game's calls ----
    public static void SetServerIPPort(SeverType type, string ip, int port)
    {
        EnsureInstance();
        Link link = GetLink(type);
        link.socket.IP = ip;
        link.socket.Port = port;
        // Marking the address as set keeps StartConnect from overwriting a login address given
        // here with the GAME_LOGIN_SERVER setting.
        link.addressSet = true;
    }

    public static void ConnectServer(SeverType type)
    {
        EnsureInstance();
        Link link = GetLink(type);
        // A call while a connection is already in progress or up does nothing.
        if (link.socket.State == NetworkState.NONE || link.socket.State == NetworkState.DISCONNECTED) StartConnect(type, link);
    }

    public static void DisConnectServer(SeverType type)
    {
        Link link = GetLink(type);
        link.socket.Close();
        link.socket.State = NetworkState.NONE;
        // Resetting wasConnected means the next connect of this server is not counted toward
        // RECONNECT_LIMIT.
        link.wasConnected = false;
        link.initOut.Clear();
        link.outbox.Clear();
        link.waitingSince = -1f;
        // Queued and awaiting requests of this server are dropped, so they get no answer and are
        // not re-sent.
        s_waiting.RemoveAll(w => w._req.ServerType == type);
        CurrentNetState = NetworkState.NONE;
    }

    public static void DisConnectLoginServer() { DisConnectServer(SeverType.LOGIN); }

    public static NetSocket GetSocketInstance(SeverType type) { EnsureInstance(); return GetLink(type).socket; }

    public static IEnumerator WaitRequest(RequestAsync req)
    {
        EnsureInstance();
        return req.Wait();
    }

    // Sends the request and, when its answer has come, calls onResult with its callback's result (on the frame loop).
    public static void Request(RequestAsync req, Action<int> onResult = null)
    {
        // The request is disposed by RequestRoutine's using block after onResult has run.
        EnsureInstance().StartCoroutine(RequestRoutine(req, onResult));
    }

    public static void RegistAlertReqest(int code, Func<int> callback)
    {
        EnsureInstance();
        s_alerts[code] = callback;
    }

    public static bool IsReconnectBolck()
    {
        // True when a link that has been up is not READY and still has requests to send.
        foreach (Link link in s_links.Values)
            if (link.wasConnected && link.socket.State != NetworkState.READY && (link.outbox.Count > 0 || link.initOut.Count > 0)) return true;
        return false;
    }

    public static void PopupQuitByNetwork()
    {
        if (s_quitShown) return;
        s_quitShown = true;
        Debug.LogWarning("Network: the connection to the server is lost");
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1137), () => Application.Quit());
    }

    // ---- the frame loop ----
    void Awake()
    {
        // Only a root object named NetworkManager becomes the instance; any other copy stays
        // inert, because Update and OnDestroy return when it is not s_instance.
        if (s_instance != null || gameObject.name != "NetworkManager" || transform.parent != null) return;
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (s_instance != this) return;
        foreach (SeverType type in (SeverType[])Enum.GetValues(typeof(SeverType))) Pump(type, GetLink(type));
    }

    void OnDestroy()
    {
        if (s_instance != this) return;
        s_instance = null;
        // Every link is disconnected and the static state is reset, so an instance made later
        // starts from nothing.
        foreach (SeverType type in new List<SeverType>(s_links.Keys)) DisConnectServer(type);
        CurrentNetState = NetworkState.NONE;
        foreach (SeverType type in (SeverType[])Enum.GetValues(typeof(SeverType)))
            while (RequestAsync.PeekRequest(type, true) != null || RequestAsync.PeekRequest(type, false) != null) { }
        s_links.Clear();
        s_alerts.Clear();
        s_quitShown = false;
        _reconnectCount = 0;
    }

    static NetworkManager EnsureInstance()
    {
        if (s_instance == null)
        {
            // The name and the missing parent make Awake, which runs inside AddComponent, accept
            // this object as the instance.
            GameObject go = new GameObject("NetworkManager");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<NetworkManager>();
        }
        return s_instance;
    }

    static Link GetLink(SeverType type)
    {
        Link link;
        if (!s_links.TryGetValue(type, out link)) s_links[type] = link = new Link { socket = new NetSocket(type) };
        return link;
    }

    static IEnumerator RequestRoutine(RequestAsync req, Action<int> onResult)
    {
        using (req)
        {
            yield return WaitRequest(req);
            int result = req.GetResult();
            if (onResult != null) onResult(result);
        }
    }

    static void Pump(SeverType type, Link link)
    {
        // Real time, so connect delays and the pending limit keep running when Time.timeScale is
        // changed.
        float now = Time.realtimeSinceStartup;
        NetSocket socket = link.socket;
        for (RequestAsync req; (req = RequestAsync.PeekRequest(type, true)) != null; ) link.initOut.Add(req);
        for (RequestAsync req; (req = RequestAsync.PeekRequest(type, false)) != null; ) link.outbox.Add(req);

        if (socket.Poll(now))
        {
            CurrentNetState = socket.State;
            if (socket.State == NetworkState.CONNECTED || socket.State == NetworkState.READY)
            {
                link.wasConnected = true;
                if (type == SeverType.LOGIN) _reconnectCount = 0;
            }
            else if (socket.State == NetworkState.DISCONNECTED)
            {
                // Packets already received are dispatched first, so answers that came before the
                // drop complete their requests instead of being sent again.
                for (byte[] packet; socket.TryReceive(out packet); ) Dispatch(type, packet);
                // Requests that were sent and not answered go again on the next connection.
                foreach (WaitRequest w in s_waiting.FindAll(w => w._req.ServerType == type))
                {
                    w._req.AddReapeat();
                    (w._req.IsInit ? link.initOut : link.outbox).Insert(0, w._req);
                }
                s_waiting.RemoveAll(w => w._req.ServerType == type);
            }
        }

        bool pending = link.initOut.Count > 0 || link.outbox.Count > 0;
        // Connect attempts wait RECONNECT_DELAY after the last try, and happen only while requests
        // are pending.
        if (pending && (socket.State == NetworkState.NONE || socket.State == NetworkState.DISCONNECTED) && now - link.lastTry >= RECONNECT_DELAY)
        {
            // The first connect of a link that was never up is not counted.
            if (link.wasConnected || socket.State == NetworkState.DISCONNECTED) _reconnectCount++;
            if (_reconnectCount > RECONNECT_LIMIT) { if (IgnoreState == NetworkIgnoreState.NONE) PopupQuitByNetwork(); }
            else StartConnect(type, link);
        }

        if (socket.State == NetworkState.CONNECTED || socket.State == NetworkState.READY) Send(socket, link.initOut, now);
        // Init requests go out first; the others wait until the link is READY.
        if (socket.State == NetworkState.READY) Send(socket, link.outbox, now);

        // Requests that cannot go out for too long: the player is told the network is lost.
        pending = link.initOut.Count > 0 || link.outbox.Count > 0;
        // waitingSince is set on the first frame with requests still unsent after Send, and it is
        // cleared when the queues empty.
        if (!pending) link.waitingSince = -1f;
        else if (link.waitingSince < 0f) link.waitingSince = now;
        else if (now - link.waitingSince > m_disconnectStateLimitTime && IgnoreState == NetworkIgnoreState.NONE) PopupQuitByNetwork();

        // Receiving runs after sending, so one frame can send a request and dispatch packets that
        // have already come in.
        for (byte[] packet; socket.TryReceive(out packet); ) Dispatch(type, packet);
    }

    static void StartConnect(SeverType type, Link link)
    {
        NetSocket socket = link.socket;
        if (type == SeverType.LOGIN && !link.addressSet) ReadLoginServerSetting(out socket.IP, out socket.Port);
        // lastTry is set even when there is no address, so the warning repeats at most once per
        // RECONNECT_DELAY.
        link.lastTry = Time.realtimeSinceStartup;
        if (!socket.HasAddress) { Debug.LogWarning("Network: no address for the " + type + " server"); return; }
        Myutility.NetLog("connect " + type + " " + socket.IP + ":" + socket.Port);
        socket.Connect(Time.realtimeSinceStartup);
        CurrentNetState = socket.State;
    }

    static void Send(NetSocket socket, List<RequestAsync> queue, float now)
    {
        while (queue.Count > 0)
        {
            RequestAsync req = queue[0];
            // The queue stops at the first request that cannot be sent, keeping the rest in order
            // for a later frame.
            if (!socket.Send(req.GetSendMsg())) return;
            queue.RemoveAt(0);
            // A request completed on send gets a made-up answer (code + 1, same subCode, no body)
            // without waiting for the server.
            if (req.MsgCompleteType == MsgCompleteType.SEND) req.CheckCompleteProcess(new ProtocolMsg(req.Code + 1, req.subCode, null));
            else s_waiting.Add(new WaitRequest(req, now));
        }
    }

    static void Dispatch(SeverType type, byte[] packet)
    {
        ProtocolMsg msg = new ProtocolMsg(packet);
        for (int i = 0; i < s_waiting.Count; i++)
        {
            // Only requests of the server that sent the packet are offered it, and the first one
            // that accepts it is removed.
            if (s_waiting[i]._req.ServerType != type || !s_waiting[i].CheckCompleteProcess(msg)) continue;
            s_waiting.RemoveAt(i);
            return;
        }
        Func<int> alert;
        if (s_alerts.TryGetValue(msg._code, out alert))
        {
            // The packet is put into CMsg before the alert callback runs.
            CMsg.SetMsg(packet);
            // A throwing alert is logged rather than left to escape Update, so the remaining
            // packets and links are still pumped this frame.
            try { alert(); }
            catch (Exception e) { Debug.LogException(e); }
        }
        else Myutility.NetLog(string.Format("unanswered packet 0x{0} / {1} from the {2} server", msg._code.ToString("X4"), msg._subCode, type));
    }

    static void ReadLoginServerSetting(out string ip, out int port)
    {
        ip = DEFAULT_LOGIN_IP;
        port = DEFAULT_LOGIN_PORT;
        string setting = Environment.GetEnvironmentVariable(LOGIN_SERVER_SETTING);
        if (string.IsNullOrEmpty(setting)) return;
        int colon = setting.LastIndexOf(':');
        // "host" keeps the default port; ":9000" (colon at 0) keeps the default IP and takes port
        // 9000; "host:9000" sets both.
        if (colon < 0) { ip = setting.Trim(); return; }
        if (colon > 0) ip = setting.Substring(0, colon).Trim();
        int.TryParse(setting.Substring(colon + 1), out port);
    }
}
