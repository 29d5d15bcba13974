/// <summary>
/// Holds one collected item's code, score and count for TreasureResult.
/// </summary>
public class TreasureResultData
{
	public int code = 0;
	public int score = 0;
	public int count = 0;
	
	
	public TreasureResultData(int code, int score, int count)
	{
		this.code = code;
		this.score = score;
		this.count = count;
	}
}
