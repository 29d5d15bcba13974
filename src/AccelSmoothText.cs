/*
 * Debug panel that moves a yacht's turning value up or down in steps of 0.5 and shows the result.
 * Enabling the component shows the panel and connects its two buttons. Each press finds the player
 * object by name on first use, adds the step to its YachtControlScript.rotAng, and writes the new
 * value to the label with two decimals.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AccelSmoothText : MonoBehaviour
{
    public GameObject m_DebugUI;

    UIButton m_up;
    UIButton m_down;
    UILabel m_value;

    GameObject m_target;

    void OnEnable()
    {
        m_DebugUI.SetActive(true);
        Init();
    }

    void OnDisable()
    {
        m_DebugUI.SetActive(false);
    }

    /// <summary>
    /// Runs on every OnEnable, so the buttons are looked up and connected again each time the
    /// component is enabled.
    /// </summary>
    public void Init()
    {
        m_up = Myutility.FindChildrenByPath<UIButton>(m_DebugUI, "Button_up");
        m_down = Myutility.FindChildrenByPath<UIButton>(m_DebugUI, "Button_down");

        Myutility.SafeAddComponent<UI_Button_Action>(m_up.gameObject).Connect(Action_up);
        Myutility.SafeAddComponent<UI_Button_Action>(m_down.gameObject).Connect(Action_down);

        m_value = Myutility.FindChildrenByPath<UILabel>(m_DebugUI, "Value");
    }

    public void Action_up()
    {
        ChangeValue(0.5f);

    }

    public void Action_down()
    {
        ChangeValue(-0.5f);
    }

    /// <summary>
    /// Does nothing while the target cannot be found. For example, rotAng 1.25 plus 0.5 shows
    /// "1.75".
    /// </summary>
    public void ChangeValue(float p_value)
    {
        if (!TargetSet())
        {
            return;
        }

        YachtControlScript yachtScript = m_target.GetComponent<YachtControlScript>();
        yachtScript.rotAng +=  p_value;
        m_value.text = yachtScript.rotAng.ToString("F2");
    }

    /// <summary>
    /// Keeps the found object in m_target, so GameObject.Find runs again only while the target is
    /// still null.
    /// </summary>
    public bool TargetSet()
    {
        if (m_target == null)
            m_target = GameObject.Find("Player_MoveYaot");
        if (m_target != null)
            return true;

        return false;
    }
}
