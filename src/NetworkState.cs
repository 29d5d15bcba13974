// A server connection's state: requests flagged init go out once CONNECTED, the rest once READY
// (the login server is READY when connected; the others when their init answer says so).
public enum NetworkState
{
    NONE,
    CONNECTING,
    CONNECTED,
    READY,
    DISCONNECTED,
}
