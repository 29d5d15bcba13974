/*
 * Debug button that asks the guild manager to add guild experience, with m_inputSubCode as the
 * amount. The coroutine sends the request, waits for it and reads its result code. The using block
 * disposes the request after the wait.
 */
using UnityEngine;
using System.Collections;

public class GuildExpUpEditor : MonoBehaviour
{
    public int m_inputSubCode;
    public UI_Button_Action m_actSend;

    private void Act_RegistMoveQuest()
    {
        // An amount of zero becomes 1 and is stored back in the field.
        if (m_inputSubCode == 0)
        {
            m_inputSubCode = 1;
        }

        StartCoroutine(RequestGuildExpUp(m_inputSubCode));
    }

    IEnumerator RequestGuildExpUp(int exp)
    {
        using (RequestAsync reqAsync = GameMgr.Instance.Guild.RequestGuildExpAdd(exp))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            if (reqResult == 1)
            {
            }
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "길드경험치 증가"))
        {
            Act_RegistMoveQuest();
        }
    }
}
