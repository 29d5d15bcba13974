using NetWorkProtocol;

// The game server commands of the billing (SYSMgr_Billing). (File not named PROTOCOL.cs: it would clash with Protocol.cs on case-insensitive disks.)
public enum PROTOCOL
{
    FG_REQ_COMMON01 = CommandCode.GS_USER_BILLING_REQ,
    FG_REQ_BILLING_APPLE = CommandCode.GS_USER_APPLE_BILLING_REQ,
    FG_REQ_BILLING_GF = CommandCode.GS_USER_GF_BILLING_REQ,
}
