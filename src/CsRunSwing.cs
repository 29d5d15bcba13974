/*
 * Runs the swing note: the player holds the reel and drags sideways before a timer clip runs out.
 * The reel, arrow guide and timer clips are stepped by hand each frame with speed 0, instead of
 * being played normally. Type 38 uses the left arrow and needs a leftward drag; type 39 uses the
 * right arrow and needs a rightward drag. When the drag passes 50 units, the arrow clip time gives
 * the grade. An arrow that reaches its end while held, or a timer that runs out, sends judgement
 * 0. SendJudge stops the reeling sound, reports to the note manager and hides the note.
 */
using UnityEngine;

/// <summary>
/// 런 피쉬 상단 뛰는
/// </summary>
public class CsRunSwing : MonoBehaviour
{
		#region const value
		readonly string REELANI 		= "REEL" ;
		readonly string SWINGANI 		= "Swing_guide";
		readonly string TIMEANI   		= "Swing_time" ;
		readonly string GUIDEPATH 		= "Guide"      ;
		public   float	 ANISPEED_ARROW_SPEED 		= 1.0f;
		public   float	 ANISPEED_TIME_SPEED  		= 1.0f;
		const    float	 ANISPEED_REEL_FORWARD = 4f;
		const    float	 ANISPEED_REEL_REVERS  = -10f;
		const    float	 LIMITE_TIME           = 4f;

		/// <summary>
		/// Upper bounds on the arrow time. The first bound above the time gives an index, and
		/// GetJudge maps that index through the tables below.
		/// </summary>
		private static readonly float[] JUDGETIME = {0.50f, 0.86f, 0.95f, 1.00f, 1.083f, 1.50f	};
		private static readonly float[] BADINDEX  = {0, 5} ;
		private static readonly float[] GOODINDEX = {1, 4} ;
		private static readonly float[] GREATINDEX= {2};
		private static readonly float[] PERFACTINDEX={3};
		
		const float    BAD_1	     		= 0.50f;
		const float	 GOOD_1				= 0.86f;
		const float	 GREAD_1				= 0.95f;
		const float	 PERFACT				= 1.00f;
		const float	 GREAD_2				= 1.083f;
		const float	 BAD_2				= 1.50f;
		const float 	 JUDGEDIST			= 50f;	
#endregion
	
	CsNoteManager	_csNoteMgr;
	GameObject	_reelObj;
	Animation	_reelAni;
	AnimationState	_reelAniState;
	GameObject	_leftArrowObj		;
	GameObject	_rightArrowObj		;
	GameObject	_arrowGuideObj		;
	AnimationState	_arrowAniState;
	GameObject	_timeObj	;
	Animation   	_timeAni ;
	AnimationState	_timeAniState;
	// 상태값들 
	int			mNoteType;

	bool			m_nOnStart;
	bool		_isPressed;
	bool		_isInit;

	float		_totalMoveDist;

	AudioSource _audio;

	float 		_timeSpeed;	
	
