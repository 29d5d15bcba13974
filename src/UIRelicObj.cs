using UnityEngine;

// One relic piece kind of the relic screens: its icon and how many the player has.
public class UIRelicObj
{
    private UIIcon m_icon;
    private UILabel m_lbCount;

    public UIRelicObj(GameObject root)
    {
        m_icon = Myutility.FindChildrenByPath<UIIcon>(root, "Icon");
        m_lbCount = Myutility.FindChildrenByPath<UILabel>(root, "Lb_Count");
    }

    public void SetData(int iconCode, int count)
    {
        if (m_icon != null)
            m_icon.SetIcon(iconCode);
        if (m_lbCount != null)
            m_lbCount.text = count.ToString();
    }
}
