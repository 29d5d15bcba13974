/*
 * Draws the fever bar. The shown value eases toward the note manager's CurrFever, and the slider
 * shows it as a fraction of 1000.
 */
using UnityEngine;

// 스킬 바 
public class CsUiSkillbar : MonoBehaviour 
{

	private const int MODE_REEL			= 1;

	private float			mPower;
	private UISlider		mPowerBar;
	
	private CsNoteManager	Cs_NoteMgr;
	
	private int				mBarMode;


	
	void Start() 	
	{
	}
	
	
	void OnEnable() 
	{
		Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		mPowerBar = Myutility.FindChildrenByPath<UISlider>(gameObject, "Progress Bar");		
		mPowerBar.sliderValue = 0;
		mPower = 0;
	    mBarMode = 0;

	}
	
	void Update()
	{		
		float currPower = Cs_NoteMgr.CurrFever;		
		
		float MaxPower = 1000;
		
		if(currPower != mPower)
		{
			// The shown value moves 3 × deltaTime of the gap per frame. For example, with
			// CurrFever 500, shown value 0 and a 0.02 s frame, it moves to 30, and the slider
			// reads 0.03.
			mPower = Mathf.Lerp(mPower, currPower, Time.deltaTime * 3);
			mPowerBar.sliderValue = 1.0f / MaxPower * mPower;
		}
	}	
		


}
