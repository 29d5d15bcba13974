/*
 * Shows a warning effect that hides itself 1.6 seconds after StartNoteDraw. The time is measured
 * with the scaled Time.time, so a pause holds it open.
 */
using UnityEngine;

// 런낚시 폭발 처리 
public class CsRunWarnning : MonoBehaviour 
{
	


	private bool			m_nOnStart;

	private float			m_fStartTime;	// 노출 순간 시간 



	void Start() 	
	{
				
	}
	
	
	public void OnEnable() 
	{
		// Reset on every enable, so a reused object waits for a new StartNoteDraw before its timer
		// runs.
		m_nOnStart = false;
	}
	
	
	
	public void LateUpdate()
	{
		
		if (m_nOnStart == false)	return;
		
		float fgap = Time.time - m_fStartTime;
		if(fgap >= 1.6f)
		{
			gameObject.transform.gameObject.SetActive(false);
			
		}
	}
	
	
	public void	StartNoteDraw()
	{
		m_fStartTime = Time.time;
		m_nOnStart = true;
	}

		
		

}
