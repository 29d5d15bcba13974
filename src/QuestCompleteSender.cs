/*
 * Debug panel that completes missions by code. Enabling it shows the button and input field, and
 * the first enable attaches the click handlers. One button reads one or two space-separated codes,
 * turns each into an integer code and starts the mission manager's completion coroutine. The other
 * button works only while fishing. It completes the current main quest with the completion codes
 * stored in that quest's mission data.
 */
using System;
using UnityEngine;

public class QuestCompleteSender : MonoBehaviour 
{
    public UIButton m_button;
    public UIInput m_input;
    public UIButton m_button2;

    /// <summary>
    /// Lets Init run only on the first OnEnable, so handlers are not attached again after
    /// re-enabling.
    /// </summary>
    private bool isInit = false;

    void OnEnable()
    {
        if (!isInit)
        {
            isInit = true;
            Init();
        }
        m_button.gameObject.SetActive(true);
        m_input.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        m_button.gameObject.SetActive(false);
        m_input.gameObject.SetActive(false);
    }

    public void Init()
    {
        UI_Button_Action action = Myutility.SafeAddComponent<UI_Button_Action>(m_button.gameObject);
        Myutility.SafeAddComponent<UI_Button_Action>(m_button2.gameObject).Connect(Action_OnlyQuestComplete);
        action.Connect(Action_CompleteQuest);
    }

    void Action_OnlyQuestComplete()
    {
        // Leaves without action unless the user state is FISHING, and also when no main quest is
        // current (code 0).
        if (GameMgr.Instance.state != DefineEnum.eUserState.FISHING)
        {
            return;
        }

        SYSMgr_Mission questMgr = GameMgr.Instance.Mission;
        int mainQuestCode = questMgr.GetCurrentMainQuestCode();
        if (mainQuestCode == 0)
        {
            return;
        }

        MissionData mData = GameMgr.Instance.Database.FindData<MissionData>(mainQuestCode);
        int mainCode = mData.GetAttribute(MissionData.eInt.CompleteMainCode);
        int subCode = mData.GetAttribute(MissionData.eInt.CompleteSubCode);

        StartCoroutine(questMgr.ReciveMissionCompleteCode(mainCode, subCode));
    }

	public void Action_CompleteQuest()
    {
        string inputText = m_input.text;

        if (string.IsNullOrEmpty(inputText))
        {
            return;
        }

        // 입력된 미션 코드 조회
        int mainCode, subCode;
        // Splits on single spaces. "A12 B3" gives the main code from "A12" and the sub code from
        // "B3". A single token sets the sub code to 0, and tokens after the second are ignored.
        string[] split = inputText.Split(' ');
        mainCode = ConvertStringCodeToInt(split[0]);

        if (split.Length == 1)
        {
            subCode = 0;
        }
        else
        {
            subCode = ConvertStringCodeToInt(split[1]);
        }

        SYSMgr_Mission questMgr = GameMgr.Instance.Mission;

        StartCoroutine(questMgr.ReciveMissionCompleteCode(mainCode, subCode));
    }

    /// <summary>
    /// Counts the leading letters and parses the rest as the number. With one letter, the letter
    /// becomes its 0-based alphabet index, so "c5" gives 2 and 5. With two letters, both characters
    /// are passed as typed, as in "AB12". Any other letter count returns 0. A missing number part,
    /// as in "C", makes Convert throw.
    /// </summary>
    public int ConvertStringCodeToInt(string code)
    {
        int len = code.Length;

        int digitPos = 0;
        for (; digitPos < len; digitPos++)
        {
            if (!Char.IsLetter(code[digitPos]))
            {
                break;
            }
        }

        string number = code.Substring(digitPos, len - digitPos);

        if (digitPos == 1)
        {
            return Myutility.ConvertCodeToInt(char.ToUpperInvariant(code[0]) - 'A', System.Convert.ToInt32(number));
        }
        else if (digitPos == 2)
        {
            return Myutility.ConvertCodeToInt(code[0], code[1], System.Convert.ToInt32(number));
        }

        return 0;
    }
}
