using IUI2;

// What a treasure map's cell shows: the map's name, the pieces kept and needed, the map's and the piece's icons.
public class UI2_TMMapCellViewData : IUI2_TMMapCellViewData
{
	public string title { get; set; }
	public string haveCount { get; set; }
	public string spendCount { get; set; }
	public int mapIconCode { get; set; }
	public int mapPieceIconCode { get; set; }

	public void Init(LoadAllDataScript db, TreasureMapData mapData, int pieceCount)
	{
		title = mapData.GetTextData();
		haveCount = pieceCount.ToString();
		spendCount = mapData.GetAttribute(TreasureMapData.eInt.NeedCount).ToString();
		mapIconCode = mapData.GetAttribute(TreasureMapData.eInt.IconCode);
		TreasureLandMapPieceData pieceData = db.FindData<TreasureLandMapPieceData>(mapData.GetAttribute(TreasureMapData.eInt.PieceCode));
		mapPieceIconCode = pieceData != null ? pieceData.GetAttribute(TreasureLandMapPieceData.eInt.IconCode) : 0;
	}
}
