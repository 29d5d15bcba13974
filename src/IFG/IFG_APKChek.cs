/*
 * Contract for checking the app package against a hash string; it returns nothing.
 */
namespace IFG
{
	public interface IFG_APKChek
	{
		void CheckAPK(string hashValue);
	}
}
