using UnityEngine;
using System.Collections;

// The lounge's dummy NPC: a captain dressed as its DummyNPCData row says, who plays the actions of its
// DummyActionData rows one after another, each with its line (the female or the male captain's) for the
// action's time. Skip ends the action playing now.
public class DummyController : MonoBehaviour
{
    [SerializeField] private CharacterCostumScript m_character;
    [SerializeField] private UILabel m_labelTalk;
    [SerializeField] private int m_npcCode;
    [SerializeField] private int[] m_actionCodes = new int[0];

    private bool m_isShow;
    private byte m_characterType;
    private int m_actionIndex;
    private float m_actionEndTime;

    public void ShowDummyNPC()
    {
        if (m_isShow)
            return;

        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine()
    {
        DummyNPCData npc = GameMgr.Instance.Database.FindData<DummyNPCData>(m_npcCode);
        if (npc == null || m_actionCodes.Length == 0)
            yield break;

        m_characterType = (byte)npc.GetAttribute(DummyNPCData.eShort.ChracterType);
        int[] partsCode = new int[(int)DummyNPCData.eInt.Reel];
        for (int i = 0; i < partsCode.Length; i++)
        {
            partsCode[i] = npc.GetAttribute((DummyNPCData.eInt)(i + 1));
        }
        yield return StartCoroutine(m_character.NewCharacterGenerate(m_characterType, partsCode));

        m_isShow = true;
        m_actionIndex = -1;
        NextAction();
    }

    void Update()
    {
        if (m_isShow && Time.time >= m_actionEndTime)
            NextAction();
    }

    private void NextAction()
    {
        m_actionIndex = (m_actionIndex + 1) % m_actionCodes.Length;
        LoadAllDataScript database = GameMgr.Instance.Database;
        DummyActionData action = database.FindData<DummyActionData>(m_actionCodes[m_actionIndex]);
        if (action == null)
        {
            m_actionEndTime = Time.time + 1f;
            return;
        }

        m_character.PlayBasicAnimation(action.GetAttribute(DummyActionData.eStr.AniName), true);

        bool female = m_characterType == (byte)DefineEnum.eCharacterType.Female;
        int textCode = action.GetAttribute(female ? DummyActionData.eInt.FemaleTextCode : DummyActionData.eInt.MaleTextCode);
        TextData textData = textCode == 0 ? null : database.FindData<TextData>(textCode);
        Myutility.SafeActive(m_labelTalk, textData != null);
        if (textData != null)
            m_labelTalk.text = textData.GetAttribute(TextData.eStr.Text1);

        m_actionEndTime = Time.time + Mathf.Max(1, action.GetAttribute(DummyActionData.eInt.AniTime));
    }

    // The player did something else: the NPC stops its action and its line.
    public void Skip()
    {
        if (!m_isShow)
            return;

        Myutility.SafeActive(m_labelTalk, false);
        m_actionEndTime = Time.time;
    }
}
