/*
 * A map cell: SetViewData sets only its name, and the controller toggles _select.
 */
using UnityEngine;

[System.Serializable]
public class UI2_AlmanacMapListCellView
{
	public UILabel _lbMapName;
	public GameObject _select;

	public void SetViewData(string mapName)
	{
		_lbMapName.text = mapName;
	}
}