	GameObject  _guildObject;
	UILabel	    _guidText;

/// <summary>
/// Runs once, from the first OnEnable. It finds the child objects and registers the reel press and
/// drag handlers.
/// </summary>
public void	Init(){
	 _guildObject      = Myutility.FindChildrenByPath<Transform>(gameObject, "text").gameObject;
	 _guidText         = Myutility.FindChildrenByPath<UILabel>(gameObject,"text/Label") ;
	 _guidText.text    = SYSMgr_Localize.GetText(1716);
	
	_csNoteMgr       	= FishingSceneController.Instance.o_NoteMgr.GetComponent<CsNoteManager>();

	_reelObj         	= Myutility.FindChildrenByPath<Transform>(gameObject, "note_reel").gameObject;
	_reelAni         	= Myutility.FindChildrenByPath<Animation>(_reelObj, REELANI);
	_reelAniState    	= _reelAni[REELANI];

	_leftArrowObj    	= Myutility.FindChildrenByPath<Transform>(gameObject, "Arrow_Left").gameObject;
	_rightArrowObj   	= Myutility.FindChildrenByPath<Transform>(gameObject, "Arrow_Right").gameObject;
		
	_timeObj         	= Myutility.FindChildrenByPath<Transform>(gameObject, "time").gameObject;
	_timeAni         	= _timeObj.animation;
	_timeAniState    	= _timeAni[TIMEANI];


	_reelAniState.wrapMode        =  WrapMode.Loop ;
	_timeAniState.wrapMode        =  WrapMode.Once ;
	
	UIEventListener.Get(_reelObj).onPress = OnReelPress ;
	UIEventListener.Get(_reelObj).onDrag  = OnReelDrag;
}

// 스킬을 반영한 타임 어니의 스피도를 가져온다.
void SetTimeAniSpeed()
{
	if(_csNoteMgr.marbleSkillMgr == null)
		return ;
	
	// A larger skill bonus slows the timer. For example, a bonus sum of 10 gives 4 / (4 + 1) =
	// 0.8, so the timer runs at 80% speed. With no skill manager, _timeSpeed keeps its previous
	// value.
	_timeSpeed = LIMITE_TIME / (LIMITE_TIME + (_csNoteMgr.marbleSkillMgr.GetActiveValue(eNewState.SWING_DEAD_TIME) + _csNoteMgr._addSwingDeadTime) * 0.1f);

}

void		OnEnable() 
{
	if(!_isInit)
	{
		Init();
		_isInit = true;
	}

	SetTimeAniSpeed();
}
private void OnDestroy()
{
	if(_audio != null)
	{
		_audio.Stop();
		SYSMgr_Audio.Instance.StopEffectSound(gameObject.GetInstanceID());
	}
}
 /// <summary>
 /// Sets every clip to time 0 and speed 0, so that only the Update* methods advance them. The arrow
 /// guide is taken from the left arrow for type 38 and from the right arrow for any other type.
 /// </summary>
 void		SetAnimationData() 
{

	_reelAniState  .time         =  0f;
	_reelAniState  .speed        =  0f;

	_timeAniState  .time         =  0f;
	_timeAniState  .speed        =  0f;

	if (mNoteType == 38){
		_arrowGuideObj   	= Myutility.FindChildrenByPath<Transform>(_leftArrowObj, GUIDEPATH).gameObject;
		_arrowAniState 		= _arrowGuideObj.animation[SWINGANI];
		_arrowAniState.speed	= 0f;
		_arrowAniState.time  	= 0f;
		}
	else{
		_arrowGuideObj   	= Myutility.FindChildrenByPath<Transform>(_rightArrowObj, GUIDEPATH).gameObject;
		_arrowAniState 		= _arrowGuideObj.animation[SWINGANI];
		_arrowAniState.speed	= 0f;
		_arrowAniState.time  	= 0f;
		}	
	}

 void 		StartArrow() 
{
	_reelAni.Play();
	_timeAni.Play();
	
	if (mNoteType == 38)
	{
		_leftArrowObj     	.SetActive(true);
		_rightArrowObj    	.SetActive(false);		
	}
	else
	{
		_leftArrowObj     	.SetActive(false);
		_rightArrowObj    	.SetActive(true);		
	}
}	

void 		StartNoteDraw(Vector3	pos) 
{
	// Reeling Sound 
	_audio = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.REELING), gameObject.GetInstanceID());
	_audio.Play();
	_audio.volume = 0f;
	// init 
	m_nOnStart		= true;
	_isPressed	    = false;
	_totalMoveDist  = 0;


	SetAnimationData();
	StartArrow();
	SetGuidText();
}

void 		SetNoteType(int nType){         mNoteType 	= nType; }

void		SetGuidText()    {	_guildObject.SetActive(_csNoteMgr.IsSwingGuid); }

//-------------------------------------------------------------------
void		OnReelPress(GameObject g , bool state)
{
	if(_isPressed != state){
		_isPressed = state ;
		// Releasing the reel discards the drag, so the swing must be made in one continuous hold.
		if(!_isPressed) 
			_totalMoveDist = 0	;
		_audio.volume      = _isPressed ? 1f : 0f;
	}
	
}

