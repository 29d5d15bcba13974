/*
 * Shows a marble's details in the Inspector-wired widgets: slot, name, level label, experience bar
 * and two status boxes. The setters are independent, so callers fill only the parts they need.
 */
using UnityEngine;

public class UI2_MarbleDetailInfo : MonoBehaviour
{
    /// <summary>
    /// Public socket limit; the two string constants next to it are not read anywhere in this
    /// class.
    /// </summary>
    public const int MAXSOCKET = 3;
    const string SOCKETROOTNAME = "SOCKET";
    const string FORMAT_SOKETPATH = "{0}_SOCKET";

    [SerializeField]
    UI2_ItemSlotView m_itemSlot;       // 아이템 슬롯
    [SerializeField]
    UI2_ItemNameView m_itemName;       // 아이템 이름

    [SerializeField]
    UILabel m_labelLevel;           // 아이템 레벨
    [SerializeField]
    UISlider m_sliderExp;           // 경험치 슬라이더
    [SerializeField]
    UILabel m_labelExp;             // 경험치 라벨

    [SerializeField]
    private GameObject m_statuseInfo_level;
    [SerializeField]
    private GameObject m_statuseInfo;   // 구슬 기능

    public UI2_ItemSlotView ItemSlot
    {
        get { return m_itemSlot; }
    }

    public UI2_ItemNameView ItemName
    {
        get { return m_itemName; }
    }

    public void SetLevel(int level)
    {
        m_labelLevel.text = string.Format("Lv {0}", level.ToString());
    }

    public void SetExp(int current, int max)
    {
        // A max of -1 marks a capped marble: the label reads MAX and the bar is filled.
        if (max == -1)
        {
            m_labelExp.text = string.Format("MAX");
            m_sliderExp.Set(1, true);
        }
        else
        {
            m_labelExp.text = string.Format("{0}/{1}", current.ToString(), max.ToString());
            // Integer math happens before scaling. For example, current 350 and max 1000 give
            // 350000/1000 = 350, then 0.35. Current 1 and max 3 give 1000/3 = 333, then 0.333.
            m_sliderExp.Set(current * 1000 / max * 0.001f, true);
        }
    }

    public void SetStatuse(string skillText)
    {
        // Only an exactly empty string hides the box. Any other text, including whitespace, shows
        // it.
        if (skillText == string.Empty)
        {
            m_statuseInfo.SetActive(false);
        }
        else
        {
            m_statuseInfo.SetActive(true);
            UILabel text = Myutility.FindChildrenByPath<UILabel>(m_statuseInfo, "TEXT");
            // The label is moved and widened, and TITLE is blanked, so the skill text takes the
            // whole box.
            text.transform.localPosition = new Vector3(0, -20, -10);
            text.lineWidth = 430;
            text.text = skillText;

            UILabel title = Myutility.FindChildrenByPath<UILabel>(m_statuseInfo, "TITLE");
            title.text = string.Empty;
        }
    }

    public void SetStatuseEnchant(int current, int max)
    {
        UILabel text = Myutility.FindChildrenByPath<UILabel>(m_statuseInfo_level, "TEXT");
        // NGUI color tags draw the current value in yellow and the max in white; [-] closes each
        // tag.
        text.text = string.Format("[fffd7e]{0}[-]/[ffffff]{1}[-]", current.ToString(), max.ToString());
    }
}
