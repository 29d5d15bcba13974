/*
 * Shows the count of judged notes as a rolling number made of two labels. The labels take turns:
 * one plays the outgoing animation with the old count, and the other plays the incoming animation
 * with the new count.
 */
using UnityEngine;

/// <summary>
/// 물고기,플레이어,puzzle(100%) 손잡이
/// </summary>
public class CsUiReel : MonoBehaviour
{
	
	private bool			_isInit;

	private int currentCounterIndex;
	private int curretnCount;

	private const int MAXCOUNT = 2;
	/// <summary>
	/// The two labels are swapped by currentCounterIndex, which wraps back to 0 at MAXCOUNT.
	/// </summary>
	private NoteCounter[] _counterList = new NoteCounter[MAXCOUNT];

	private CsNoteManager			_noteMgr				;




	private class NoteCounter
	{
		private const string ANI_TOPMID		= "NOTE_COUNT_A";
		private const string ANI_MIDBOTTOM	= "NOTE_COUNT_B";

		private GameObject _obejct;
		private UILabel _label;
		private Animation _ani;
		private Vector3 _firstPosition;
		private int _number;

		public NoteCounter(GameObject obj, Vector3 firstPosition)
		{
			_obejct = obj;
			_label = obj.GetComponent<UILabel>();
			_ani = obj.GetComponent<Animation>();
			_firstPosition = firstPosition;
		}

		/// <summary>
		/// 애니메이션 실행
		/// </summary>
		/// <param name="isNew">새로운 숫자인가</param>
		public void PlayAnimation(bool isNew, int number)
		{
			// The label text is rewritten only when the number changes.
			if(_number != number)
			{
				_number = number;
				_label.text = number.ToString();
			}
		
			_ani.Play(isNew ? ANI_TOPMID : ANI_MIDBOTTOM);
		}

		/// <summary>
		/// 위치 초기화
		/// </summary>
		public void ResetPostion()
		{
			_obejct.transform.localPosition = _firstPosition;
		}
	}

	void Init()
	{
		_counterList[0] = new NoteCounter(Myutility.FindChildrenByPath<Transform>(gameObject, "NOTE_COUNT/1").gameObject, new Vector3(-3, 17f, -100));
		_counterList[1] = new NoteCounter(Myutility.FindChildrenByPath<Transform>(gameObject, "NOTE_COUNT/2").gameObject, new Vector3(-3, 17f, -100));

		_noteMgr = FishingSceneController.Instance.o_NoteMgr.GetComponent<CsNoteManager>();

	}

	
	
	
	void OnEnable() 
	{
		if(!_isInit)
		{
			Init();
			_isInit = true;
		}

		// Each enable starts from a count of 0, so the first nonzero count from the manager
		// triggers a roll.
		currentCounterIndex  = 0;
		curretnCount         = 0;
	}
	
	void Update()
	{
		int currentJudgeNoteCount = _noteMgr.CurrentJudgeNoteCount;
		
		// Example: when the count goes from 0 to 1, label 0 rolls out showing 0 and label 1 rolls
		// in showing 1. When it goes from 1 to 2, label 1 rolls out showing 1 and label 0 rolls in
		// showing 2.
		if(currentJudgeNoteCount != curretnCount)
		{
			_counterList[currentCounterIndex++].PlayAnimation(false, curretnCount);
			
			if(currentCounterIndex == MAXCOUNT)
			{
				currentCounterIndex = 0;
			}
			
			_counterList[currentCounterIndex].PlayAnimation(true, currentJudgeNoteCount);
			curretnCount = currentJudgeNoteCount;
		}
	}
	
}
