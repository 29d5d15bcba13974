/*
 * Accumulates the items collected in one run in three lists (treasure, ancient and repair) and
 * keeps a running score for each list as items are added. The total score is the sum of the three,
 * and GetRank maps it onto six contiguous bands numbered 0 to 5.
 */
using System.Collections.Generic;

public class TreasureResult
{
	private const int MAX_ARRAY = 3;
	
	public const int INDEX_TREASURE_ITEM = 0;
	public const int INDEX_ANCIENT_ITEM = 1;
	public const int INDEX_REPAIR_ITEM = 2;
	
	
	/// <summary>
	/// Indexed by the INDEX_ constants, as are the matching score slots.
	/// </summary>
	private List<TreasureResultData>[] itemList = new List<TreasureResultData>[MAX_ARRAY];
	
	private struct ScoreRank
	{
		public int _minScore;
		public int _maxScore;
		public int _rank;
		
		public ScoreRank(int min, int max, int rank)
		{
			_minScore = min;
			_maxScore = max;
			_rank = rank;
		}
	}
	
	/// <summary>
	/// Inclusive bands, so 12000 falls in 10000–19999 and gives rank 2, and 50000 gives rank 5. A
	/// total outside 0 to 99999999 matches no band and GetRank returns 0.
	/// </summary>
	ScoreRank[] scoreRank =
		new ScoreRank[] {
		new ScoreRank(0,4999,0),
		new ScoreRank(5000,9999,1),
		new ScoreRank(10000,19999,2),
		new ScoreRank(20000,34999,3),
		new ScoreRank(35000,49999,4),
		new ScoreRank(50000,99999999,5)
	};
	
	private int[] score = new int[MAX_ARRAY];
	
	
	public TreasureResult()
	{
		for(int i = 0, end = itemList.Length ; i < end ; i++)
		{
			itemList[i] = new List<TreasureResultData>();
		}
	}
	
	
	public void AddTreasureItem(int code, int score, int count)
	{
		AddItem(INDEX_TREASURE_ITEM, code, score, count);
	}
	
	public void AddAncientItem(int code, int score)
	{
		AddItem(INDEX_ANCIENT_ITEM, code, score);
	}
	
	public void AddRepairItem(int code, int score)
	{
		AddItem(INDEX_REPAIR_ITEM, code, score);
	}
	
	/// <summary>
	/// Ancient and repair items always get count 1. The score is added once per call whatever the
	/// count, so a treasure worth 300 with count 4 adds 300.
	/// </summary>
	private void AddItem(int type, int code, int score, int count = 1)
	{
		itemList[type].Add(new TreasureResultData(code, score, count));
		this.score[type] += score;
	}
	
	private int GetItemCount(int type)
	{
		return itemList[type].Count;
	}
	
	public int GetTreasureItemCount()
	{
		return GetItemCount(INDEX_TREASURE_ITEM);
	}
	
	public int GetAncientItemCount()
	{
		return GetItemCount(INDEX_ANCIENT_ITEM);
	}
	
	public int GetRepairItemCount()
	{
		return GetItemCount(INDEX_REPAIR_ITEM);
	}
	
	public int GetScore(int index)
	{
		return score[index];
	}
	
	public int GetTotalScore()
	{
		int total = 0;
		for(int i = 0 ; i < MAX_ARRAY ; i++)
		{
			total += GetScore(i);
		}
		return total;
	}
	
	public int GetRank()
	{
		int score = GetTotalScore();
		
		foreach(ScoreRank rank in scoreRank)
		{
			if(rank._minScore <= score && score <= rank._maxScore)
				return rank._rank;
		}
		return 0;
	}
	
	
	/// <summary>
	/// An index at or beyond the list's Count makes the List indexer throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	private TreasureResultData GetItemData(int type, int index)
	{
		return itemList[type][index];
	}
	
	public TreasureResultData GetTreasureItem(int index)
	{
		return GetItemData(INDEX_TREASURE_ITEM, index);
	}
	
	public TreasureResultData GetAncientItem(int index)
	{
		return GetItemData(INDEX_ANCIENT_ITEM, index);
	}
	
	public TreasureResultData GetRepairItem(int index)
	{
		return GetItemData(INDEX_REPAIR_ITEM, index);
	}
}
