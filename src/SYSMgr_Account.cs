using UnityEngine;

/// <summary>
/// Handles the login-server account protocols. Each request writes one packet into the shared CMsg
/// buffer and sends it with SendAsync. The paired private Response method, given as the callback,
/// reads the reply from CMsg and returns the result byte as an int.
/// </summary>
public class SYSMgr_Account: MonoBehaviour {
	
	/// <summary>
	/// Exact character count sent for every GF ID request.
	/// </summary>
	private const int LENGT_GFID = 12;

	// Member 변수들
	private int m_accID;
	private string nickname;
	
	private string gameip;
	private int gameport;
	private string chatIP;
	private int chatPort;
	
	/// <summary>
	/// Stays 0 until a FindAccID reply with result 1 arrives.
	/// </summary>
	private int findAccount = 0;
	
	private string m_shortCutKey;
	
	/** 게임 변수 Start ============================================== **/
	// Start 에서 호출하는 초기화 메소드
	public void Init() {
	}
	
	// 리셋 메소드
	private void Reset () {

	}
	
	public int FindAccount {
		get {
			return findAccount;
		}
	}
	
	public int Gameport {
		get {
			return gameport;
		}
	}
	
	public string Gameip {
		get {
			return gameip;
		}
	}
	public string ShortCutKey {
		get {
			return m_shortCutKey;
		}
	}
	/** 게임 변수 End ================================================ **/


