/*
 * Guild skill cell controller: the level-up button reports code 0 and the info button reports code
 * 1, each with the cell's index.
 */
using UnityEngine;

// 길드 스킬 셀: 0 레벨 업, 1 스킬 설명.
public class UI2_Guild_SkillController : UI2_CellViewController
{
    [SerializeField] UI2_Guild_SkillView cellView;

    public UI2_Guild_SkillView View {
        get {
            return cellView;
        }
    }

    public override void Init() {
        base.Init();
        UIEventListener.Get(View._btnLevelUp).onClick = Act;
        UIEventListener.Get(View._btnInfo).onClick = Act;
    }

    void Act(GameObject g) {
        if (OnCallback == null) return;

        // The clicked button is matched by reference; a tap on any other object sends nothing.
        if (g == View._btnLevelUp) {
            OnCallback(CellIndex, 0);
        }
        else if (g == View._btnInfo) {
            OnCallback(CellIndex, 1);
        }
    }
}
