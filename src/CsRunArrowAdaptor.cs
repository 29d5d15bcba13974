/*
 * A simpler drag-judged note with no animation. StartNoteDraw only stamps the start time.
 * LateUpdate reports judge 0 and hides the object after a fixed 2 seconds, unless a release has
 * already scored judge 2 and hidden it. Only types 35, 36 and 37 can be hit, with a 10-unit
 * threshold. In auto-fishing mode, AutoJudge supplies a 20-unit drag after 1 second. m_state is
 * only passed on to the note manager.
 */
using UnityEngine;

public class CsRunArrowAdaptor : MonoBehaviour
{	
	#region 상수
	private const float AUTOJUDGETIME = 1.0f;
	#endregion

	#region 멤버
	private Vector2 m_vTouch;
	private bool m_nOnStart;
	private float m_fStartTime;
	
	private CsNoteManager Cs_NoteMgr;

	int mNoteType;

    protected int m_sound;
    protected int m_instID;

	private int m_state;

	void Start()
	{
	}
	#endregion
	#region 설정

    public void OnEnable()
    {
        m_instID = gameObject.GetInstanceID();
        SoundInit();

		m_nOnStart 		= false;
		m_vTouch		= Vector2.zero;
		Cs_NoteMgr		= FishingSceneController.Instance.Cs_NoteMgr;
	}

    protected void SoundInit()
    {
    }

	#endregion

	#region 연출
	
	/// <summary>
	/// The judge argument is not read. This is reached only from the hit branches for types 35–37:
	/// 35 and 36 play LEFT_SWING, and 37 plays UP_SWING.
	/// </summary>
	protected void Fx_Play( int judge )
	{
		if(	mNoteType == 35 )
		{
			m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.LEFT_SWING);
		}
		else if(	mNoteType == 36 )
		{
			m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.LEFT_SWING);
		}
		else if(	mNoteType == 37 )
		{
			m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.UP_SWING);
		}
		SYSMgr_Audio.Instance.PlaySound(m_sound, m_instID);
	}
	#endregion
	
	#region MonoBehaviour Callback
	
	public void LateUpdate()
	{
		if(	m_nOnStart == false) return;

		AutoJudge();
		
		float fTime = Time.time - m_fStartTime;
		
		// The timeout is a fixed 2 seconds, whatever m_state is.
		if (fTime >= 2.0f)
		{
			Cs_NoteMgr.JudgeNote(0, 0, false, mNoteType, m_state);
			// A hit deactivates the object first. LateUpdate then stops running, so no timeout
			// judgment follows a hit.
			transform.gameObject.SetActive(false);
		}
	}
	
	private void AutoJudge()
	{
		if (FishingSceneController.Instance.AutoFishing == false)
			return;
		
		float fTime = Time.time - m_fStartTime;
		
		//드래그 할 만한 시간이 되었다면 실행 한다.
		if (fTime >= AUTOJUDGETIME)
		{
			// Example: type 36 gets (20, 0), which clears the x > 10 test in OnPress.
			Vector2 v2 = Vector2.zero;
			
			if (mNoteType == 35)
			{
				v2 = new Vector2(-20, 0);
			}
			else if (mNoteType == 36)
			{
				v2 = new Vector2(20, 0);
			}
			else if (mNoteType == 37)
			{
				v2 = new Vector2(0, 20);
			}
			
			OnDrag(v2);//드래그
			OnPress(false);
		}
	}
	
	#endregion
	#region 사용자 조작

	public void StartNoteDraw()
	{
		m_fStartTime 	= Time.time;
		
		m_nOnStart = true;
	}
	
	public void SetNoteType( int nNote)
	{
		mNoteType = nNote;
	}
	
	
	public void SetCurrentState(int nState)
	{
		m_state = nState;
	}
	
	/// <summary>
	/// UI Event를 받아 처리하여, Note의 상태에 따라 처리한다.
	/// </summary>
	/// <param name="isDown"></param>
	public void OnPress(bool isDown)
	{
		if (isDown == false)
		{
			if(	mNoteType == 35 )
			{
				// The threshold here is 10, against 2 in CsRunArrow.
				if ( m_vTouch.x < -10 )
				{
					Cs_NoteMgr.JudgeNote(2, 0, false, mNoteType, m_state);//판정, 노트위치(이펙트) 등록.
					
					Fx_Play(0);
		
					transform.gameObject.SetActive(false);
				}
			}
			else if(mNoteType == 36)
			{
				if (m_vTouch.x > 10)
				{
					Cs_NoteMgr.JudgeNote(2, 0, false, mNoteType, m_state);//판정, 노트위치(이펙트) 등록.
					
					Fx_Play(0);
		
					transform.gameObject.SetActive(false);
				}
			}
			else if(mNoteType == 37)
			{
				if (m_vTouch.y > 10)
				{
					Cs_NoteMgr.JudgeNote(2, 0, false, mNoteType, m_state);//판정, 노트위치(이펙트) 등록.
					
					Fx_Play(0);
		
					transform.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
		// Keeps only the latest delta.
		m_vTouch = delta;
	}

	#endregion
}
