/*
 * Wraps one mission row and passes its clicks to the list's callback with the row index and an
 * action code: 0 for the reward collider and 1 for the claim button. Clicks are dropped when no
 * callback is set.
 */
using UnityEngine;

public class UI2_OtherMissionCellViewController : UI2_CellViewController 
{
	[SerializeField] UI2_OtherMissionCellView cashView;
	
	public UI2_OtherMissionCellView View
	{
		get
		{
			return cashView;
		}
	}
	
	public override void Init()
	{
		base.Init();
        UIEventListener.Get(View._rewardCollider.gameObject).onClick = Act;
        UIEventListener.Get(View._btnGetReward).onClick = Act;
	}
	
	public override void SetSelect (bool state)
	{
		base.SetSelect (state);
	}
	
	void Act(GameObject g)
	{
		if (OnCallback == null) return;

        if (g == View._rewardCollider.gameObject)
        {
            OnCallback(CellIndex,0);
        }
        else if (g == View._btnGetReward)
        {
            OnCallback(CellIndex, 1);
        }
	}
}
