/*
 * Two-method contract, SetBright and RecovetyBright, both taking and returning nothing.
 */
namespace IFG
{
    public interface IFG_DeviceSetting
    {
        void SetBright();
        void RecovetyBright();
    }
}