	/** 패킷 처리 Start ============================================== **/
	// 계정 아이디 중복체크 요청메서드 256
	public RequestAsync RequestAccountIdcheck(string id) {
		int protocol = 256;
		// A fresh request ID per call keeps concurrent requests apart. It is passed both to
		// PushStart and to SendAsync.
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write (id);
		// PushStop closes the packet. GetMsg is called only after it, so the packet is complete
		// when sent.
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseAccountIdcheck);
	}
	
	// 계정 아이디 중복체크 응답메서드 257
	private int ResponseAccountIdcheck () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		string msg = string.Empty;
		if (result == 1) {
			// check result : success
			msg = SYSMgr_Localize.GetText(1251);
		}
		else {
			// check result : 잘못된 아이디
			msg = SYSMgr_Localize.GetText(1344);
		}
		// The popup is shown for both outcomes. The caller still gets the raw result to decide
		// what to do next.
		UI_PopupMgr.CreatePopup (SYSMgr_Localize.GetText(1316), msg, 0);
		return result;
	}
	
	// 로그인 요청메서드 258
	public RequestAsync RequestAccountLogin (string _email, string _pw) {
		int protocol = 258;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		// The protocol version goes first so the server can refuse an outdated client, which comes
		// back as result 7 in the handler.
		CMsg.Write(GameMgr.VERSION_PROTOCAL);
		CMsg.Write (_email);
		// The password is written with WriteChar while the email uses Write. The two calls must
		// stay paired with the field types the server reads.
		CMsg.WriteChar (_pw);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseAccountLogin);
	}
	
	// 로그인 응답메서드 259
	private int ResponseAccountLogin () {
		// PopStart must run before any Read so reads start at the reply's payload. The success
		// fields are read only when the result is 1, because other results carry no payload here.
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// dblogin success
			int accid = CMsg.ReadInt();
			string nick = CMsg.ReadString();
			string gip = CMsg.ReadCharString();
			int gport = CMsg.ReadInt();
			string cip = CMsg.ReadCharString();
			int cport = CMsg.ReadInt();
			// Only the password login copies the account and server addresses into fields. Gameip
			// and Gameport therefore reflect only this path, not the Facebook, Google, guest or GF
			// logins.
			m_accID = accid;
			nickname = nick;
			gameip = gip;
			gameport = gport;
			chatIP = cip;
			chatPort = cport;
			GameMgr.Instance.Player.SetAccount(m_accID, nickname);
			// Runs after the fields are set, so anything Save persists sees the new account.
			Save ();
			NetworkManager.SetServerIPPort (SeverType.GAME, gameip, gameport);
			NetworkManager.SetServerIPPort (SeverType.CHAT, chatIP, chatPort);
			// C# evaluates arguments left to right, so the battle IP is read before the battle
			// port, matching the wire order. These reads must stay after the chat port read. The
			// battle address is not kept in a field, unlike game and chat.
			NetworkManager.SetServerIPPort (SeverType.BATTLE, CMsg.ReadCharString(), CMsg.ReadInt());
		}
		else if (result == 7) {
			// 버전이 틀린 경우
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1326), 0);
		}
		else if (result == 2) {
			// 비밀번호가 틀린 경우
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1016), 0);
		}
		else if (result == 3) {
			// 없는 아이디 인 경우
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1512), 0);
		}
		else if (result == 5) {
			// block account
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1513), 0);
		}
		else {
			// unknown error
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1514), 0);
		}
		return (int)result;
	}
	
	// 계정생성 요청메서드 260
	public RequestAsync RequestAccountCreate (string _id, string _pw, string _nickName) {
		int protocol = 260;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write (_id);
		CMsg.WriteChar (_pw);
		CMsg.Write (_nickName);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseAccountCreate);
	}
	
	// 계정생성 응답메서드 261
	private int ResponseAccountCreate () {
		// No popup here. The caller must interpret every result code itself.
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		return (int)result;
	}
	
	// 계정 닉네임 중복체크 요청메서드 262
	public RequestAsync RequestAccountNickCheck(string nickname) {
		int protocol = 262;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write (nickname);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseAccountNickCheck);
	}
	
	// 계정 닉네임 중복체크 응답메서드 263
	private int ResponseAccountNickCheck () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		string msg = string.Empty;
		if (result == 1) {
			// check result : success
			msg = SYSMgr_Localize.GetText(1250);
		}
		else {
			// check result : 잘못된 아이디
			msg = SYSMgr_Localize.GetText(1343);
		}
		// As with the ID check, a popup appears whatever the result, and the byte is returned
		// unchanged.
		UI_PopupMgr.CreatePopup (SYSMgr_Localize.GetText(1316), msg, 0);
		return (int)result;
	}
	
	// 페이스북계정 로그인 요청메서드 264 
	public RequestAsync RequestFacebookLogin (string facebookID) {
		int protocol = 264;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write(GameMgr.VERSION_PROTOCAL);
		CMsg.WriteChar (facebookID);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseFacebookLogin);
	}
	
	// 페이스북계정 로그인 응답메서드 265
	private int ResponseFacebookLogin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		// The field order is account ID, nickname, then game, chat and battle IP/port pairs. It is
		// identical across the Facebook, Google, guest and GF login replies.
		if (result == 1) {
			// dblogin success
			int accid = CMsg.ReadInt();
			string nick = CMsg.ReadString();
			string gip = CMsg.ReadCharString();
			int gport = CMsg.ReadInt();
			string cip = CMsg.ReadCharString();
			int cport = CMsg.ReadInt();
			string bip = CMsg.ReadCharString();
			int bport = CMsg.ReadInt();
			GameMgr.Instance.Player.SetAccount(accid, nick);
			NetworkManager.SetServerIPPort (SeverType.GAME, gip, gport);
			NetworkManager.SetServerIPPort (SeverType.CHAT, cip, cport);
			NetworkManager.SetServerIPPort (SeverType.BATTLE, bip, bport);
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// No Account : 계정이 없음
			// 페이스북 계정 로그인 -> 최초접속 자동계정생성 메서드와 연동
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1801), 0);
		}
		else if (result == 7) {
			// APK Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1326), new System.Action(GameMgr.Instance.APKUpdateRoutine), false, 0);
		}
		else if (result == 8) {
			// Game World Data Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1800), 0);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 페이스북계정 가입 요청메서드 266
	public RequestAsync RequestFacebookJoin (string facebookID, string nickName) {
		int protocol = 266;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		// The ID is written before the nickname. The guest join uses the opposite order.
		CMsg.WriteChar (facebookID);
		CMsg.Write (nickName);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseFacebookJoin);
	}
	
	// 페이스북계정 가입 응답메서드 267
	private int ResponseFacebookJoin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// Success
			short gift = CMsg.ReadShort ();
			// Gift is a signed short. Only a positive value shows the gift popup, and zero or
			// negative is silent.
			if (gift > 0) {
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1648), 0);
			}
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 2) {
			// SP Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// Duplicated nickname
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1343), 0);
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 7) {
			// APK Update
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 페이스북계정 연동 요청메서드 268
	public RequestAsync RequestFacebookConnect (int accID, string facebookID) {
		int protocol = 268;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		// The account ID is written before the social ID. The order must match the server's read
		// order.
		CMsg.Write (accID);
		CMsg.WriteChar (facebookID);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseFacebookConnect);
	}
	
	// 페이스북계정 연동 응답메서드 269
	private int ResponseFacebookConnect () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// Success
			short gift = CMsg.ReadShort ();
			// Same gift rule as the Facebook join: popup only when the count is above 0.
			if (gift > 0) {
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1648), 0);
			}
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// Duplicated nickname
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1343), 0);
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 7) {
			// APK Update
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 구글계정 로그인 요청메서드 270 
	public RequestAsync RequestGoogleLogin (string googleID) {
		int protocol = 270;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write(GameMgr.VERSION_PROTOCAL);
		CMsg.WriteChar (googleID);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGoogleLogin);
	}
	
	// 구글계정 로그인 응답메서드 271
	private int ResponseGoogleLogin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// dblogin success
			int accid = CMsg.ReadInt();
			string nick = CMsg.ReadString();
			string gip = CMsg.ReadCharString();
			int gport = CMsg.ReadInt();
			string cip = CMsg.ReadCharString();
			int cport = CMsg.ReadInt();
			string bip = CMsg.ReadCharString();
			int bport = CMsg.ReadInt();
			GameMgr.Instance.Player.SetAccount(accid, nick);
			NetworkManager.SetServerIPPort (SeverType.GAME, gip, gport);
			NetworkManager.SetServerIPPort (SeverType.CHAT, cip, cport);
			NetworkManager.SetServerIPPort (SeverType.BATTLE, bip, bport);
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// No Account : 계정이 없음
			// 페이스북 계정 로그인 -> 최초접속 자동계정생성 메서드와 연동
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1801), 0);
		}
		else if (result == 7) {
			// APK Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1326), new System.Action(GameMgr.Instance.APKUpdateRoutine), false, 0);
		}
		else if (result == 8) {
			// Game World Data Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1800), 0);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 구글계정 가입 요청메서드 272
	public RequestAsync RequestGoogleJoin (string googleID, string nickName) {
		int protocol = 272;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.WriteChar (googleID);
		CMsg.Write (nickName);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGoogleJoin);
	}
	
	// 구글계정 가입 응답메서드 273
	private int ResponseGoogleJoin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// Success
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 2) {
			// SP Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// Duplicated nickname
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1343), 0);
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 7) {
			// APK Update
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 구글계정 연동 요청메서드 274
	public RequestAsync RequestGoogleConnect (int accID, string googleID) {
		int protocol = 274;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		// Same order as the Facebook connect: accID, then the ID characters.
		CMsg.Write (accID);
		CMsg.WriteChar (googleID);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGoogleConnect);
	}
	
	// 구글계정 연동 응답메서드 275
	private int ResponseGoogleConnect () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// Success
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// Duplicated nickname
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1343), 0);
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 7) {
			// APK Update
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 게스트 계정 로그인 요청메서드 276 
	public RequestAsync RequestGuestLogin (string guestID) {
		Myutility.Log("DeviceID: guest login requested");
		
		// Guest IDs longer than 15 characters are cut to their first 15, so two IDs that share
		// that prefix are sent identically. guestID must not be null, or Length throws.
		if (guestID.Length > 15) {
			guestID = guestID.Substring(0, 15);
		}
		
		int protocol = 276;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write(GameMgr.VERSION_PROTOCAL);
		CMsg.WriteChar (guestID);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGuestLogin);
	}
	
	// 게스트 계정 로그인 응답메서드 277
	private int ResponseGuestLogin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// dblogin success
			int accid = CMsg.ReadInt();
			string nick = CMsg.ReadString();
			string gip = CMsg.ReadCharString();
			int gport = CMsg.ReadInt();
			string cip = CMsg.ReadCharString();
			int cport = CMsg.ReadInt();
			string bip = CMsg.ReadCharString();
			int bport = CMsg.ReadInt();
			GameMgr.Instance.Player.SetAccount(accid, nick);
			NetworkManager.SetServerIPPort (SeverType.GAME, gip, gport);
			NetworkManager.SetServerIPPort (SeverType.CHAT, cip, cport);
			NetworkManager.SetServerIPPort (SeverType.BATTLE, bip, bport);
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// No Account : 계정이 없음
			// 페이스북 계정 로그인 -> 최초접속 자동계정생성 메서드와 연동
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1801), 0);
		}
		else if (result == 7) {
			// APK Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1326), new System.Action(GameMgr.Instance.APKUpdateRoutine), false, 0);
		}
		else if (result == 8) {
			// Game World Data Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1800), 0);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 게스트 계정 가입 요청메서드 278
	public RequestAsync RequestGuestJoin (string nickName, string deviceKey) {
		int protocol = 278;
		int reqID = RequestAsync.GetREQID ();

		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		// The nickname comes first and the device key second, the reverse of the Facebook and
		// Google joins, where the ID leads.
		CMsg.Write (nickName);
		CMsg.WriteChar (deviceKey);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGuestJoin);
	}
	
	// 게스트 계정 가입 응답메서드 279
	private int ResponseGuestJoin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// Success
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 2) {
			// SP Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// Duplicated nickname
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1343), 0);
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 7) {
			// APK Update
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// 캐쉬충전용 단축키 요청메서드 280
	public RequestAsync RequestCashChargeKey (int accID) {
		int protocol = 280;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write (accID);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseCashChargeKey);
	}
	
	// 캐쉬충전용 단축키 응답메서드 281
	private int ResponseCashChargeKey () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			string shortcut = CMsg.ReadCharString ();
			// The shortcut key changes only on result 1. Otherwise it keeps its previous value,
			// which is null until the first success.
			m_shortCutKey = shortcut;
			
		}
		return (int)result;
	}
	
	// GFAN 체널사용자 로그인회원정보 확인 요청메서드 282
	public RequestAsync RequestGFLogin (string gfID) {
		int protocol = 282;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write(GameMgr.VERSION_PROTOCAL);
		// Writes exactly LENGT_GFID (12) characters, one WriteChar per character. gfID must have
		// at least 12 characters or indexing throws IndexOutOfRangeException. Anything past the
		// twelfth is dropped.
		for (int _i = 0, _iEnd = LENGT_GFID; _i < _iEnd; _i++) {
			CMsg.WriteChar (gfID[_i]);
		}
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGFLogin);
	}
	
	// GFaN 체널사용자 로그인회원정보 확인 응답메서드 283
	private int ResponseGFLogin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// dblogin success
			int accid = CMsg.ReadInt();
			string nick = CMsg.ReadString();
			string gip = CMsg.ReadCharString();
			int gport = CMsg.ReadInt();
			string cip = CMsg.ReadCharString();
			int cport = CMsg.ReadInt();
			string bip = CMsg.ReadCharString();
			int bport = CMsg.ReadInt();
			GameMgr.Instance.Player.SetAccount(accid, nick);
			NetworkManager.SetServerIPPort (SeverType.GAME, gip, gport);
			NetworkManager.SetServerIPPort (SeverType.CHAT, cip, cport);
			NetworkManager.SetServerIPPort (SeverType.BATTLE, bip, bport);
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// No Account : 계정이 없음
			// 페이스북 계정 로그인 -> 최초접속 자동계정생성 메서드와 연동
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1801), 0);
		}
		else if (result == 7) {
			// APK Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1326), new System.Action(GameMgr.Instance.APKUpdateRoutine), false, 0);
		}
		else if (result == 8) {
			// Game World Data Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1800), 0);
		}
		else if (result == 10) {
			// not exist gfUser
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1801), 0);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// GFAN 체널사용자 계정생성 확인 요청메서드 284
	public RequestAsync RequestGFJoin (string gfID, string nieckName) {
		int protocol = 284;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		// Same fixed 12-character write as the GF login. The nickname follows right after the
		// twelfth character, so the length must match what the server expects.
		for (int _i = 0, _iEnd = LENGT_GFID; _i < _iEnd; _i++) {
			CMsg.WriteChar (gfID[_i]);
		}
		CMsg.Write (nieckName);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGFJoin);
	}
	
	// GFAN 체널사용자 계정생성 확인 응답메서드 285
	private int ResponseGFJoin () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// Success
		}
		else if (result == 0) {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 2) {
			// SP Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 5) {
			// Duplicated nickname
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1343), 0);
		}
		else if (result == 6) {
			// Block : 블럭된 계정
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else if (result == 7) {
			// APK Update
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// GFAN 체널사용자 연동 요청메서드 286
	public RequestAsync RequestGFConnect (int accID, string gfID) {
		int protocol = 286;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		CMsg.Write (accID);
		// accID precedes the 12 GF ID characters. A shorter gfID throws before PushStop.
		for (int _i = 0, _iEnd = LENGT_GFID; _i < _iEnd; _i++) {
			CMsg.WriteChar (gfID[_i]);
		}
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseGFConnect);
	}
	
	// GFAN 체널사용자 연동 응답메서드 287
	private int ResponseGFConnect () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		// Result codes are per protocol. Here 7 means the GF user does not exist, while in the
		// other handlers 7 is the APK update case. Any result other than 1 or 7, including 0, gets
		// the system error popup.
		if (result == 1) {
			// Success
		}
		else if (result == 7) {
			// not exist gfUser
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(5079), 0);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	
	// GFAN 유저 계정 FindAccID 요청메서드 288
	public RequestAsync RequestFindAccID (string facebookID) {
		int protocol = 288;
		int reqID = RequestAsync.GetREQID ();
		
		// 패킷 작성
		CMsg.PushStart (protocol, reqID);
		// The ID is written with WriteChar, matching the other social ID requests.
		CMsg.WriteChar (facebookID);
		CMsg.PushStop ();
		
		// 패킷을 보내고 Notice 와 Response 의 Func 를 지정한다.
		return RequestAsync.SendAsync (SeverType.LOGIN, protocol, reqID, CMsg.GetMsg (), ResponseFindFBID);
	}
	
	// GFAN 유저 계정 FindAccID 응답메서드 289
	private int ResponseFindFBID () {
		CMsg.PopStart ();
		byte result = CMsg.ReadByte ();
		if (result == 1) {
			// findAccount changes only on result 1. On any other result it keeps its previous
			// value, which starts at 0.
			findAccount = CMsg.ReadInt ();
		}
		else if (result == 3) {
			// DB Error
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if (result == 4) {
			// Hacking (App. 버전이 다름, 비정상적용 앱 버전 = GateServer PORT 값이 다름)
			GameMgr.Instance.AlertHackingPopup();
		}
		else if (result == 8) {
			// Game World Data Update
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1800), 0);
		}
		else if (result == 9) {
			// invalid facebookID
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(5087), 0);
		}
		else {
			// System Error
			GameMgr.Instance.AlertSystemErrorPopup(result);
		}
		return (int)result;
	}
	/** 패킷 처리 End ================================================ **/



	/** 일반 메서드 Start ============================================ **/	
	public void Save () {
		
	}
	
	public void Load () {
		
	}
	/** 일반 메서드 End ============================================== **/
}

