/*
 * Loading screen that shows a title and cycles through tips. SetViewData stores the tips, shuffles
 * an index list over them and shows the first one. Update then shows the next tip each time
 * m_tipChangeTime seconds have passed since the last change, wrapping around in the same shuffled
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_LoadingView : MonoBehaviour
{
    public UILabel m_headLabel;
    public UILabel m_bodyLabel;
    public UILabel m_tipLabel;

    
    private List<string> m_tips = new List<string>();
    /// <summary>
    /// Position in m_index of the next tip to display.
    /// </summary>
    private int m_currentTipCount;

    private List<int> m_index = new List<int>();

    public UILabel progressLabel;
    
    public float m_changeTime;
    public float m_tipChangeTime;

    public void OnEnable()
    {
        if (progressLabel != null)
            progressLabel.enabled = false;
    }
    

    public void Update()
    {
        // SetTip restamps m_changeTime even when there are no tips, so an empty list is simply
        // rechecked each interval.
        if (Time.time - (m_changeTime) > m_tipChangeTime)
        {
            SetTip();
        }
    }

    public void SetViewData(int iconCode, string title, string[] tips)
    {
        m_headLabel.text = title;
        m_tips.Clear();
        m_tips.AddRange(tips);

        ShuffleTipIndex(m_tips.Count);
        
        m_currentTipCount = 0;
        SetTip();
    }

    private void SetTip()
    {
        m_changeTime = Time.time;
        // With no tips, the label keeps whatever text it already had.
        if (m_index.Count == 0)
        {
            return;
        }
        // Wraps to the first tip after the last one, without reshuffling.
        if (m_currentTipCount >= m_index.Count)
        {
            m_currentTipCount = 0;
        }
        
        m_tipLabel.text = m_tips[m_index[m_currentTipCount]];
        m_currentTipCount++;
    }

    private void ShuffleTipIndex(int count)
    {
        m_index.Clear();
        for (int i = 0, j = count; i < j; i++)
        {
            m_index.Add(i);
        }

        Myutility.IndexShuffle(ref m_index);
    }

    public void SetViewData(string title, string[] tips)
    {
        m_headLabel.text = title;
        m_tips.Clear();
        m_tips.AddRange(tips);

        ShuffleTipIndex(m_tips.Count);

        m_currentTipCount = 0;
        SetTip();
    }

    void OnDisable()
    {
        // The tips are dropped on disable, so SetViewData has to be called again after the view is
        // re-enabled.
        m_tips.Clear();
        m_index.Clear();
        m_currentTipCount = 0;
        StopCoroutine("ShowTipRoutin");
    }
}
