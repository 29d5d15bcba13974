// The GF platform's analytics bridge: the game's events and charges go to the platform through GFModule.
public class FGPlatform_Analyze_GF : IFG.IFG_Analyze
{
    public void CompleteMission()
    {
        GFModule.Instance.callFreeMycardMissionComplete();
    }

    public void SendEvent(string key, string eventName, string detail)
    {
        GFModule.Instance.SendEvent(key, eventName, detail);
    }

    public void RecordCharge(string itmeName, string detail, int amount, int sumPrices)
    {
        GFModule.Instance.recordCharge(itmeName, detail, amount, sumPrices);
    }
}
