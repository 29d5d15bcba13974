/*
 * Composite format strings that wrap {0}-style values in bracketed hex tags closed by [-]. Each
 * needs one argument per placeholder index, so AquariumNumber needs four, and string.Format with
 * fewer arguments throws FormatException.
 */
namespace DataDefine
{
	internal static class TextFormat
	{
		public const string YellowWhiteText = "[fffd7e]{0}[-]/[ffffff]{1}[-]";
		public const string AfterEnchantValue = "[38e504]{0}[-]/[ffffff]{1}[-]";
		public const string StateValue = "[fefc7d]{0}[-][fe2121]({1})[-]";
		public const string AfterStateValue = "[38e504]{0}[-][fe2121](+{1})[-]";
		public const string SkillName = "[fefc7d]{0}[-]";
		public const string AquariumNumber = "{0}/{1} [014ea5](+{2}/{3}m)";
		public const string COMPAREUP = "[00FF00]▲[-]";
		public const string COMPAREDOWN = "[FF0000]▼[-]";
	}
}
