/*
 * Base component for list cells. It holds the cell's view object, its index into the owning list,
 * and an action callback that anyone can set but only subclasses can read. Init and SetSelect are
 * empty hooks for subclasses to override.
 */
using UnityEngine;

public class UI2_CellViewController : MonoBehaviour
{
    [SerializeField] protected GameObject m_view;
    private int m_cellIndex;
    private CellActionDelegate m_onCallback;

    public virtual void Init()
    {
    }

    public CellActionDelegate OnCallback
    {
        protected get
        {
            return m_onCallback;
        }
        set
        {
            m_onCallback = value;
        }
    }

    public int CellIndex
    {
        get
        {
            return m_cellIndex;
        }
        set
        {
            m_cellIndex = value;
        }
    }

    public virtual void SetSelect(bool state)
    { 
    
    }
}
