/*
 * Runs a timed tapping round as a chain of coroutines. Each one is started by name as its state
 * plus "_Routine", so every eState name must match a method. SetValue picks the time limit and hit
 * target for grades 1 to 5, then READY waits half a second before START. START moves the note to a
 * random spot each time its Count changes and switches to OVERHIT when the target is reached.
 * OVERHIT adds gold for every further hit until the time runs out. END then hides everything,
 * waits one second and sets the manager's CurrState to 0.
 */
using UnityEngine;
using System.Collections;

public class CsRunPowerFight : MonoBehaviour {
	
	private enum eState {NONE, READY, START, OVERHIT, END};
	
	private const int INCREASEGOLD = 20;
	
	/// <summary>
	/// Eight columns and three rows of note positions; the limit and target tables are read at
	/// grade minus 1, so the grade must be 1 to 5.
	/// </summary>
	private float[] PosX = {-480, -360, -220, -100, 100 , 220, 360, 480};
	private float[] PosY = {120, 0, -120};
	private float[] LimitTime = { 12, 11, 10, 9, 8 };
	private int[] SuccessCount = { 10, 10, 10, 10, 10 };
	
	[HideInInspector] public CsRunPowerNote m_note;
	public UISlider m_timeSlider;
	public UILabel m_timeLabel;
	public GameObject m_overhit;
	public GameObject m_goldObject;
	public UILabel m_goldLabel;
	
	private int m_grade;
	private eState m_state;
	
	private int m_successCount;
	private int m_count;
	private int m_gold;
	private float m_limitTime;
	private float m_startTime;
	private float m_time;
	
	public int Gold{
		get{
			return m_gold;
		}
		set{
			// The label and gold animation update only when the value actually changes, so setting
			// 0 when it is already 0 does nothing visible.
			if(m_gold != value)
			{
				m_gold = value;
				m_goldLabel.text = m_gold.ToString();
				m_goldObject.animation.Play();
			}
		}
	}
	
	void OnEnable ()
	{
		// No coroutine is started here; the round begins when SetValue is called.
		m_state = eState.NONE;
		m_note.SetActive(false);
		m_goldObject.SetActive(false);
	}
	
	private void SetValue(int nGrade)
	{
		m_grade = nGrade;
		m_limitTime = LimitTime[nGrade-1];
		m_successCount = SuccessCount[nGrade-1];
		
		m_note.SetCount(m_successCount);
		
		m_count = 0;
		Gold = 0;
		
		// This only fills the display; the countdown proper starts when START_Routine stamps
		// m_startTime.
		float remainTime = m_limitTime - (Time.time - m_startTime);
		SetRemainTime(remainTime);
		
		m_state = eState.READY;
		StartCoroutine(m_state.ToString()+"_Routine");
	}
	
	IEnumerator NONE_Routine ()
	{
		// Polls each frame until the state leaves NONE, then starts that state's routine.
		while(m_state==eState.NONE)
		{
			yield return null;
		}
		StartCoroutine(m_state.ToString()+"_Routine");
	}
	
	IEnumerator READY_Routine ()
	{
		yield return new WaitForSeconds(0.5f);
		m_state = eState.START;
		StartCoroutine(m_state.ToString()+"_Routine");
	}
	
	IEnumerator START_Routine ()
	{
		m_startTime = Time.time;
		m_note.SetOverHitState(false);
		m_note.SetActive(true);		
		
		int x = SelectIndexPosition_X(m_grade);
		int y = SelectIndexPosition_Y();
		int aniIndex = ConvertPositionIndexToAniIndex(x, y);
		
		m_note.SetPosition(aniIndex, PosX[x], PosY[y]);
		
		// Each frame recomputes the time left; for grade 1 that is 12 seconds for 10 hits. Running
		// out ends the round before any hit is checked.
		do
		{
			float remainTime = m_limitTime - (Time.time - m_startTime);
			SetRemainTime(remainTime);
			if(remainTime <= 0f)
			{
				SetRemainTime(0f);
				m_state = eState.END;
				break;
			}
			// Hits are detected by the note's Count differing from the last value seen, and
			// m_count is synced to it before the target comparison.
			if(m_note.Count != m_count)
			{
				m_count = m_note.Count;
				
				x = SelectIndexPosition_X(m_grade);
				y = SelectIndexPosition_Y();
				aniIndex = ConvertPositionIndexToAniIndex(x, y);
				
				m_note.SetPosition(aniIndex, PosX[x], PosY[y]);
				
				if(m_count == m_successCount)
				{
					m_state = eState.OVERHIT;
					m_note.SetOverHitState(true);
					break;
				}
			}

			yield return null;
		}while(m_state==eState.START);
		
		StartCoroutine(m_state.ToString()+"_Routine");
	}
	
