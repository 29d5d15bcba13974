/*
 * Wraps the enchant pane under a given root. It finds the marble detail widget, the enchant
 * button, the counter buttons and the level-up effect object by fixed paths, so the prefab must
 * keep those names.
 */
using UnityEngine;

public class UI2_MarbleEnchantView
{
    public GameObject gameObject { get; private set; }

    public UI2_MarbleDetailInfo _marbleDetailInfo { get; private set; }     // 구슬 상세 정보
    public UI2_ButtonCounter _UIbuttonCounter { get; private set; }                // 강화 조절 버튼
    public GameObject _btnEnchant { get; private set; }                   // 강화하기 버튼

	/// <summary>
	/// Unlike the other members, this is a public field, so outside code can reassign it.
	/// </summary>
	public GameObject _effLevelUP;


    public UI2_MarbleEnchantView (GameObject root)
    {
        gameObject = root;
        _marbleDetailInfo = Myutility.FindChildrenByPath<UI2_MarbleDetailInfo>(gameObject, "POPUP/PREFAB_MARBLE_INFO_1");
        _btnEnchant = Myutility.FindChildrenByPath(gameObject, "POPUP/BUY/BUTTON_BUY_PRICE");

        _UIbuttonCounter = Myutility.FindChildrenByPath<UI2_ButtonCounter>(gameObject, "POPUP/ENCHANT_MARBLE/MARBLE/BTNZ");   
		_effLevelUP = Myutility.FindChildrenByPath(gameObject, "POPUP/ENCHANT_EFFECT/LEVELUP");
    }
}
