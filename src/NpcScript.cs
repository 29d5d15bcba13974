/*
 * Keeps a static map from code to NpcScript. Awake takes the first run of digits in the object's
 * name as the code ("Npc_0012" gives 12), and OnDestroy drops the entry only while it still points
 * here. Init and Release set the quest mark and show the child that matches it. ShowMoveCamera
 * turns the assigned camera smoothly to a Camera_T child, or to the NPC itself when there is none.
 */
using UnityEngine;
using System.Collections.Generic;

// An NPC of a stage (a child of the stage's NPC object, named by its code): it carries the quest
// mark of the quest it is the target of, and the quest talk turns the camera to it.
public class NpcScript : MonoBehaviour
{
    public enum eQuestMark
    {
        NONE,
        QUESTION_YELLOW,
    }

    private const string CAMERA_POINT = "Camera_T";

    static Dictionary<int, NpcScript> m_npcs = new Dictionary<int, NpcScript>();

    public Camera Camera;

    private int m_code;
    private eQuestMark m_questMark = eQuestMark.NONE;

    public int Code { get { return m_code; } }
    public eQuestMark QuestMark { get { return m_questMark; } }

    public static NpcScript GetNpcScript(int code)
    {
        NpcScript npc;
        m_npcs.TryGetValue(code, out npc);
        return npc;
    }

    void Awake()
    {
        string digits = System.Text.RegularExpressions.Regex.Match(gameObject.name, "[0-9]+").Value;
        // A name without digits gives an empty match, so TryParse fails and the NPC is not
        // registered. A second NPC with the same code replaces the first.
        if (int.TryParse(digits, out m_code))
            m_npcs[m_code] = this;
    }

    void OnDestroy()
    {
        NpcScript npc;
        // Without the identity check, destroying an older duplicate would remove the newer NPC's
        // entry.
        if (m_npcs.TryGetValue(m_code, out npc) && npc == this)
            m_npcs.Remove(m_code);
    }

    public void Init(eQuestMark mark)
    {
        m_questMark = mark;
        ShowMark();
    }

    public void Release()
    {
        m_questMark = eQuestMark.NONE;
        ShowMark();
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void ShowMoveCamera()
    {
        if (Camera == null)
            return;
        Transform point = Myutility.FindChildrenByPath<Transform>(gameObject, CAMERA_POINT);
        Camera.GetComponent<ThirdPersonCamera_Mode>().ChangeTargetSmooth(point != null ? point : transform, -1f);
    }

    void ShowMark()
    {
        // Each mark except NONE has a child named like the enum member, such as "QUESTION_YELLOW".
        // Only the current mark's child is shown, and NONE hides them all.
        foreach (eQuestMark mark in System.Enum.GetValues(typeof(eQuestMark)))
        {
            if (mark == eQuestMark.NONE)
                continue;
            Transform markObject = Myutility.FindChildrenByPath<Transform>(gameObject, mark.ToString());
            if (markObject != null)
                markObject.gameObject.SetActive(mark == m_questMark);
        }
    }
}
