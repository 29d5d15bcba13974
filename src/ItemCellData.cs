// What an item score cell shows: the item, how many, and the score it gave.
public class ItemCellData
{
	public int score;
	public DefineEnum.eRewardItemType type;
	public int iconCode;
	public int grade;
	public int count;
	public string name = string.Empty;
}