//-------------------------------------------------------------------
void		OnReelDrag(GameObject g , Vector2 delta)
{
	_totalMoveDist  += delta.x;
}

	
void Update()
{
	// AutoJudge and JudgeCheck run before movement, so they see the values from the previous
	// frame.
	if (!m_nOnStart) return;
			
	AutoJudge();
	JudgeCheck();
	
	// set param 
	if(_isPressed)
	{
	
		// While held, the arrow guide is shown and runs forward. If it reaches the end of its
		// clip, the note fails with judgement 0.
		if(_arrowAniState.time <= 0)
		{
			_arrowAniState.time = 0;
			_arrowGuideObj.SetActive(true);
			_arrowGuideObj.animation.Play();
		}
		
		if(_arrowAniState.time >= _arrowAniState.length)
		{
			_arrowGuideObj.animation.Stop();
			_arrowGuideObj.SetActive(false);
			SendJudge(0);
		}

		UpdateArrow(ANISPEED_ARROW_SPEED)   ;
		UpdateReel (ANISPEED_REEL_REVERS )  ;

	}
	else
	{
		// While released, the guide runs back at the same rate and hides at zero, and the reel
		// winds forward instead of backward.
		if(_arrowGuideObj.activeSelf)
		{
			if(_arrowAniState.time <= 0)
			{
				_arrowGuideObj.animation.Stop();
				_arrowGuideObj.SetActive(false);
			}
			UpdateArrow(-ANISPEED_ARROW_SPEED)   ;	
		}
		UpdateReel (ANISPEED_REEL_FORWARD )  ;
	}
	UpdateTime (_timeSpeed)			;
}

void AutoJudge()
{
	if(FishingSceneController.Instance.AutoFishing == false)
		return;
	
	// Auto fishing holds the reel itself. Once the arrow passes 0.86, it sets the drag past
	// JUDGEDIST in the needed direction, so JudgeCheck grades the note on the next frame. An arrow
	// at 0.9, for example, grades GREAT.
	if(_isPressed==false)
		_isPressed = true;
	
	// perfect
	if(_arrowAniState.time > GOOD_1)
	{
		if(mNoteType == 38)
			_totalMoveDist = -100.0f ;
		else
			_totalMoveDist = 100.0f ;
		return;
	}
}


void UpdateReel (float speed)
{
	_reelAniState .time +=  speed * Time.deltaTime   ;
}


void UpdateArrow(float speed)
{
	_arrowAniState .time +=  speed * Time.deltaTime   ;
}

void UpdateTime (float speed)
{
	_timeAniState .time +=  speed * Time.deltaTime   ;}


	// 시간 체크 
	
void JudgeCheck()
{
		// Time Over
	if(_timeAniState.enabled == false)
	{
		SendJudge(0);
		return ;
	}

	// Leftward drags are negative, so type 38 needs -50 or less and type 39 needs +50 or more. A
	// drag with the wrong sign never passes.
	if (mNoteType == 38){
		if (_totalMoveDist <= -JUDGEDIST ){
			Judge(); 
			return;
		}	}
	else if (mNoteType == 39) {
		if (_totalMoveDist >= JUDGEDIST ){
			Judge();
			return ;
		}
	}
}
	
void Judge()
{
	 // For example, an arrow time of 0.97 first falls below 1.00 at index 3, which is PERFECT. A
	 // time of 1.05 falls at index 4, which is GOOD. At 1.50 or later, no bound matches and
	 // nothing is sent.
	 float time = _arrowAniState.time ;

	for ( int i = 0 , iMax = JUDGETIME.Length ; i < iMax ; i ++){
		if(time < JUDGETIME[i]) {
			SendJudge(GetJudge(i));
			break;
		}
	}
}

int 		GetJudge( int	index )
{
	for(int i = 0 , iMax = BADINDEX.Length ; i < iMax ; i++)
		if(index == BADINDEX[i]) return (int)NOTE_JUDGE.BAD ;

	for(int i = 0 , iMax = GOODINDEX.Length ; i < iMax ; i++)
		if(index == GOODINDEX[i]) return (int)NOTE_JUDGE.GOOD ;

	for(int i = 0 , iMax = GREATINDEX.Length ; i < iMax ; i++)
		if(index == GREATINDEX[i]) return (int)NOTE_JUDGE.GREAT;

	for(int i = 0 , iMax = PERFACTINDEX.Length ; i < iMax ; i++)
		if(index == PERFACTINDEX[i]) return (int)NOTE_JUDGE.PERFECT;

	// Only an index outside all four tables reaches this line; indices 0 to 5 are all listed.
	return (int)NOTE_JUDGE.MISS ;
}

void SendJudge( int	judge )
{
	// _audio is cleared after stopping, so OnDestroy does not stop the sound a second time.
	if(_audio != null)
	{
		_audio.volume = 0;
		_audio.Stop();
		SYSMgr_Audio.Instance.StopEffectSound(gameObject.GetInstanceID());
		_audio = null;
	}

	_csNoteMgr.JudgeNote(judge ,0 , true,  mNoteType, 8 ); 
	
	
	m_nOnStart = false;
	gameObject.SetActive(false);
}
	
	
	

}
