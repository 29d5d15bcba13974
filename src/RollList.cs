/*
 * Runs a drag-scrolled list whose cell objects are assigned item indexes as the list moves. Each
 * frame the input helper reports drag start, drag and drag end. The list moves a root object by
 * the drag distance and asks the total helper whether the first visible item index has changed.
 * When it has, the list reassigns item indexes to cells and tells listeners which index each cell
 * now shows. When the drag ends, the root snaps between the first and last item positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class RollList : MonoBehaviour {
    public enum DIRECTION
    {
        WIDTH,
        HEIGHT
    }

    [SerializeField]
    private RollListSettings    settings;    // 세팅
    [SerializeField]
    private GameObject          cellObj;    // 셀 프리팹

	private RollListInput       input;  // 입력 픽
	private RollListTotal       total;  // 리스트 i <= total 인지 비교
	private RollListObjRoot     objRoot;    // 셀들의 루트

	private SetRollListObjCells objCells;   // 셀들 관리자

	private float               startDragRootPos;   

	private RollListListener    listener    = new RollListListener();   // 이벤트 리스닝

	private void Awake()
  	{
		// An unset touch camera falls back to the main UI camera before the helpers that take
		// settings are built.
		if(null == settings.touchCamera)
		{
			settings.touchCamera = UI2_UIManager.Instance.MainUICamera.camera;
		}

		input       = new RollListInput(settings, this.transform);
		total       = new RollListTotal(settings);
		objRoot     = new RollListObjRoot(settings, this.transform);
		objCells    = new SetRollListObjCells(settings);
	}

	private void Update()
  	{
		input.Update();

		if(input.IsStartDrag())
		{
			// The root position at drag start is the base; the drag distance is added to it each
			// frame rather than accumulated.
			startDragRootPos = objRoot.GetRootPos();

			listener.StartDrag();
		}
		
		if(input.IsDragging())
		{
			objRoot.SetRootPos(startDragRootPos + input.GetDragDistance());

			listener.UpdateDrag(input.GetDragDistance());

			RefreshCells();
		}

		if(input.IsEndDrag())
		{
			objRoot.SnapRootPos(objCells.GetFirstCellPos(), objCells.GetCellPos(total.GetLastTotalIndex()));
			
			listener.EndDrag();
		}
	}
	
	public void RefreshCells()
  	{   
		// Cells are reassigned and listeners notified only when the first visible index changes,
		// not on every drag frame.
		if(total.IsChangeFirstTotalIndex(objRoot.GetRootPos()))
		{
			total.UpdateFirstTotalIndex(objRoot.GetRootPos());

			objCells.RefreshCells(total.GetTotalIndexes());

			int[]                   indexes = total.GetTotalIndexes().ToArray();
			List<GameObject>        cells   = objCells.GetCells();

			for(int i=0; i<cells.Count; ++i)
			{
				// Pairs cells with indexes in order and stops at the shorter of the two lists.
				if(indexes.Length <= i)
					break;

				listener.RefreshCell(new RollListCell(indexes[i], cells[i]));
			}
		}
	}

	public void CreateCells()
	{
		objCells.CreateCells(this.transform, cellObj);
	}

	/// <summary>
	/// Sets a new item count and scrolls back to position 0; unlike the parameterless overload, it
	/// does not notify RefreshCell listeners.
	/// </summary>
	public void RefreshCells(int totalCount)
	{
		total.SetTotalCount(totalCount);
		objRoot.SetRootPos(0.0f);
		objCells.RefreshCells(total.GetTotalIndexes());
	}

	public RollListSettings GetSettings()
	{
		return settings;
	}

	public RollListObjRoot GetObjRoot()
	{
		return objRoot;
	}

	public GameObject GetCellObj(int index)
	{
		GameObject[] objArr = objCells.GetCells().ToArray();
		// Returns null for an index past the last cell.
		if(objArr.Length <= index)
		{
			return null;
		}

		return objArr[index];
	}

	public void AddListener(System.Action startDrag, System.Action<float> updateDrag, System.Action endDrag, System.Action<RollListCell> refreshCell)
	{
		listener.AddStartDrag(startDrag);
		listener.AddUpdateDrag(updateDrag);
		listener.AddEndDrag(endDrag);
		listener.AddRefreshCell(refreshCell);
	}

	public void RemoveListener(System.Action startDrag, System.Action<float> updateDrag, System.Action endDrag, System.Action<RollListCell> refreshCell)
	{
		listener.RemoveStartDrag(startDrag);
		listener.RemoveUpdateDrag(updateDrag);
		listener.RemoveEndDrag(endDrag);
		listener.RemoveRefreshCell(refreshCell);
	}
}
