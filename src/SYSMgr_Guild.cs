/*
 * Client-side guild state and network handling. Each public Request method writes a protocol ID, a
 * fresh request ID and its arguments into the shared CMsg buffer between PushStart and PushStop.
 * It then passes the bytes to RequestAsync.SendAsync, usually with a private Response method that
 * reads a fail code and, on success, unpacks data into the manager's lists or info objects. The
 * cached guild list, member list, join-request list and two GuildInfoData objects are what the
 * index helpers and Find methods read, so callers must wait for the matching response before
 * indexing. Guild chat arrives unrequested through AlertChat, hooked up by Init, which unpacks
 * into one reused GuildChat and appends the line to a ChatText buffer. The data classes read their
 * fields from CMsg in a fixed order through UnPack and sort themselves through IComparable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

//길드 시스템
public class SYSMgr_Guild : MonoBehaviour
{
    //공통
    private const int MAXGUILDLIST = 90;
    /// <summary>
    /// Capacity hint for the member list only; nothing here caps how many members a response adds.
    /// </summary>
    private const int MAXGUILDMEMBER = 100;
    private const int MAXCHATLIST = 100;
    //길드 리스트
    private const int REQ_GUILDLISTCOUNT = 100;

    /// <summary>
    /// Guild list cache filled by ResponseGuildList and ResponseGuildSearch; ResponseGuildList
    /// empties it before appending when the new batch would push it past MAXGUILDLIST.
    /// </summary>
    private List<GuildListData> m_guildListData = new List<GuildListData>(MAXGUILDLIST);
    /// <summary>
    /// Paging cursor sent as the start offset by the parameterless RequestGuildList. Each
    /// successful list response advances it by the number of entries received, and ResetListOffset
    /// or Reset puts it back to 0.
    /// </summary>
    private int m_listOffset;

    //길드 멤버 리스트
    private List<GuildMemberListData> m_guildMemberListData = new List<GuildMemberListData>(MAXGUILDMEMBER);

    //가입 요청
    private List<UserSimpleData> m_requestUserData = new List<UserSimpleData>();

    //길드 채팅
    GuildChat m_guildChat = new GuildChat();
    /// <summary>
    /// Rolling chat text exposed through GuildChatText; AlertChat appends each incoming message to
    /// it.
    /// </summary>
    ChatText m_guildChatText = new ChatText();

    /// <summary>
    /// Info for the player's own guild; ResponseGuildInfo fills this one only when the requested
    /// guild ID equals the player's GuildID.
    /// </summary>
    private GuildInfoData m_myGuildInfoData = new GuildInfoData();
    /// <summary>
    /// Info for any other guild looked up with RequestGuildInfo.
    /// </summary>
    private GuildInfoData m_otherGuildInfoData = new GuildInfoData();
    /// <summary>
    /// Guild ID of the most recent RequestGuildInfo call. The response handler reads no ID, so the
    /// data is filed under whichever ID was requested last.
    /// </summary>
    private int m_reqGuildID;

    /// <summary>
    /// Scratch list shared by all the index-list builders; each builder clears it first and returns
    /// a ToArray copy, so arrays handed out earlier are not changed by later calls.
    /// </summary>
    private List<int> result = new List<int>();

    /// <summary>
    /// Page size the parameterless RequestGuildList asks for; the overload taking an offset sends
    /// REQ_GUILDLISTCOUNT instead.
    /// </summary>
    private int m_listCount = 20;

    public ChatText GuildChatText
    {
        get { return m_guildChatText; }
    }


    /// <summary>
    /// Must run before guild chat can arrive, since AlertChat is only hooked up through
    /// RegistAlertRequest.
    /// </summary>
    public void Init()
    {
        RegistAlertRequest();
    }

    /// <summary>
    /// Clears every cache, the chat buffer and both info objects, and rewinds the list offset and
    /// remembered guild ID; m_listCount keeps its value.
    /// </summary>
    public void Reset()
    {
        m_guildListData.Clear();
        m_guildMemberListData.Clear();
        m_requestUserData.Clear();

        m_guildChat.Clear();
        m_guildChatText.Reset();

        m_listOffset = 0;
        m_myGuildInfoData.Reset();
        m_otherGuildInfoData.Reset();
        m_reqGuildID = 0;
        m_requestUserData.Clear();

        result.Clear();
    }

    public void RegistAlertRequest()
    {
        // Routes unsolicited server messages with this alert ID to AlertChat.
        NetworkManager.RegistAlertReqest(2608, AlertChat);
    }


    //사용하는 함수
    public bool Contribute_Gold(int gold)
    {
        return true;
    }

    public bool EditNotice(string text)
    {
        return true;
    }

    public bool EditComment(string text)
    {
        return true;
    }

    public bool EditMark(byte[] photo)
    {
        return true;
    }

    /// <summary>
    /// Call before paging from the start with the parameterless RequestGuildList.
    /// </summary>
    public void ResetListOffset()
    {
        m_listOffset = 0;
    }

    /// <summary>
    /// Index is a position in the sorted list, as produced by GetListGuildIndex; an index outside
    /// 0..Count-1 makes the List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public GuildListData FindGuildesByIndex(int Index)
    {
        GuildListData listdata = m_guildListData[Index];

        return listdata;
    }

    /// <summary>
    /// Same indexing rule as FindGuildesByIndex, against the member list ordered by position.
    /// </summary>
    public GuildMemberListData FIndMemberByIndex(int index)
    {
        return m_guildMemberListData[index];
    }
     
    public GuildInfoData MyGuildInfoData
    {
        get { return m_myGuildInfoData; }
    } 

    /// <summary>
    /// Returns the same object as MyGuildInfoData.
    /// </summary>
    public GuildInfoData GetGuildInfoData()
    {
        return m_myGuildInfoData;
    }

    public GuildInfoData OtherGuildInfoData
    {
        get { return m_otherGuildInfoData; }
    }
    
    //길드 멤버 인덱스 리스트 만들어서 리턴
    //멤버 있으면 member.length reutrn 없으면 0
    public int[] GetListGuildMemberIndex()
    {
        // Yields 0..Count-1 for the current member list, e.g. three members give {0, 1, 2}; an
        // empty list gives an empty array, not null.
        result.Clear();
        int count = m_guildMemberListData.Count;
        for ( int i = 0; i < count; i++)
            result.Add(i);

        return result.ToArray();
    }

    //길드 인덱스 리스트 만들어서 리턴
    //있으면 member.length reutrn 없으면 0
    public int[] GetListGuildIndex()
    {
        // Same construction as GetListGuildMemberIndex, over the cached guild list.
        result.Clear();
        int count = m_guildListData.Count;
        for (int i = 0; i < count; i++)
            result.Add(i);

        return result.ToArray();
    }
    
    public bool IsExistSubMaster()
    {
        // Linear scan of the cached member list, so the answer reflects only the last member-list
        // response.
        int count = m_guildMemberListData.Count;

        for (int i = 0; i < count; i++)
        {
            if (m_guildMemberListData[i].Position == (short)DefineEnum.SYS_GUILD_POSITION.SUBMASTER)
                return true;
        }

        return false;
    }

    public bool IsExistJoinTequestList()
    {
        // True when at least one join request is cached from the last waiting-list response.
        if (m_requestUserData.Count == 0)
            return false;

        return true;
    }

    public int[] GetListJoinRequestList()
    {
        // Index array for the join-request list, built the same way as the other index lists.
        result.Clear();
        int count = m_requestUserData.Count;
        for (int i = 0; i < count; i++)
            result.Add(i);

        return result.ToArray();
    }

    public UserSimpleData FindRequestUserData(int index)
    {
        //리스트의 갯수가 1이상일때만 가능
        if (m_requestUserData == null || m_requestUserData.Count == 0)
        {
            return null;
        }

        return m_requestUserData[index];
    }

    public void RemoveRequestJoinList(int index)
    {
        // Removing shifts later entries down by one, so index arrays obtained before this call no
        // longer line up with the list.
        m_requestUserData.RemoveAt(index);
    }

    public void ClearResult()
    {
        if (result.Count != 0)
            result.Clear();
    }

    //PROTOCOL ======================================================================================

    //길드 리스트 req
    //offset: 시작점
    //count: 필요한 개수
    //name: 비우기
    //rank: 확인 ㅇㅣ후에서 비우기
    //memberCount: 참가 가능한 인원
    public RequestAsync RequestGuildList()
    {
        // Fetches the next page starting at m_listOffset without clearing the cache, so results
        // accumulate across calls; offset is written before count, and ResponseGuildList appends
        // the page.
        int PROTOCOL = (int)eGuildProtocol.GAME_GET_GUILDSLIST;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(m_listOffset);
        CMsg.Write(m_listCount);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseGuildList);
    }

    public RequestAsync RequestGuildList(int offset)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_GET_GUILDSLIST;
        int reqID = RequestAsync.GetREQID();

        // Starts a fresh listing: the cache is cleared and the cursor set before sending, then
        // ResponseGuildList adds up to REQ_GUILDLISTCOUNT entries and moves the cursor past them.
        m_guildListData.Clear();
        m_listOffset = offset;

        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(offset);
        CMsg.Write(REQ_GUILDLISTCOUNT);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseGuildList);
    }

    private int ResponseGuildList()
    {
        // PopStart comes before any Read so reading starts at the response payload, whose first
        // byte is the fail code.
        CMsg.PopStart();
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
            //리스트의 크기 확인
            short count = CMsg.ReadShort();
            // The cursor advances by the count actually received, e.g. offset 40 and 20 entries
            // give 60 for the next page.
            m_listOffset += (int)count;

            // Overflow guard: with 80 cached and 20 arriving, 100 exceeds MAXGUILDLIST (90), so
            // the cache is emptied and ends up holding only the new 20.
            if (((int)count + m_guildListData.Count) > MAXGUILDLIST)
            {
                m_guildListData.Clear();
            }

            for (int i = 0; i < count; i++)
                m_guildListData.Add(new GuildListData().UnPack());

            // Sorts by ascending Rank through GuildListData.CompareTo; List.Sort is unstable, so
            // guilds with equal rank may change places.
            m_guildListData.Sort();
        }
        else
        {
        }

        return failCode;
    }

    //길드 생성
    public RequestAsync RequestGuildCreate(string _guildName, int markIndex)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_GUILDCREATE;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        // Name is written before the mark index; this order sets the request layout.
        CMsg.Write(_guildName);
        CMsg.Write(markIndex);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseGuildCreate);
    }

    private int ResponseGuildCreate()
    {
        CMsg.PopStart();
        // Each handled outcome shows a popup with localized text; codes other than the three
        // handled ones show nothing and are only returned.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
            // The new guild ID is read off the payload but not stored anywhere.
            int newGuildID = CMsg.ReadInt();
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1090), 0);
        }
        //길드 이름 중복
        else if (failCode == (byte)FAILERROR.ERROR_GUILDNAMEDUPLICATE)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1808), 0);
        }
        //이미 소속된 길드가 있음
        else if (failCode == (byte)FAILERROR.ERROR_ALREADY_JOINE)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1342), 0);
        }

        return failCode;
    }


    //길드 정보
    public RequestAsync RequestGuildInfo(int _guildID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_GET_GUILDINFO;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.PushStop();

        // Remembered after the message is built so ResponseGuildInfo can decide which info object
        // to fill.
        m_reqGuildID = _guildID;

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseGuildInfo);
    }

    private int ResponseGuildInfo()
    {
        CMsg.PopStart();
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
            // Compares against the player's GuildID at response time: own-guild data goes to
            // m_myGuildInfoData, anything else to m_otherGuildInfoData.
            if(m_reqGuildID == GameMgr.Instance.Player.GuildID)
            {
                m_myGuildInfoData.UnPack(m_reqGuildID);
            }
            else
            {
                m_otherGuildInfoData.UnPack(m_reqGuildID);
            }
        }
        else
        {
        }

        return failCode;
    }

    // 길드 검색
    //_str : 길드이름
    //return  : 길등원수<-
    public RequestAsync RequestGuildSearch(string _str)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_FIND_GUILD;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_str);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseGuildSearch);
    }

    private int ResponseGuildSearch()
    {
        CMsg.PopStart();
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
            // A search replaces the whole guild list rather than appending, and unlike
            // ResponseGuildList it leaves m_listOffset alone.
            m_guildListData.Clear();

            short count = CMsg.ReadShort();
            for (int i = 0; i < count; i++)
                m_guildListData.Add(new GuildListData().UnPack());

            m_guildListData.Sort();
        }
        else
        {
        }

        return failCode;
    }

    // 길드 참가
    // _guildID : 수련원ID
    //return nickName<-
    //return level<-
    //return Posision<-
    //return donationGole<-
    public RequestAsync RequestGuildJoin(int _guildID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_GUILDJOIN;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseGuildJoin);
    }

    private int ResponseGuildJoin()
    {
        CMsg.PopStart();
        // VFAIL and DB_FAIL get their own messages; any other non-success code falls through to
        // the generic system error popup.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1029), 0);
        }
        else if (failCode == (byte)FAILCODE.VFAIL)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1522), 0);
        }
        else if (failCode == (byte)FAILCODE.DB_FAIL)
        {
            GameMgr.Instance.AlertNetDBErrorPopup();
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup((object)failCode);
        }

        return failCode;
    }

    // 길드 탈퇴
    public RequestAsync RequestGuildOut(int _guildID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_GUILDOUT;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseGuildOut);
    }

    private int ResponseGuildOut()
    {
        CMsg.PopStart();
        // Success needs no client action here; the master-leaving error has its own popup, and
        // VFAIL gets the same generic popup as unknown codes.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
        }
        else if (failCode == (byte)FAILERROR.ERROR_MASTEROUTNOW)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1072), SYSMgr_Localize.GetText(1095), 0);
        }
        else if (failCode == (byte)FAILCODE.VFAIL)
        {
            GameMgr.Instance.AlertSystemErrorPopup((object)failCode);
        }
        else if (failCode == (byte)FAILCODE.DB_FAIL)
        {
            GameMgr.Instance.AlertNetDBErrorPopup();
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup((object)failCode);
        }

        return failCode;
    }

    //수련원원 리스트
    //retrun <--구성원 닉네임, 구성원 레벨, 구성원 주소 Str<동적배열>
    public RequestAsync RequestMemberList(int _guildID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_GET_GUILDMEMBERS;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseMemberList);
    }

    private int ResponseMemberList()
    {
        CMsg.PopStart();
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
            // The member list is rebuilt from scratch on each successful response.
            m_guildMemberListData.Clear();

            short count = CMsg.ReadShort();
            for (int i = 0; i < count; i++)
            {
                m_guildMemberListData.Add(new GuildMemberListData().UnPack());

                // Indexing by i works because the list was just cleared, so entry i is the member
                // just unpacked; this has to stay ahead of the Sort below.
                Myutility.AccID_Push(m_guildMemberListData[i].AccID);
            }

            // Orders by descending Position through GuildMemberListData.CompareTo.
            m_guildMemberListData.Sort();
        }
        else
        {
        }

        return failCode;
    }

    //멤버 등급 수정
    public RequestAsync RequestMemberGradeUpdate(int _guildID, int _accID, short _position)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_CHANGEPOSITION;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        
        CMsg.Write(_guildID);
        CMsg.Write(_accID);
        // Position is written as a short, the same type Position has in the member records.
        CMsg.Write(_position);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseMemberGradeUpdate);
    }

    private int ResponseMemberGradeUpdate()
    {
        CMsg.PopStart();
        // ETC_FAIL and DB_FAIL get popups; other failure codes are returned without any popup.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
        }
        else if (failCode == (byte)FAILCODE.ETC_FAIL)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1072), SYSMgr_Localize.GetText(1062), 0);
        }
        else if (failCode == (byte)FAILCODE.DB_FAIL)
        {
            GameMgr.Instance.AlertNetDBErrorPopup();
        }
        
        return failCode;
    }

    public RequestAsync RequestMemberOut(int _guildID, int _accID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_KICKOUT;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.Write(_accID);
        CMsg.PushStop();

        // Sent without a response handler, so neither the member list nor any popup changes here.
        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }

    //길드 골드 기부
    public RequestAsync RequestGoldGive(int _gold)
    {
        // No response handler, like the other update requests below, so cached GuildInfoData
        // fields such as Gold are not changed by this call.
        int PROTOCOL = (int)eGuildProtocol.GAME_GIVE_GOLD;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_gold);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }

    //길드 골드 사용 (공지 변경)
    public RequestAsync RequestGoldSpend(int _guildID, int _gold)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_USE_CAMPGOLD;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);

        // Guild ID comes before the amount in this payload.
        CMsg.Write(_guildID);
        CMsg.Write(_gold);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }

    //길드 공지 갱신
    public RequestAsync RequestNoticeUpdate(int _guildID, string _text)
    {
        // The local notice text is not updated by this call; GuildInfoData.UpdateNotice is what
        // stores it.
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_EXPNOTICECHANGE;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.Write(_text);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }

    public RequestAsync RequestIntroUpdate(int _guildID, string _text)
    {
        // The local intro text is not updated by this call; GuildInfoData.UpdateIntro is what
        // stores it.
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_EXPINFOCHANGE;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.Write(_text);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }

    public RequestAsync RequestMarkUpdate(int _guildID, int markIndex)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_EXPLOGOCHANGE;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.Write(markIndex);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }

    //길드 마크 보기
    public RequestAsync RequestMark()
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_GETEXPLOGO;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        // Sends only the header, with no payload.
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseMark);
    }

    private int ResponseMark()
    {
        CMsg.PopStart();
        // Only the fail code is read; no mark data is taken from the payload.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {

        }
        else
        {
        }

        return failCode;
    }

    //길드 가입 대기 목록
    public RequestAsync RequestJoingWaitingList(int _guildID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_WAITINGJOINMEMBERS;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseJoingWaitingList);
    }

    private int ResponseJoingWaitingList()
    {
        CMsg.PopStart();
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
            // The waiting list is replaced, not merged, on each successful response; its count
            // arrives as a short widened to int.
            m_requestUserData.Clear();

            int count = CMsg.ReadShort();
            for (int i = 0; i < count; i++)
            {
                m_requestUserData.Add(new UserSimpleData().UnPack());
            }
        }
        else
        {
        }

        return failCode;
    }

    // 세부 가입 정보 보여줌
    //no user
    public RequestAsync RequestJoinAllow(int _guildID, int _accID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_JOINALLOW;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        // Account ID is written before guild ID here, the reverse of the kick and master-transfer
        // requests.
        CMsg.Write(_accID);
        CMsg.Write(_guildID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseJoinAllow);
    }
    
    private int ResponseJoinAllow()
    {
        CMsg.PopStart();
        // ERROR_GUILD2MANYOWNED gets a dedicated message; unknown codes fall to the generic system
        // error popup.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
        }
        else if (failCode == (byte)FAILCODE.ETC_FAIL)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1062), 0);
        }
        else if (failCode == (byte)FAILERROR.ERROR_GUILD2MANYOWNED)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1809), 0);
        }
        else if (failCode == (byte)FAILCODE.DB_FAIL)
        {
            GameMgr.Instance.AlertNetDBErrorPopup();
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup((object)failCode);
        }

        return failCode;
    }

    public RequestAsync RequestJoinReject(int _guildID, int _accID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_JOINREJECT;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        // Same field order as RequestJoinAllow, with no response handler.
        CMsg.Write(_accID);
        CMsg.Write(_guildID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }

    //길드 채팅 수신 처리
    public RequestAsync RequestChat(int _accID, string nickName, string message)
    {
        int PROTOCOL = (int)eGuildProtocol.CHAT_RV_GUILDCHAT;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_accID);
        CMsg.Write(nickName);
        CMsg.Write(message);
        CMsg.PushStop();

        //체팅 서버에 보냄
        return RequestAsync.SendAsync(SeverType.CHAT, PROTOCOL, reqID, CMsg.GetMsg(), ResponseChat);
    }



    private int ResponseChat()
    {
        CMsg.PopStart();
        // Only ETC_FAIL raises a popup; the sent line is not added to m_guildChatText here, that
        // happens only when AlertChat receives a message.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
        }
        else if (failCode == (byte)FAILCODE.ETC_FAIL)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1100), 0);
        }

        return failCode;
    }

    //길드장 양도
    public RequestAsync RequestCommissionGuildMaster(int _guildID, int _accID)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_ASSIGN_GUILD_MASTER;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(_guildID);
        CMsg.Write(_accID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseCommissionGuildMaster);
    }

    private int ResponseCommissionGuildMaster()
    {
        CMsg.PopStart();
        // ETC_FAIL and DB_FAIL get specific popups, anything else unsuccessful gets the system
        // error popup.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {

        }
        else if (failCode == (byte)FAILCODE.ETC_FAIL)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1062), 0);
        }
        else if (failCode == (byte)FAILCODE.DB_FAIL)
        {
            GameMgr.Instance.AlertNetDBErrorPopup();
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup((object)failCode);
        }

        return failCode;
    }


    public RequestAsync RequestGuildExpAdd(int addExp)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_GUILD_EXP_ADD;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);

        // Only the amount is sent; the guild is not named in the payload.
        CMsg.Write(addExp);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg());
    }
     
    public RequestAsync RequestIncreaseMemberMaxCount(int guildID)
    {
        // The public overload always asks for a step of 2; the private overload takes any count.
        int memberCount = 2;
        //이건 제한이 500이다
        return RequestIncreaseMemberMaxCount(guildID, memberCount);
    }

    private RequestAsync RequestIncreaseMemberMaxCount(int guildID, int memberCount)
    {
        int PROTOCOL = (int)eGuildProtocol.GAME_RV_INCREAS_MEMBER_MAXCOUNT;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(PROTOCOL, reqID);
        CMsg.Write(guildID);
        CMsg.Write(memberCount);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, PROTOCOL, reqID, CMsg.GetMsg(), ResponseIncreaseMemberMaxCount);
    }

    private int ResponseIncreaseMemberMaxCount()
    {
        CMsg.PopStart();
        // ERROR_GUILDNOTFOUND has its own popup, ETC_FAIL and unknown codes use the system error
        // popup, and DB_FAIL uses the network DB popup.
        byte failCode = CMsg.ReadByte();
        if (failCode == (byte)FAILCODE.SUCCESS)
        {
        }
        else if (failCode == (byte)FAILCODE.ETC_FAIL)
        {
            GameMgr.Instance.AlertSystemErrorPopup((object)failCode);
        }
        else if(failCode == (byte)FAILERROR.ERROR_GUILDNOTFOUND)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1810), 0);
        }
        else if (failCode == (byte)FAILCODE.DB_FAIL)
        {
            GameMgr.Instance.AlertNetDBErrorPopup();
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup((object)failCode);
        }

        return failCode;
    }


    //Callback

    private int AlertChat()
    {
        // Alert payloads start with PopStart like responses but carry no fail code; the chat
        // record is read right away.
        CMsg.PopStart();

        // Reuses the single GuildChat instance, so its fields hold only the latest message.
        m_guildChat.UnPack();

        m_guildChatText.SetText(m_guildChat.NickName, m_guildChat.ChatText);

        // Raises the CHAT alert count by one per incoming message.
        NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.CHAT, 1);

        // Returns SUCCESS whatever the message held.
        return (int)FAILCODE.SUCCESS;
    }
}//class... end

#region OBSTLCE 구리다지만 놔둔 소스

/// <summary>
/// Serializable grouping of a guild list entry with a position, funds, notice, raw mark bytes,
/// member records and requested join IDs.
/// </summary>
[System.Serializable]//simple
public class MyGuildInfo
{
    public GuildListData guildBasedata;

    //만약 이 유저가 길드마스터라면 0
    public int position;
    public uint funds;

    public string notice;

    public byte[] guildMark;

    public GuildMemberListData[] member;

    public List<int> requestJoinID;
}
#endregion


#region LIST DATA
/// <summary>
/// One guild row from a list or search response. Compare reads only its x and y arguments, and
/// CompareTo feeds it this and other, giving ascending Rank.
/// </summary>
public class GuildListData : IComparer<GuildListData>, IComparable<GuildListData>
{
    private int m_id;
    private string m_name;
    private int m_rank;
    private int m_level;
    private int m_memberCount;
    private int m_memberMaxCount;
    private int m_markIndex;

    public GuildListData()
    {
        m_id = 0;
        m_rank = 0;
        m_name = string.Empty;
        m_level = 0;
        m_memberCount = 0;
        m_memberMaxCount = 0;
        // Mark index defaults to 1, not 0, until UnPack reads the real value.
        m_markIndex = 1;
    }

    int IComparable<GuildListData>.CompareTo(GuildListData other)
    {
        // Returning 1 ranks any non-null entry above null, so nulls sort first.
        if (other == null)
            return 1;

        return ((IComparer<GuildListData>)this).Compare(this, other);
    }

    int IComparer<GuildListData>.Compare(GuildListData x, GuildListData y)
    {
        int xRank = x.Rank;
        int yRank = y.Rank;

        // E.g. ranks 3 and 7 give -1, so the rank-3 guild comes first.
        if (xRank < yRank)
            return -1;
        else if (xRank > yRank)
            return 1;

        return 0;
    }

    public string Name { get { return m_name; } }
    public int Rank { get { return m_rank; } }
    public int Level { get { return m_level; } }
    public int MemberCount { get { return m_memberCount; } }
    public int MaxMemberCount { get { return m_memberMaxCount; } }

    public GuildListData UnPack()
    {
        // Seven fields in wire order: id, member count, max count, name, level, rank, mark index;
        // changing the order shifts every later field, and it differs from GuildInfoData.UnPack.
        m_id = CMsg.ReadInt();
        m_memberCount = CMsg.ReadInt();
        m_memberMaxCount = CMsg.ReadInt();
        m_name = CMsg.ReadString();
        m_level = CMsg.ReadInt();
        m_rank = CMsg.ReadInt();
        m_markIndex = CMsg.ReadInt();

        return this;
    }

    public int ID
    {
        get { return m_id; }
    }
}
#endregion

#region INFO DATA
/// <summary>
/// Full detail for one guild; the manager keeps two long-lived instances and refills them in place
/// through UnPack.
/// </summary>
public class GuildInfoData
{
    public const int SKILLCOUNT = 8;

    private int m_id;
    private string m_name;
    private int m_rank;
    private int m_level;
    private int m_memberCount;
    private int m_memberMaxCount;
    private int m_gold;
    private int m_masterID;
    private string m_masterNickname;
    private string m_introText;
    private string m_noticeText;
    private int m_markIndex;
    private int m_exp;

    public GuildInfoData()
    {
        m_id = 0;
        m_rank = 0;
        m_name = string.Empty;
        m_level = 0;
        m_memberCount = 0;
        m_memberMaxCount = 0;
        m_masterNickname = string.Empty;
        m_introText = string.Empty;
        m_noticeText = string.Empty;
        m_markIndex = 1;
    }


    //프로퍼티
    public int Id { get { return m_id; } }
    public string Name { get { return m_name; } }
    public int Rank { get { return m_rank; } }
    public int Level { get { return m_level; } }

    public int MemberCount { get { return m_memberCount; } }
    public int MaxMemberCount { get { return m_memberMaxCount; } }

    public int Gold
    {
        get { return m_gold; }
        set { m_gold = value; }
    }

    public int MasterID { get { return m_masterID; } }
    public string MasterNickname { get { return m_masterNickname; } }
    public string IntroText { get { return m_introText; } }
    public string NoticeText { get { return m_noticeText; } }
    public int Exp { get { return m_exp; } }

    public int MarkIndex { get { return m_markIndex; } }


    /// <summary>
    /// Restores the constructor defaults; gold, master ID and exp are set by neither, so they keep
    /// whatever the last UnPack read.
    /// </summary>
    public void Reset()
    {
        m_id = 0;
        m_rank = 0;
        m_name = string.Empty;
        m_level = 0;
        m_memberCount = 0;
        m_memberMaxCount = 0;
        m_masterNickname = string.Empty;
        m_introText = string.Empty;
        m_noticeText = string.Empty;
        m_markIndex = 1;
    }

    public GuildInfoData UnPack(int guildID)
    {
        // The ID is not read from the payload but taken from the caller's request; the rest
        // follows in this exact order, name first and mark index last.
        m_id = guildID;
        m_name = CMsg.ReadString();
        m_level = CMsg.ReadInt();
        m_memberCount = CMsg.ReadInt();
        m_memberMaxCount = CMsg.ReadInt();
        m_gold = CMsg.ReadInt();
        m_masterID = CMsg.ReadInt();
        m_masterNickname = CMsg.ReadString();
        m_introText = CMsg.ReadString();
        m_noticeText = CMsg.ReadString();
        m_rank = CMsg.ReadInt();
        m_exp = CMsg.ReadInt();
        m_markIndex = CMsg.ReadInt();

        return this;
    }    

    public void UpdateNotice(string text)
    {
        // Stores the text locally and shows a confirmation popup; nothing is sent to the server
        // from here.
        m_noticeText = text;
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1073), 0);
    }

    public void UpdateIntro(string text)
    {
        m_introText = text;
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1084), 0);
    }
}
#endregion

#region GUILD MEMBER LIST LIST
/// <summary>
/// One member row, sorted by Position with the highest first, so e.g. positions 2, 0, 1 end up as
/// 2, 1, 0.
/// </summary>
[System.Serializable]//simple
public class GuildMemberListData : IComparer<GuildMemberListData>, IComparable<GuildMemberListData>
{
    private int m_accID;
    private string m_nickname;
    private int m_level;
    private int m_CP;
    private short m_position;
    private short m_last_year;
    private short m_last_month;
    private short m_last_day;
    private short m_last_hour;


    public GuildMemberListData()
    {
        m_accID = 0;
        m_nickname = string.Empty;
        m_level = 0;
        m_CP = 0;
        m_position = 0;
    }

    int IComparable<GuildMemberListData>.CompareTo(GuildMemberListData other)
    {
        if (other == null)
            return 1;

        return ((IComparer<GuildMemberListData>)this).Compare(this, other);
    }

    int IComparer<GuildMemberListData>.Compare(GuildMemberListData x, GuildMemberListData y)
    {
        int xPos = x.Position;
        int yPos = y.Position;

        // Reversed comparison: the larger position returns -1 and sorts earlier.
        if (xPos > yPos)
            return -1;
        else if (xPos < yPos)
            return 1;

        return 0;
    }

    public int AccID { get { return m_accID; } }
    public string Nickname { get { return m_nickname; } }
    public int Level { get { return m_level; } }
    public int DonationGold { get { return m_CP; } }
    public short Position { get { return m_position; } }
    public short Last_year { get { return m_last_year; } }
    public short Last_month { get { return m_last_month; } }
    public short Last_day { get { return m_last_day; } }
    public short Last_hour { get { return m_last_hour; } }

    public DateTime LastAccessLocalDate
    {
        get
        {
            // Minutes and seconds are zero and Kind is Unspecified, which ToLocalTime treats as
            // UTC; a zero month or day, as on a record never unpacked, makes the constructor throw
            // ArgumentOutOfRangeException.
            return new DateTime((int)m_last_year, (int)m_last_month, (int)m_last_day, (int)m_last_hour, 0, 0).ToLocalTime();
        }
    }

    public GuildMemberListData UnPack()
    {
        // Account ID, nickname, level, donation value and position, then the four last-access
        // parts, each read as a short.
        m_accID = CMsg.ReadInt();
        m_nickname = CMsg.ReadString();
        m_level = CMsg.ReadInt();
        m_CP = CMsg.ReadInt();
        m_position = CMsg.ReadShort(); 
        m_last_year = CMsg.ReadShort();
        m_last_month = CMsg.ReadShort();
        m_last_day = CMsg.ReadShort();
        m_last_hour = CMsg.ReadShort();

        return this;
    }
}
#endregion

/// <summary>
/// One chat record; UnPack and Pack use the same field order: account ID, nickname, text.
/// </summary>
public class GuildChat
{
    private int m_accID;
    private string m_nickName;
    private string m_chatText;

    public GuildChat()
    {

    }

    public int AccID { get { return m_accID; } }
    public string NickName { get { return m_nickName; } }
    public string ChatText { get { return m_chatText; } }

    public GuildChat UnPack()
    {
        m_accID = CMsg.ReadInt();
        m_nickName = CMsg.ReadString();
        m_chatText = CMsg.ReadString();

        return this;
    }

    public void Pack()
    {
        CMsg.Write(m_accID);
        CMsg.Write(m_nickName);
        CMsg.Write(m_chatText);
    }

    public void Clear()
    {
        // Strings become empty rather than null; before the first UnPack or Clear they are null.
        m_accID = 0;
        m_nickName = string.Empty;
        m_chatText = string.Empty;
    }
}

/// <summary>
/// Accumulates chat lines into one newline-separated string, trims from the front once it would
/// pass MAXCHAR characters, and keeps the last line separately.
/// </summary>
public class ChatText
{
    //길드 채팅 한줄 길이
    private const int MAXCHAR = 16344;
    //줄수
    private const int MAXLINE = 100;

    private string m_lastNickname;
    private string m_lastText;
    /// <summary>
    /// Last formatted line, markup tags included.
    /// </summary>
    private string m_lastMsg;

    /// <summary>
    /// Lines added since the last Reset, counting both chat and system lines.
    /// </summary>
    private int chatCount = 0;

    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(16344);

    /// <summary>
    /// Number of characters cut from the front at the next overflow; starts at 100, is zeroed after
    /// each cut, then re-armed to the buffer length once that exceeds MAXCHAR / 2 (8172).
    /// </summary>
    int count = 100;

    public ChatText()
    {

    }

    public int ChatCount
    {
        get { return chatCount; }
    }

    public string GetText()
    {
        return stringBuilder.ToString();
    }

    public string GetLastNickname()
    {
        return m_lastNickname;
    }

    public string GetLastText()
    {
        return m_lastText;
    }

    public string GetLastMsg()
    {
        return m_lastMsg;
    }

    public void Reset()
    {
        stringBuilder.Length = 0;
        m_lastNickname = string.Empty;
        m_lastText = string.Empty;
        m_lastMsg = string.Empty;
        chatCount = 0;
    }

    public void SetText(string nickname, string text)
    {
        //현재 녹아있는 텍스트 길이
        int totalchar = stringBuilder.Length;
        //들어오려고 노력하는 텍스트 길이
        int addchar = text.Length;
        // Both arguments' Length is read directly, so a null nickname or text throws
        // NullReferenceException.
        int nickcount = nickname.Length;

        // E.g. 16300 characters held plus a 5-character nickname, a 40-character text and 6 gives
        // 16351 > 16344, so the first count characters are dropped.
        if (MAXCHAR < (nickcount + totalchar + addchar + 6))
        {
            stringBuilder.Remove(0, count);

            count = 0;
        }

        // Continuing the example: with count at 100, the cut leaves 16200 characters and count 0;
        // since 16200 > 8172, count becomes 16200, which is what the next overflow removes.
        if (stringBuilder.Length > (MAXCHAR / 2) && count == 0)
        {
            count = stringBuilder.Length;
        }

        chatCount++;
        
        m_lastMsg = string.Format("[6A8FDE]{0} :[-] {1}", nickname, text);
        // Each line is preceded by a newline, so the whole text begins with one.
        stringBuilder.AppendFormat("\n{0}", m_lastMsg);
    }

    public void SetSystemText(string text)
    {
        //현재 녹아있는 텍스트 길이
        int totalchar = stringBuilder.Length;
        //들어오려고 노력하는 텍스트 길이
        int addchar = text.Length;

        // Same trimming and counting as SetText, but the length check has no nickname and the line
        // gets a fixed system prefix.
        if (MAXCHAR < (totalchar + addchar + 6))
        {
            stringBuilder.Remove(0, count);

            count = 0;
        }

        if (stringBuilder.Length > (MAXCHAR / 2) && count == 0)
        {
            count = stringBuilder.Length;
        }

        chatCount++;

        m_lastMsg = string.Format("[FF0000][SYSTEM] :[-] {0}", text);
        stringBuilder.AppendFormat("\n{0}", m_lastMsg);
    }
}
