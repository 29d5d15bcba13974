/*
 * Analytics contract covering mission completion, keyed named events with detail text, and charge
 * records with amount and summed price.
 */
namespace IFG
{
	public interface IFG_Analyze
	{
		void CompleteMission();
		void SendEvent(string key, string eventName, string detail);
		void RecordCharge(string itmeName, string detail, int amount, int sumPrices);
	}
}
