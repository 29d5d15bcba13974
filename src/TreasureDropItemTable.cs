/*
 * Builds a weighted drop table from a stage's land-drop record and draws items from it. The
 * constructor reads up to 150 (code, count, weight) triples, skipping zero codes and summing the
 * weights. GetItem then picks a random number below that sum and walks the cumulative ranges to
 * find its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureDropItemTable
{
	private struct DropTable
	{
		public int itemCode;
		public int itemCount;
		public int probability;
	}
	
	public struct DropItem
	{
		public int itemCode;
		public int itemCount;
	}
	
	private DropTable[] table;
	private int totalProbability;
	
	
	public TreasureDropItemTable(LoadAllDataScript db, int stageCode)
	{
		totalProbability = 0;
		
		TreasureMapData mapData = db.FindData<TreasureMapData>(stageCode);
		TreasureLandDropData data = db.FindData<TreasureLandDropData>(mapData.GetAttribute(TreasureMapData.eInt.DropItemListCode));
		
		List<DropTable> tableList = new List<DropTable>();
		int offset = 3;
		
		for(int i = 0, end = 150 ; i < end ; i++)
		{
			// Triple i sits at enum values 2+3i, 3+3i and 4+3i, so i = 1 reads 5, 6 and 7.
			int itemCode = data.GetAttribute((TreasureLandDropData.eInt)(2+i*offset));
			if(itemCode == 0)	continue;
			
			DropTable table = new DropTable();
			table.itemCode = itemCode;
			table.itemCount = data.GetAttribute((TreasureLandDropData.eInt)(3+i*offset));
			table.probability = data.GetAttribute((TreasureLandDropData.eInt)(4+i*offset));
			
			totalProbability += table.probability;
			tableList.Add(table);
		}
		
		this.table = tableList.ToArray();
		tableList = null;
	}
	
	
	public DropItem GetItem()
	{
		DropItem item;
		int index = 0;
		// With weights 50, 30 and 20 the total is 100. A roll of 65 misses [0,50), lands in
		// [50,80) and picks index 1.
		int randValue = UnityEngine.Random.Range(0, totalProbability);
		int start = 0;
		
		for(int i = 0, end = table.Length ; i < end ; i ++)
		{
			int pos = start + table[i].probability;
			
			if(start <= randValue && randValue < pos)
			{
				index = i;
				break;
			}
			start = pos;
		}
		
		int count = table[index].itemCount;
		
		// Items whose main code index is 20 ignore the table count and get a random count instead.
		if(Myutility.GetMainCodeIndexByCode(table[index].itemCode) == 20)
			count = GetRelicPieceCount();
		
		item.itemCode = table[index].itemCode;
		item.itemCount = count;
		
		return item;
	}
	
	
	private int GetRelicPieceCount()
	{
		// The integer Range excludes its upper bound, giving 0 to 9, so the result is 1 to 10.
		return UnityEngine.Random.Range(0, 10)+1;
	}
}
