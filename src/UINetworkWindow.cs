/*
 * Shows m_window while RequestAsync.ReqCount is nonzero or NetworkManager.IsReconnectBolck() is
 * true, and hides it after requests reach zero and at least 0.5 s of real time has passed since it
 * opened; a separate flag keeps it open through Google Play Games connecting.
 */
using UnityEngine;

public class UINetworkWindow : MonoBehaviour
{
	const float LIMITWAITTIME = 60f;

	public GameObject m_window;
	
	private const float waitTime = 0.5f;
	private float m_startTime;
	private static float m_waitStartTime = 0;

	private bool isGoogleConnecting = false;

	private void Awake()
	{
		m_window.SetActive(false);
	}

	private void Update()
	{
		// 네트워크 대기 창은 한 번 뜨면 최소 0.5초 동안 유지한다.
		if(RequestAsync.ReqCount != 0 || NetworkManager.IsReconnectBolck ())
		{
			if(!m_window.activeSelf)
			{
				m_startTime = Time.realtimeSinceStartup;
				Myutility.SafeActive(m_window, true);	
			}
		}
		else if(RequestAsync.ReqCount == 0 && m_window.activeSelf)
		{
			if(m_startTime + waitTime < Time.realtimeSinceStartup)
			{
				Myutility.SafeActive(m_window, false);		
			}
		}

		//구글에서 커넥팅 껐다 켜졌다하는게 눈에 거슬려 커넥팅 중에는 락을 걸어버림
		if (GooglePlayGamesManager.isConnecting)
		{
			isGoogleConnecting = true;
			Myutility.SafeActive(m_window, true);
		}

		// The window closes only on the frame the connecting flag turns false; if requests are
		// still pending, the first block reopens it next frame with a fresh m_startTime.
		if (isGoogleConnecting && !GooglePlayGamesManager.isConnecting)
		{
			isGoogleConnecting = false;
			Myutility.SafeActive(m_window, false);
		}
	}
}
