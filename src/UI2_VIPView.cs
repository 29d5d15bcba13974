/*
 * Fills a VIP panel's head and body text, level labels and progress slider from values the caller
 * passes in.
 */
using UnityEngine;

public class UI2_VIPView : MonoBehaviour
{
	public UILabel labelHead ;
	public UILabel labelBody ;

	public GameObject btnColose ;
	public GameObject btnLeftArrow ;
	public GameObject btnRightArrow ;

	public UILabel labelCurrentVipLevel ;
	public UILabel labelNextVipLevel ;
	public UISlider sliderProgress ;
	public UILabel labelSliderRate ;

	public UILabel labelSliderRateShadow ;

	public void SetViewVipInfoData(string headText , string bodyText)
	{
		// head
		labelHead.text = headText ;
		
		// body
		labelBody.text = bodyText ;
	}
	
	public void SetViewMyVIPData(int currentVipLevel , float rate , int next , int current)
	{
		// vip current , next
		labelCurrentVipLevel.text = string.Format ("VIP {0}" , currentVipLevel.ToString()) ;
		
		var nextVip = currentVipLevel + 1 ;
		// Levels past 10 show MAX, so current level 10 shows MAX for the next level.
		if (nextVip > 10 )
		{
			labelNextVipLevel.text = string.Format ("MAX" , nextVip.ToString());
		}
		else
		{
			labelNextVipLevel.text = string.Format ("VIP {0}" , nextVip.ToString());
		}
		
		// slider
		sliderProgress.Set(rate , true) ;
		// Progress reads as current/next, for example 300/500; once next is not above current, for
		// example 500/500, MAX is shown instead.
		if ( next > current )
		{
			labelSliderRate.text = string.Format ("{0}/{1}" , current.ToString() , next.ToString()) ;
		}
		else
		{
			labelSliderRate.text = "MAX" ;
		}
	}
}
