/*
 * Draws the fish HP bar. Each frame, the shown HP eases toward the fish's current HP, and the
 * slider is set to shown HP divided by max HP.
 */
using UnityEngine;

// 물고기 체력 
public class CsUiFishhp : MonoBehaviour 
{

	private float			m_fFishHp;		// 현재 물고기 체력 


	private UISlider		m_HpBar;

	private CsNoteManager		Cs_NoteMgr;	
	private FishScript          Cs_Fish;

	
	void Start() 	
	{
		
	}
	
	
	void OnEnable() 
	{
		Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		Cs_Fish    = FishingSceneController.Instance.fish.GetComponent<FishScript>();
		
		m_HpBar = Myutility.FindChildrenByPath<UISlider>(gameObject, "Progress Bar");
		
		// Starts from the current HP, so the bar does not animate when it first appears.
		m_fFishHp = (float)Cs_Fish.currentHP;
		float MaxHP = Cs_Fish.MaxHP;
		m_HpBar.sliderValue = 1.0f / MaxHP * m_fFishHp;
		
		
	
	}

	void Update()
	{
		
		float MaxHP   = Cs_Fish.MaxHP;
		float CurFish = (float)Cs_Fish.currentHP;
		
		if(CurFish != m_fFishHp)
		{
			float gapfish = CurFish - m_fFishHp;
			
			// Each frame covers 2 × deltaTime of the remaining gap. For example, with shown HP
			// 100, current HP 80 and a 0.02 s frame, the shown HP moves to 99.2.
			m_fFishHp += Time.deltaTime * 2 * gapfish;
			m_HpBar.sliderValue = 1.0f / MaxHP * m_fFishHp;
			
		}
	}

	
		


}
