/*
 * Notification contract with an Init step and a DeviceToken method returning a string.
 */
namespace IFG
{
    public interface IFG_Notification
    {
        void Init();
        string DeviceToken();
    }
}
