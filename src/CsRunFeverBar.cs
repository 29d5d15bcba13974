/*
 * Supports fever mode: a holder pairs a fish object with a note and destroys both; notes record
 * when they were activated and report expiry two seconds later. A timer drains a slider from 1 to
 * 0 over (5 + skill bonus) seconds, then hides itself and ends fever through the note manager.
 */
using UnityEngine;

public class FeverObject
{
	public GameObject _fishObject = null;
	public CsRunFeverNote _noteObject = null;
	
	public FeverObject(){}
	
	public void Destroy()
	{
		if(_fishObject != null) GameObject.Destroy(_fishObject);
		if(_noteObject != null) GameObject.Destroy(_noteObject);
		_fishObject = null;
		_noteObject = null;
	}
}

public class CsRunFeverBar : MonoBehaviour {

}

public class CsRunFeverNote : MonoBehaviour {

	private const float DURINGTIME = 2.0f;
	
	private Transform _trans;
	
	private int noteIndex;
	public int NoteIndex { get{ return noteIndex;} set { noteIndex = value;} }
	
	private float _activeTime;
	
	public bool activeSelf{ get{ return gameObject.activeSelf; } }
	public bool IsOverTime{ get{ return (Time.time >= _activeTime + DURINGTIME) ? true : false; } }

	public void SetLayer( int layer )
	{
		gameObject.layer = layer;
	}

	public void SetActive(bool state)
	{
		gameObject.SetActive(state);
		if(state == true)
		{
			// Draw depends on this cached transform, so SetActive(true) must run before Draw.
			_trans = this.transform;
			_activeTime = Time.time;
		}
	}
	
	public void Draw(Vector3 pos)
	{
		_trans.localPosition = pos;
	}
}


public class CsRunFeverTime : MonoBehaviour
{	
	private UISlider m_FeverTime ;
	private CsNoteManager Cs_NoteMgr;
	private float mTime;

	private void OnEnable()
	{
	
		Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
	
		m_FeverTime = Myutility.FindChildrenByPath(gameObject,"fevertime/Time").GetComponent<UISlider>();
		m_FeverTime.sliderValue = 1.0f;		
		
		int addTime = 0;
		if(Cs_NoteMgr != null)  addTime = Cs_NoteMgr.FishingSkillController.AddFeverTime;
		// Drain rate per second: with AddFeverTime 3, mTime is 1/8, so the slider empties in 8
		// seconds.
		mTime = 1.0f / (5 + addTime );
	}
	
	private void Update() 
	{
		if(m_FeverTime.sliderValue >= 0.0f )
		{
			m_FeverTime.sliderValue -= mTime * Time.deltaTime;
			// Deactivating the object stops further Update calls, so End_Fever runs once per
			// enable.
			if(m_FeverTime.sliderValue <= 0.0f )
			{
				transform.gameObject.SetActive(false);
				Cs_NoteMgr.End_Fever();
			}
		}
	}
}
