/*
 * Debug button that raises the friend invite count and mails the invite gifts whose thresholds the
 * raise crosses. The coroutine sends the increase request and waits for it. It then checks each
 * InviteGiftCount entry against the count before and after the raise. For each threshold crossed,
 * it registers a mail with that gift's reward, one after another.
 */
using UnityEngine;
using System.Collections;

public class DebugFriendInvite : MonoBehaviour 
{
    public int m_inputSubCode;
    public UI_Button_Action m_actSend;

    private void Act_RegistMoveQuest()
    {
        // A count of zero falls back to 1, and the 1 is written back to the field.
        if (m_inputSubCode == 0)
        {
            m_inputSubCode = 1;
        }

        StartCoroutine(IEInviteCountCommint(m_inputSubCode, 1));
    }

    IEnumerator IEInviteCountCommint(int count, int type)
    {
        SYSMgr_Friend fr = GameMgr.Instance.Friend;

        using (RequestAsync reqAsync = fr.RequestInviteIncreaseCount(type, count))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            if (reqResult == 1)
            {
            }
        }

        // A gift qualifies when its threshold is above current and at most next. For example,
        // current 4 and count 1 give next 5, so threshold 5 is mailed and threshold 4 is skipped.
        int current = fr._totalInviteCount;
        int next = current + count;
        for (int i = 0, imax = DataDefine.FRIEND.DATA.InviteGiftCount.Length; i < imax; i++)
        {
            int inviteCount = DataDefine.FRIEND.DATA.InviteGiftCount[i];
            if (inviteCount <= current
            || inviteCount > next)
            {
                continue;
            }

            // InviteGiftCode runs parallel to InviteGiftCount, so the same index gives the gift's
            // data code.
            int code = DataDefine.FRIEND.DATA.InviteGiftCode[i];
            CheckBonusData giftData = GameMgr.Instance.Database.FindData<CheckBonusData>(code);
            int rewardCode = giftData.GetAttribute(CheckBonusData.eInt.RewardCode);
            int rewardCount = giftData.GetAttribute(CheckBonusData.eInt.RewardValue);
            yield return StartCoroutine(GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.FRIENDINVITE, rewardCode, rewardCount, true));
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "초대"))
        {
            Act_RegistMoveQuest();
        }
    }
}
