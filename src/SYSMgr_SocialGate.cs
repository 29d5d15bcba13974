using System;
using UnityEngine;

// 메일, 문자로 게임을 알리는 창구: 기기의 메일, 문자 앱을 연다.
public static class SYSMgr_SocialGate
{
	// 메일 앱을 제목과 본문을 채워 연다. (첨부는 메일 링크로 보낼 수 없어 넘기지 않는다.)
	public static void SendMail(string subject, string body, string chooserTitle, string to, byte[] attachment)
	{
		Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}",
			to, Uri.EscapeDataString(subject ?? string.Empty), Uri.EscapeDataString(body ?? string.Empty)));
	}

	// type "mms"는 문자 앱, 그 밖에는 메일 앱으로 나눈다.
	public static void StartShareIntent(string subject, string text, string type)
	{
		if(type == "mms")
		{
			Application.OpenURL(string.Format("sms:?body={0}", Uri.EscapeDataString(text ?? string.Empty)));
		}
		else
		{
			SendMail(subject, text, subject, string.Empty, null);
		}
	}
}