//data parsing for Linpon
public class LinponData {
	public string _name;
	public string _desc;
	public LinponItemData [] _linponItem;
	
	public LinponData () {}
	
	/// <summary>
	/// Reads from the current CMsg read position, so the caller must have already consumed
	/// everything before this block. Returns this so a new instance can be built and filled in one
	/// expression.
	/// </summary>
	public LinponData UnPack () {
		_name = CMsg.ReadString();
		_desc = CMsg.ReadString();
		// Item count is a short read before the items. Zero gives an empty array. A negative count
		// makes the array allocation throw OverflowException.
		short _number = CMsg.ReadShort();
		_linponItem = new LinponItemData[_number];
		// Items are read one after another from the same buffer, so each item must be fully
		// consumed before the next begins.
		for (int i = 0, iend = _number; i < iend; i ++) {
			_linponItem[i] = new LinponItemData().UnPack();
		}
		return this;
	}
}

//data parsing for Linpon item
public class LinponItemData {
	public byte _itemType;
	public int _itemCode;
	public string _iconURL;
	public string _desc;
	public int _itemCount;
	
	public LinponItemData () {}
	
	/// <summary>
	/// Field reads must match the server's write order: type byte, code, icon URL, description,
	/// count.
	/// </summary>
	public LinponItemData UnPack () {
		_itemType = CMsg.ReadByte ();
		_itemCode = CMsg.ReadInt ();
		_iconURL = CMsg.ReadString ();
		_desc = CMsg.ReadString ();
		_itemCount = CMsg.ReadInt ();
		return this;
	}
}
