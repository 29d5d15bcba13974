/*
 * Holds stat labels and progress sprites, and calls SetValueAndProgress with each index from 0
 * through 4 whenever it is enabled.
 */
using UnityEngine;

public class UI_StatInfoScript : MonoBehaviour 
{
	public UILabel attack;
	public UISprite attackProgress;
	public UILabel control;
	public UISprite controlProgress;
	public UILabel skill;
	public UISprite skillProgress;	
	public UILabel luck;

	void OnEnable()
	{
		for (int i = 0; i < 5; i++)
			SetValueAndProgress(i);	
	}	
	
	void Start () {
	}

	void Update () {
	}

	public void SetValueAndProgress(int i)
	{
	}
}
