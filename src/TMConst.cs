/// <summary>
/// Holds shared numeric settings for treasure mode: per-tier item codes, score thresholds and drop
/// weights, limits for the look value, integer bands that split it into eleven look states with
/// matching speed multipliers, game limits and a max-HP formula. The SCORE_THRESHOLD entries equal
/// the minimum scores of the six rank bands in TreasureResult.
/// </summary>
public class TMConst
{
	public static readonly int[] CODE_ANCIENT_ITEM = { 3900010, 3900020, 3900030, 3900040, 3900050, 3900060 };
	public static readonly int[] SCORE_THRESHOLD = { 0, 5000, 10000, 20000, 35000, 50000 };
	/// <summary>
	/// The six weights sum to 200+400+250+100+45+5 = 1000, so each entry is a share in thousandths
	/// when drawn against that total.
	/// </summary>
	public static readonly int[] PROBOBILITY_BOX_DROP = { 200, 400, 250, 100, 45, 5 };
	
	public const float LOOKVALUE_REPAIR				= 9.25f;
	public const float LOOKVALUE_SALVAGE			= 6.75f;
	public const float LOOKVALUE_SAMESTEP			= 0.5f;
	public const float LOOKVALUE_IN_SIGHT_COOL_TIME	= 10.0f;
	public const float LOOKVALUE_IN_SIGHT_SMALL_DELAY_TIME = 15.0f; 
	public const float LOOKVALUE_IN_SIGHT_SMALL_MINUS = 15.0f;
	
	public const float LOOKVALUE_MIN	= 0f;
	public const float LOOKVALUE_MAX	= 99f;
	
	/// <summary>
	/// Contiguous inclusive bands: state 0 covers only 0, and states 1 to 10 each cover ten values
	/// (1–10, 11–20, … 91–100).
	/// </summary>
	public const int LOOKSTATE_MIN_0	= 0;
	public const int LOOKSTATE_MAX_0	= 0;
	public const int LOOKSTATE_MIN_1	= 1;
	public const int LOOKSTATE_MAX_1	= 10;
	public const int LOOKSTATE_MIN_2	= 11;
	public const int LOOKSTATE_MAX_2	= 20;
	public const int LOOKSTATE_MIN_3	= 21;
	public const int LOOKSTATE_MAX_3	= 30;
	public const int LOOKSTATE_MIN_4	= 31;
	public const int LOOKSTATE_MAX_4	= 40;
	public const int LOOKSTATE_MIN_5	= 41;
	public const int LOOKSTATE_MAX_5	= 50;
	public const int LOOKSTATE_MIN_6	= 51;
	public const int LOOKSTATE_MAX_6	= 60;
	public const int LOOKSTATE_MIN_7	= 61;
	public const int LOOKSTATE_MAX_7	= 70;
	public const int LOOKSTATE_MIN_8	= 71;
	public const int LOOKSTATE_MAX_8	= 80;
	public const int LOOKSTATE_MIN_9	= 81;
	public const int LOOKSTATE_MAX_9	= 90;
	public const int LOOKSTATE_MIN_10	= 91;
	public const int LOOKSTATE_MAX_10	= 100;
	
	/// <summary>
	/// One multiplier per look state, numbered to match the LOOKSTATE bands; it stays 1 through
	/// state 4 and rises to 1.4 at state 10.
	/// </summary>
	public const float XSPEED_LOOKSTATE_0 = 1f;
	public const float XSPEED_LOOKSTATE_1 = 1f;
	public const float XSPEED_LOOKSTATE_2 = 1f;
	public const float XSPEED_LOOKSTATE_3 = 1f;
	public const float XSPEED_LOOKSTATE_4 = 1f;
	public const float XSPEED_LOOKSTATE_5 = 1.1f;
	public const float XSPEED_LOOKSTATE_6 = 1.1f;
	public const float XSPEED_LOOKSTATE_7 = 1.1f;
	public const float XSPEED_LOOKSTATE_8 = 1.2f;
	public const float XSPEED_LOOKSTATE_9 = 1.2f;
	public const float XSPEED_LOOKSTATE_10 = 1.4f;
	

	public const int MAX_COUNT_BOX = 10;
	/// <summary>
	/// Stored as 300000, so the value is in milliseconds.
	/// </summary>
	public const int MAX_TIME_GAME = 300 * 1000; // 5분 
	public const int MIN_REPAIRITEM = 1;
	public const int MAX_REPAIRITEM = 3;
	public const int MAX_TYPE_ACEINT = 11;
	public const int MAX_TYPE_BUFF	= 3; 

	public const int CODE_REPAIR_ITEM = 3900120;
	
	public const int SCORE_BASE = 0;
	
	public const float YACHT_SPEED_RATE = 5.0f;
	public const float MOVE_SPEED_RATE = 0.5f;
	
	/// <summary>
	/// Grows by 200 per level from a base of 600, e.g. level 0 gives 600 and level 3 gives 600 +
	/// 3*200 = 1200.
	/// </summary>
	public static int GetMaxHP(int level)
	{
		return 600 + level * 200;
	}
}
