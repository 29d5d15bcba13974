using System.Collections;
using UnityEngine;

#if UNITY_EDITOR
[ExecuteInEditMode]
#endif 
public class SYSMgr_Chatting : MonoBehaviour
{
	private const int MIN_CHANNEL = 1;
	private const int MAX_CHANNEL = 99999;
	private int _currentChannel = 0;
	private GuildChat chatMsg = new GuildChat();
	public int CurrentChannel
	{
		get { return _currentChannel; }
		private set { _currentChannel = value; }
	}

	ChatText m_ChatText = new ChatText();
	public ChatText ChatText
	{
		get { return m_ChatText; }
	}

	public void Init()
	{
		NetworkManager.RegistAlertReqest(6660, AlertMessage);
	}

	public void Reset()
	{
	}

	public IEnumerator InitChannelRoutin()
	{
		for (int channel = MIN_CHANNEL; channel <= MAX_CHANNEL; channel++)
		{
			using (RequestAsync reqAsync = RequestJoinChannel(channel))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				if (reqAsync.GetResult() == 1)
					yield break;
			}
		}
		UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5142), 0);
	}

	public RequestAsync RequestJoinChannel(int channel)
	{
		CurrentChannel = channel;
		int msgID = 6656;
		int reqID = RequestAsync.GetREQID();
		CMsg.PushStart(msgID, reqID);
		CMsg.Write(channel);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.CHAT, msgID, reqID, CMsg.GetMsg(), ResponseJoinChannel, false);
	}

	int ResponseJoinChannel()
	{
		CMsg.PopStart();
		byte result = CMsg.ReadByte();
		if (result == 1)
		{
			ChatText.SetSystemText(string.Format(SYSMgr_Localize.GetText(2087), CurrentChannel.ToString()));
		}
		return result;
	}

	public RequestAsync RequestSendMessage(string nickName, string Message)
	{
		int msgID = 6658;
		int reqID = RequestAsync.GetREQID();
		CMsg.PushStart(msgID, reqID);
		CMsg.Write(nickName);
		CMsg.Write(Message);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.CHAT, msgID, reqID, CMsg.GetMsg(), ResponseSendMessage, false);
	}

	int ResponseSendMessage()
	{
		CMsg.PopStart();
		byte result = CMsg.ReadByte();
		return result;
	}

	int AlertMessage()
	{
		CMsg.PopStart();
		chatMsg.UnPack();
		ChatText.SetText(chatMsg.NickName, chatMsg.ChatText);
		NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.CHAT, 1);
		return 1;
	}
}
