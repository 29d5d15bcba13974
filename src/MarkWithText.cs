using System.Collections.Generic;
using UnityEngine;

// Minimap marks of one indicate type, each with a label (a treasure box's salvage progress). Every update
// shows the marks that ActiveMark places between ActiveStart and ActiveEnd and hides the rest.
[System.Serializable]
public class MarkWithText : Mark
{
    public MapIndicate.type type;

    private List<GameObject> m_marks = new List<GameObject>();
    private int m_activeCount;

    public void Init()
    {
        Release();
    }

    public void Release()
    {
        foreach (GameObject mark in m_marks)
        {
            if (mark != null)
                Object.Destroy(mark);
        }
        m_marks.Clear();
        m_activeCount = 0;
    }

    public void ActiveStart()
    {
        m_activeCount = 0;
    }

    public void ActiveMark(bool isDirection, Vector3 direction, Vector2 position, string text)
    {
        if (m_activeCount == m_marks.Count)
            m_marks.Add(NGUITools.AddChild(m_trans.gameObject, m_prefab));

        GameObject mark = m_marks[m_activeCount++];
        mark.SetActive(true);
        mark.transform.localPosition = new Vector3(position.x, position.y, 0f);
        mark.transform.localEulerAngles = isDirection ? direction : Vector3.zero;
        UILabel label = mark.GetComponentInChildren<UILabel>();
        if (label != null)
            label.text = text;
    }

    // A mark that is not shown this update (its box is salvaged).
    public void DeactiveMark()
    {
    }

    public void ActiveEnd()
    {
        for (int i = m_activeCount; i < m_marks.Count; i++)
            m_marks[i].SetActive(false);
    }
}