	IEnumerator OVERHIT_Routine ()
	{
		m_goldObject.SetActive(true);
		
		// The clock keeps running from the same start time as START, so OVERHIT only uses the time
		// that is left.
		do
		{
			float remainTime = m_limitTime - (Time.time - m_startTime);
			SetRemainTime(remainTime);
			if(remainTime <= 0f)
			{
				m_state = eState.END;
				break;
			}
			if(m_note.Count != m_count)
			{
				m_count = m_note.Count;
				
				// Each extra hit adds 5 gold through the Gold setter, which refreshes the label.
				Gold += 5;
				
				m_overhit.SetActive(true);
				
				int x = SelectIndexPosition_X(m_grade);
				int y = SelectIndexPosition_Y();
				int aniIndex = ConvertPositionIndexToAniIndex(x, y);
				
				m_note.SetPosition(aniIndex, PosX[x], PosY[y]);
			}
			
			yield return null;
		}while(m_state==eState.OVERHIT);
		StartCoroutine(m_state.ToString()+"_Routine");
	}

	IEnumerator END_Routine ()
	{
		SetRemainTime(0f);
		
		m_note.SetActive(false);
		
		bool success = m_count >= m_successCount ? true : false;
		
		CsNoteManager csNotemgr = FishingSceneController.Instance.Cs_NoteMgr;
		
		// Waits one second before handing control back through CurrState and deactivating.
		yield return new WaitForSeconds(1f);
		csNotemgr.CurrState = 0;
		
		gameObject.SetActive(false);
		yield break;
	}

	private int SelectIndexPosition_X( int grade )
	{
		// The int Random.Range excludes its maximum, so grades 1 and 2 use columns 2 to 5, grades
		// 3 and 4 use columns 1 to 6, and higher grades use all eight.
		if(grade==1 || grade ==2)
			return Random.Range(2, 6);
		else if(grade==3 || grade==4)
			return Random.Range(1, 7);
		else
			return Random.Range(0, 8);
	}
	
	private int SelectIndexPosition_Y()
	{
		return Random.Range(0, 3);
	}

	private void SetRemainTime(float remainTime)
	{
		m_timeLabel.text = remainTime.ToString("F0");
		// The slider shows the fraction of time left, and "F0" rounds the label to whole seconds.
		m_timeSlider.sliderValue = remainTime/m_limitTime;
	}
	
	/// <summary>
	/// The column picks a base clip index and the row subtracts 0, 3 or 6. For example, column 3
	/// and row 1 give 9 minus 3, which is 6, and column 7 and row 2 give 19 minus 6, which is 13.
	/// </summary>
	private int ConvertPositionIndexToAniIndex (int xIndex, int yIndex)
	{
		if(xIndex == 0)
			return ConvertYIndexToAniIndex(7, yIndex);
		else if(xIndex == 1 || xIndex == 2)
			return ConvertYIndexToAniIndex(8, yIndex);
		else if(xIndex == 3)
			return ConvertYIndexToAniIndex(9, yIndex);
		else if(xIndex == 4)
			return ConvertYIndexToAniIndex(17, yIndex);
		else if(xIndex == 5 || xIndex == 6)
			return ConvertYIndexToAniIndex(18, yIndex);
		else
			return ConvertYIndexToAniIndex(19, yIndex);
	}
	
	private int ConvertYIndexToAniIndex (int aniIndex, int yIndex)
	{
		if(yIndex == 0)
			return aniIndex;
		else if(yIndex == 1)
			return aniIndex-3;
		else
			return aniIndex-6;
	}
}
