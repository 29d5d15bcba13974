using UnityEngine;

// The marks of one kind on a minimap: the container they are made under and the prefab of one mark.
[System.Serializable]
public class Mark
{
    public Transform m_trans;
    public GameObject m_prefab;

    // Puts the container back under parent (before the minimap it was moved onto goes away).
    public void SetRePosition(Transform parent)
    {
        m_trans.parent = parent;
    }
}
