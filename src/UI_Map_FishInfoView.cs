/*
 * Fish almanac entry. Init finds the name label, the "Record" star group, the "Unrecord"
 * placeholder and five stars named "1" to "5", and adds a UIObjectSelect over the record group and
 * the placeholder. SetData looks up the card by list index, then its base data and text for the
 * name, and shows either the grade stars or the placeholder. Init must run before SetData.
 */
using UnityEngine;
/// <summary>
/// 어류도감 물고기정보
/// </summary>
public class UI_Map_FishInfoView : MonoBehaviour
{
    UILabel m_fishName;
    GameObject m_grade;
    GameObject m_unregist;
    GameObject m_parent;
    /// <summary>
    /// SetData turns on the first 'grade' entries and turns the rest off, so grades run from 0 to
    /// 5.
    /// </summary>
    GameObject[] m_star = new GameObject[5];

    /** 초기화 */
    public void Init(GameObject g)
    {
        m_parent = g;
        m_fishName = Myutility.FindChildrenByPath(this.gameObject, "Name").GetComponent<UILabel>();        
        m_grade = Myutility.FindChildrenByPath(this.gameObject, "Record");
        m_unregist = Myutility.FindChildrenByPath(this.gameObject, "Unrecord");

        for (int i = 0; i < 5; i++)
        {
            m_star[i] = Myutility.FindChildrenByPath<Transform>(m_grade, (i + 1).ToString()).gameObject;
        }

        UIObjectSelect select = Myutility.SafeAddComponent<UIObjectSelect>(this.gameObject);
        // Index 0 is the record group and index 1 the placeholder, which is how SetData's
        // SetSelect calls use them.
        select.Init(new GameObject[]{ m_grade, m_unregist});
    }

    /** 데이터세팅 */
    public void SetData(int p_amanacIndex)
    {
        int index = p_amanacIndex;
        FishData fishdata = GameMgr.Instance.FishBook.FindAlmanacCardByCardListIndex(index);
        FishBaseData basedata = GameMgr.Instance.Database.FindData<FishBaseData>(fishdata.fishBasecode);
        TextData txt = GameMgr.Instance.Database.FindData<TextData>(basedata.GetAttribute(FishBaseData.eInt.TextCode));

        // A grade of 0 means the fish is not registered yet.
        bool regist = (fishdata.grade == 0 ? false : true);

        m_fishName.text = txt.GetAttribute(TextData.eStr.Text1);

        UIObjectSelect select = this.gameObject.GetComponent<UIObjectSelect>();

        if (regist)
        {
            select.SetSelect(0);
            int i = 0;
            // Example, grade 3: stars 1 to 3 are turned on, then the same i carries into the
            // second loop and turns off stars 4 and 5.
            for (; i < fishdata.grade; i++)
            {
                m_star[i].SetActive(true);
            }
            for (; i < 5; i++)
            {
                m_star[i].SetActive(false);
            }
        }
        else
        {
            select.SetSelect(1);
        }
    }
}
