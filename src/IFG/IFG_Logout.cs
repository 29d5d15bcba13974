/*
 * Single-method logout contract that takes and returns nothing.
 */
namespace IFG
{
    public interface IFG_Logout
    {
        void Logout();
    }
}
