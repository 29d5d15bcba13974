/*
 * Buff widget whose Init finds its time label under _root.
 */
using UnityEngine;

[System.Serializable]
public class UI2_TMBuff : UI2_ViewComplextWidet 
{
    public UISprite sprite;
	public UILabel lbTime;

	public override void Init()
	{
		lbTime = Myutility.FindChildrenByPath<UILabel>(_root, "Time");
	}
}
