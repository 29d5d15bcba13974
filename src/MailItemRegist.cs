/*
 * Debug button that registers a mail item from a code string and a count set in the inspector. The
 * code string becomes an integer code, and the mail manager sends it with the count. GameMgr waits
 * on that request.
 */
using UnityEngine;

public class MailItemRegist : MonoBehaviour
{
    public enum eType
    {
        ARCHIVE,
        QUEST,
        FISHBOOK,
        LEVELUP,
        VIP,
    }

    public eType m_inputType = eType.ARCHIVE;
    public string m_inputCode;
    public int m_inputCount;

    public UI_Button_Action m_actSend;

    private void Act_RegistMail()
    {
        int code = Myutility.ConvertStrCodeToIntCode(m_inputCode);
        int cnt = m_inputCount;

        string title;
        string contents;
        // Looks up localized title and contents text for the selected type. ARCHIVE and FISHBOOK
        // set only contents. VIP falls to the default branch and gets empty strings.
        switch (m_inputType)
        {
            case eType.ARCHIVE:
                contents = SYSMgr_Localize.GetText(1327);
                break;
            case eType.QUEST:
                title = SYSMgr_Localize.GetText(1449);
                contents = SYSMgr_Localize.GetText(1447);
                break;
            case eType.FISHBOOK:
                contents = SYSMgr_Localize.GetText(1167);
                break;
            case eType.LEVELUP:
                title = SYSMgr_Localize.GetText(1186);
                contents = SYSMgr_Localize.GetText(1187);
                break;
            default:
                title = string.Empty;
                contents = string.Empty;
                break;
        }

        GameMgr.Instance.RequestWait(null, GameMgr.Instance.Mail.RequestMailItemRegister(1, code, cnt));
    }

    /// <summary>
    /// Sends a register request with a fixed item code and a count of 10000, without waiting for
    /// the result.
    /// </summary>
    void GenerateCash ()
    {
        GameMgr.Instance.Mail.RequestMailItemRegister(1, 20400020, 10000);
    }

	void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "메일아이템등록"))
        {
            Act_RegistMail();
        }
    }
}
