/*
 * Plays a success effect at a given position and hides itself when the "success" clip stops. The
 * clip runs at double speed when the game is slowed down.
 */
using UnityEngine;

// 런낚시 성공 
public class CsRunSuccess : MonoBehaviour 
{
	
	
	private bool	m_nOnStart;

	private GameObject mNote;
	


	void Start() 	
	{		
	}
	
	
	void OnEnable() 
	{		
		m_nOnStart = false;

		mNote = Myutility.FindChildrenByPath(gameObject, "success1");

		// Rewound on enable and again in StartNoteDraw, so a reused effect always starts at frame
		// zero.
		mNote.animation["success"].normalizedTime = 0;
	}
	
	
	
	void LateUpdate()
	{
		
		// Until StartNoteDraw runs, a clip that is not playing must not hide the object.
		if (m_nOnStart == false)	return;
		
		
		if(mNote.animation.isPlaying == false)	
			gameObject.transform.gameObject.SetActive(false);
		
	}

	void StartNoteDraw(Vector3	pos)
	{
		m_nOnStart = true;
		
		
		transform.localPosition = pos;
		
		mNote.animation["success"].normalizedTime = 0;
		
		if(Time.timeScale < 1)
			mNote.animation["success"].speed = 2;
	}


}
