/*
 * Tracks progress through note sections of a fishing pattern. SelectSectionInGrade picks a
 * NoteGradeData record, and NextSection reads the next section code from it. Callers draw notes
 * with GetNote while IsNextNote returns NEXTNOTE, and report each judgment to SetJudgeScore. After
 * 16 judgments the controller moves to the next section and raises the fixed-event flag.
 * ListNoteSection must be assigned before GetNote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal struct NoteInfo
{
    public NoteInfo(GameObject o, int nType)
    {
        mObject = o;
        mType = nType;
    }

    public int mType;
    public GameObject mObject;
}

/// <summary>
/// Sets m_nSig and m_time to zero.
/// </summary>
internal struct TwinNote
{
    public TwinNote( int nNo )
    {
        m_nNoteNo   = nNo;
        m_nSig      = 0;
        m_time         = 0f;
    }

    public int m_nNoteNo;       // 실제 노트 번호
    public int m_nSig;          // 기호 
    public float m_time;         // 이벤트 발생 시간
}

public class NoteSectionController
{
    /// <summary>
    /// Section length. Both the drawn-note index and the judgment count are compared against it.
    /// </summary>
    private const int MAXCOUNT_NOTE = 16;
    /// <summary>
    /// Static, so the edit settings are shared by every controller.
    /// </summary>
    public static bool g_Edit_bMode = false;//에디트작업용
    public static int g_Eidt_SetPatternCode = 0;

    private Dictionary<int, NoteSection> m_ListNoteSection;

    private NoteGradeData m_fishNoteGradeData;
    CsNoteManager m_noteMgr;
    
    private int m_currentNoteSectionCode;
    private int m_currentGrade;
    private int m_previouseGrade;
    private int m_currentSectionIndex;
    private int m_currentNoteIndex;
    private int m_sectionScore;
    private int m_sectionCount;
    private int m_completeJudgeSectionCount;
    private int m_judgeCount;
    private bool m_isFixedEvent;
    private readonly int[] SCORE_SUCESS =  { 0, 20, 40, 60, 80 };
    private readonly int[,] INCREASE_CHANGEGRADE = new[,] { { 0, 1, 2, 2, 2 }, 
                                                            { 0, 1, 2, 2, 2 }, 
                                                            { -1, 0, 1, 2, 2 }, 
                                                            { -1, -1, 0, 1, 1 }, 
                                                            { -1, -1, 0, 0, 1 }, 
                                                            { -1, -1, 0, 0, 0 } };


	/// <summary>
	/// Indexed by m_previouseGrade, so only grades 0–5 are valid.
	/// </summary>
	int[] arr_grade_delay = new int[]{ 1000 , 750, 500, 500 , 500 , 500 }; // 각 단계별 Delay값
	int[] arr_grade_speed = new int[]{ 100 , 100, 125, 150 , 175, 200}; // 각 단계별 Speed값


    public NoteSectionController( CsNoteManager csNoteMgr )
    {
        m_noteMgr = csNoteMgr;
    }

    public Dictionary<int, NoteSection> ListNoteSection
    {
        get
        {
            return m_ListNoteSection;
        }
        set
        {
            m_ListNoteSection = value;
        }
    }

    public bool IsFixedEvent
    {
        set
        {
            m_isFixedEvent = value;
        }
    }

    public int CompleteJudgeSectionCount
    {
        get
        {
            return m_completeJudgeSectionCount;
        }
    }

    public enum RESULT_NEXT
    {
        NEXTNOTE,
        WAITFIXEDEVENT,
        CALLFIXEDEVENT,
    }

    /// <summary>
    /// The fixed-event flag wins. Otherwise NEXTNOTE is returned until 16 notes are drawn, then
    /// WAITFIXEDEVENT until SetJudgeScore finishes the section.
    /// </summary>
    public RESULT_NEXT IsNextNote()
    {
        if (m_isFixedEvent)
        {
            return RESULT_NEXT.CALLFIXEDEVENT;
        }
        else
        {
            if (m_currentNoteIndex != MAXCOUNT_NOTE)
            {
                return RESULT_NEXT.NEXTNOTE;
            }
            else
            {
                return RESULT_NEXT.WAITFIXEDEVENT;
            }
        }
    }

    public NoteData GetNote()
    {
        NoteSection note;

        note = m_ListNoteSection[m_currentNoteSectionCode];

        // The post-increment returns the current note and then advances. A missing section code or
        // a short list throws.
        return note.mListSet[m_currentNoteIndex++];
    }

    public void ResetJedgeSectionCount()
    {
        m_completeJudgeSectionCount = 0;
        m_sectionCount = 0;
    }

    /// <summary>
    /// Judge 2 adds 10, judge 1 adds 5, and others add 0, but every call counts. Example: 16
    /// judge-2 calls reach 160 before the reset.
    /// </summary>
    public void SetJudgeScore(int nJudge)
    {
        if (nJudge == 2)
        {
            m_sectionScore += 10;
        }
        else if (nJudge == 1)
        {
            m_sectionScore += 5;
        }

        m_judgeCount++;

        if (m_judgeCount == MAXCOUNT_NOTE)
        {
            m_completeJudgeSectionCount++;
            m_isFixedEvent = true;

            NextSection();

            m_sectionScore = 0;
            m_judgeCount = 0;
        }
    }

    private void NextSection()
    {
        m_currentNoteIndex = 0;
        // Example: the first call reads attribute 1, the next reads attribute 2, and so on.
        m_currentNoteSectionCode = m_fishNoteGradeData.GetAttribute((NoteGradeData.eInt)(1 + m_sectionCount));
        m_sectionCount++;
    }

    public void SelectSectionInGrade(int grade, int fishCode)
    {
        LoadAllDataScript databaseScript;
        databaseScript = GameMgr.Instance.Database;

        // Edit mode uses the fixed pattern code. Otherwise the fish's attribute 7 + grade gives
        // the code; for example, grade 2 reads attribute 9.
        if (g_Edit_bMode)//에디트 패턴
        {
            m_fishNoteGradeData = databaseScript.FindData<NoteGradeData>(g_Eidt_SetPatternCode);
            m_sectionCount = 0;
            NextSection();
            return;
        }

        //각 단계 Note String Table Code
        m_fishNoteGradeData = databaseScript.FindData<NoteGradeData>(
                                databaseScript.FindData<FishBaseData>(fishCode).GetAttribute((FishBaseData.eInt)(7 + grade))
                            );

        m_sectionCount = 0;
        NextSection();
    }

    public int GetEventNoteSpeed()
    {
        return arr_grade_speed[m_previouseGrade];
    }

    public int GetEventNoteDelay()
    {
        return arr_grade_delay[m_previouseGrade];
    }

    /// <summary>
    /// The section code and grade data are not reset here, so SelectSectionInGrade is still needed
    /// after Init.
    /// </summary>
    public void Init()
    {
        m_currentGrade = 0;
        m_currentSectionIndex = 0;
        m_currentNoteIndex = 0;
        m_sectionScore = 0;
        m_sectionCount = 0;
        m_completeJudgeSectionCount = 0;
        m_judgeCount = 0;
        m_isFixedEvent = false;
        m_previouseGrade = 0;
    }
}
