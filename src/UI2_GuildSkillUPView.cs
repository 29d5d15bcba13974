/*
 * Exposes the guild skill upgrade window's close button, skill list panel and remaining-point
 * label as read-only properties for the code that drives the window.
 */
using UnityEngine;

public class UI2_GuildSkillUPView : MonoBehaviour {
    [SerializeField]
    GameObject m_btnClose;
    [SerializeField]
    UIDraggablePanel2 m_dragPanel;
    [SerializeField]
    UILabel m_labelRemainPoint;

    public GameObject BtnClose {
        get {
            return m_btnClose;
        }
    }

    public UIDraggablePanel2 DragPanel {
        get {
            return m_dragPanel;
        }
    }

    public UILabel LabelRemainPoint {
        get {
            return m_labelRemainPoint;
        }
    }
}
