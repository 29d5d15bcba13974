using UnityEngine;

/// <summary>
/// 장비 도감 / 낚시 도감 상위 UI에서 낚시 도감 항목을 보여주는 컨테이너.
/// </summary>
public class UI2_Almanac_FishTabView : MonoBehaviour
{
    #region Prefab Binding

    //해상도 스크롤용 리사이즈
    [SerializeField]
    private UIDraggablePanel2 m_MapDragPanel;
    /// <summary>
    /// Drag panel that is resized to fit the screen resolution. The setter lets other code replace
    /// it at runtime.
    /// </summary>
    public UIDraggablePanel2 MapDragPanel
    {
        get
        {
            return m_MapDragPanel;
        }
        set
        {
            m_MapDragPanel = value;
        }
        
    }
    //최적화
    [SerializeField]
    private UIDraggablePanel2 m_dragPanel;
    /// <summary>
    /// Panel for the optimised list. It can be read and replaced from outside.
    /// </summary>
    public UIDraggablePanel2 DragPanel
    {
        get
        {
            return m_dragPanel;
        }
        set
        {
            m_dragPanel = value;
        }
        
    }

    #endregion
}
