// The result byte that leads a rank answer (SYSMgr_Rank).
public enum ONE_NET_STS
{
    SUCCESS = 1,
}
