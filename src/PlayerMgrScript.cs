/*
 * Holds the local player's account state, such as currencies, stamina, level and experience, daily
 * key and teleport counters, guild skills, character unlocks and inventory limits, and keeps it in
 * step with the game server. Each Request method writes into the shared CMsg buffer between
 * PushStart and PushStop and sends it through RequestAsync.SendAsync; the matching Response reads
 * the result byte first, then the payload in the order the server wrote it. Setup must run before
 * any option or stat query, because it creates _playerState. Update waits until ResponseTime,
 * ResponseVIPData and SetAllOptionSetup have each set their flags. Changes are first checked by
 * the IsChecking methods, which show popups, and then applied and sent.
 */
using System.Net.Sockets;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class PlayerMgrScript : MonoBehaviour, ISkillSystem 
{
	/// <summary>
	/// The player's own record. Most properties below read and write its fields directly;
	/// RequestUpdateUserInfo serialises it with Pack, and ResponseUserInfo fills it with Unpack.
	/// </summary>
	[SerializeField]	private UserBasicInfo m_userBasicInfo = new UserBasicInfo();
	/// <summary>
	/// Filled by ResponseOtherUserInfo when the requested account is not the local one; Reset
	/// clears it.
	/// </summary>
	private UserBasicInfo m_otherUserInfo = new UserBasicInfo();

	/// <summary>
	/// Three slots indexed by DefineEnum.eCharacterType (N, Female, Male) and filled by
	/// AvataInfoInit. MaxStamina indexes this array with SelectCharacter, so the selected type must
	/// be below three.
	/// </summary>
	private AvataInfo[] m_characterInfoList = new AvataInfo[ 3 ];
	public AvataInfo[] CharacterInfoList{ get{ return m_characterInfoList; } }

	public UserBasicInfo UserBasicInfo{ get{ return m_userBasicInfo; } }
	public UserBasicInfo OtherUserInfo{ get{ return m_otherUserInfo; } }
	 
	/// <summary>
	/// Collects option skills from equipment, guild, using items and bait. SetAllOptionSetup clears
	/// and rebuilds it, while SetUsingItemState adds or removes single entries between rebuilds.
	/// </summary>
	[SerializeField]	private SkillManager m_skillmgr = new SkillManager ( );
	public SkillManager MySkillMgr{ get{ return m_skillmgr; } }
	
	/// <summary>
	/// Per-category inventory slot limits. Init creates them, Reset creates them only when absent,
	/// and ResponseUnlockInvenCount overwrites them from the server.
	/// </summary>
	public InvenSlotCount _invenCount {get;private set; }
	
	/// <summary>
	/// Set by UpdateUserInfo and consumed by Update, so several calls before the next frame lead to
	/// a single update request.
	/// </summary>
	private bool _isUserInfoUpdate = false;

	/// <summary>
	/// Seconds until the next stamina point. StaminaCheck recomputes it each frame once the ready
	/// flags are set, and keeps it at zero while stamina is full.
	/// </summary>
	private int m_remainTimeStaminaRecovery = 0;
	private int m_remainTimeKeyRecovery = 0;

	/// <summary>
	/// Indexes m_skills directly, so _skillNo must be in 0..SYS_GUILD_SKILLCOUNT-1 and
	/// GuildSkillInfoInit must already have built the array.
	/// </summary>
	public int GetSkillLevel ( int _skillNo ) 	{		return m_skills [ _skillNo ].level;	}
	// 스킬 번호로 길드스킬에 관한 데이터를 가져온다 .
	public GuildSkillData GetSkill ( int _skillNo ) {		return m_skills [ _skillNo ];	}

	/// <summary>
	/// Cleared by Init, Reset and RequestTime, and set by a successful ResponseTime or through
	/// IsTimeInit; Update does nothing while it is false.
	/// </summary>
	private bool m_isTimeInit = false;
	public bool IsTimeInit { get { return m_isTimeInit; } set { m_isTimeInit = value; } }

	/// <summary>
	/// Set by a successful ResponseVIPData; it is one of the three flags Update waits on.
	/// </summary>
	private bool m_isVipInit = false;

	private bool m_isOptionInit = false;

	/// <summary>
	/// Set at the end of SetAllOptionSetup. Update waits on it, and ResponseGuildSkill rebuilds
	/// options after a level change only once it is set.
	/// </summary>
	private bool m_isGuildOptionInit = false;
	/// <summary>
	/// VIP table row for the current VIP level, or null at level 0; MaxStamina treats null as no
	/// bonus.
	/// </summary>
	private VIPData m_cachVipData = null;
	public VIPData CachVipData { get { return m_cachVipData; } }

	//스킬 정보 ( 낚시 시설물 )
	private GuildSkillData[] m_skills = null;

	public List<GfIDData> GfIDList{ get{ return gfIDList; } }
	/// <summary>
	/// Pairs of account id and GfID from the last successful ResponseListAccIDToGfID; cleared
	/// before each refill and by Reset.
	/// </summary>
	private List<GfIDData> gfIDList = new List<GfIDData>();

	/// <summary>
	/// Last raid spawn time in seconds since 1970, set by ResponseLastRaidTime or SetSpawnRaid and
	/// compared against RAID_RESPAWNTIME in IsAbleSpawnRaid.
	/// </summary>
	private long m_lastRaidTime = 0;
	private int m_raidState = 0;
	
	/// <summary>
	/// One flag per entry of Define.CASTING_USING_ITEMCODE, at the same index, marking which
	/// casting items currently contribute their option skill.
	/// </summary>
	private bool[] m_isUsingItemState = new bool[ Define.CASTING_USING_ITEMCODE.Length ];
	
	/// <summary>
	/// Bait selection read by AddBaitOption; a bait code of 0 means no bait option is added.
	/// </summary>
	public long _setBaitID = 0;
	public int _setBaitCode = 0;

	/// <summary>
	/// The ISkillSystem members forward to the marble skill manager on GameMgr. The value getters
	/// then clamp through _playerState, so Setup must have run before they are called.
	/// </summary>
	void ISkillSystem.ActiveClear()
	{
		GameMgr.Instance.SysMarble._marbleSkillMgr.ActiveClear();
	}

	void ISkillSystem.StackActiveClear()
	{
		GameMgr.Instance.SysMarble._marbleSkillMgr.StackActiveClear();
	}

	List<JewelSimpleInfo> ISkillSystem.ActiveSkill( ActiveCondition_1 ac_1, ActiveCondition_2 ac_2 )
	{
		ISkillSystem skillSystem = this;
		// The chance is a quarter of the total luck plus the active-chance stat, truncated to int.
		// Luck 40 with an all-passive luck bonus of 8 gives 48 * 0.25 = 12, and adding
		// ACTIVE_CHANCE 5 gives a chance of 17.
		int chance = ( int )( ( skillSystem.GetPassiveValue( eNewState.LUCK ) + GameMgr.Instance.Player.MySkillMgr.GetSkillValue( eSkill.ALL_PASSIVE_LUCK_CONS ) ) * 0.25f + skillSystem.GetPassiveValue( eNewState.ACTIVE_CHANCE ) );
		return GameMgr.Instance.SysMarble._marbleSkillMgr.ActiveSkill( ac_1, ac_2, chance );
	}

	int ISkillSystem.GetActiveValue( eNewState state )
	{
		int value = GameMgr.Instance.SysMarble._marbleSkillMgr.GetActiveValue( state );
		// Only the marble active value is clamped here; unlike GetPassiveValue, the player's base
		// stat value is not added first.
		return _playerState[ state ].GetClampValue( value );
	}

	int ISkillSystem.GetPassiveValue( eNewState state )
	{
		int value = GameMgr.Instance.SysMarble._marbleSkillMgr.GetPassiveValue( state );
		// Adds the base stat value from equipment and options to the marble passive value before
		// clamping: a base of 30 plus a marble value of 10 is clamped as 40.
		return _playerState[ state ].GetClampValue( _playerState[ state ].Value + value );
	}

	string ISkillSystem.ToPassiveValueString( eNewState state )
	{
		// Formatting depends on the stat's value type. INT prints the raw number, PER divides by
		// ten, and any other type scales by 0.001 and shows one decimal.
		eValueType valueType = _playerState[ state ].Type;
		int value = ( ( ISkillSystem )this ).GetPassiveValue( state );
		if( valueType == eValueType.INT )
		{
			return value.ToString();
		}
		if( valueType == eValueType.PER )
		{
			// Integer division drops the remainder, so 255 becomes "25".
			return ( value / 10 ).ToString();
		}
		// For example, 1500 becomes "1.5".
		return ( value * 0.001f ).ToString( "F1" );
	}

	void OnApplicationQuit()
	{
	}
	
	/// <summary>
	/// Full initialisation: clears the ready flags, creates slot limits of 12, 12, 8 and 4,
	/// reallocates the using-item flags, and rebuilds the avatar and guild skill tables.
	/// </summary>
	public void Init()
	{
		m_isTimeInit = false;
		m_isVipInit = false;
		m_isOptionInit = false;
		m_isGuildOptionInit = false;
		_invenCount = new InvenSlotCount(12,12,8,4) ;
		m_isUsingItemState = new bool[ Define.CASTING_USING_ITEMCODE.Length ];
		AvataInfoInit();
		GuildSkillInfoInit();
	}

	/// <summary>
	/// Returns the player to a logged-out state but keeps any existing slot-limit object. It clears
	/// the VIP cache, ready flags, using-item flags, other-user info, recovery timers, skill
	/// manager, basic info and GfID list, then rebuilds the avatar and guild tables.
	/// </summary>
	public void Reset()
	{
		if(_invenCount == null)
		{
			_invenCount = new InvenSlotCount(12,12,8,4) ;
		}
		m_cachVipData = null;
		m_isTimeInit = false;
		m_isVipInit = false;
		m_isOptionInit = false;
		m_isGuildOptionInit = false;
		// The flags are cleared in place rather than reallocated, so the array must already match
		// CASTING_USING_ITEMCODE in length.
		for(int i = 0 , count = Define.CASTING_USING_ITEMCODE.Length; i < count; i++ )
		{
			m_isUsingItemState[ i ] = false;
		}

		m_otherUserInfo.Reset();
		m_remainTimeKeyRecovery = 0;
		m_remainTimeStaminaRecovery = 0;
		m_skillmgr.Clear();

		m_userBasicInfo.Reset();	
		gfIDList.Clear();

		AvataInfoInit();

		GuildSkillInfoInit();
	}

	/// <summary>
	/// Builds the player state from the loaded database. It must run before SetAllOptionSetup and
	/// the ISkillSystem getters, which dereference _playerState.
	/// </summary>
	public void Setup()
	{
		_playerState = new PlayerState( GameMgr.Instance.Database );
		m_skillmgr.Init ( );		
	}

	// 아바타 정보 초기화 .
	void AvataInfoInit()
	{
		// Every slot starts from zeroed values; Female and Male take the same constructor
		// arguments and differ from N only in the third one.
		AvataInfo[] characterInfoList = m_characterInfoList;
		characterInfoList[(int)DefineEnum.eCharacterType.N] = new AvataInfo(0, 0, 0, 0);
		characterInfoList[(int)DefineEnum.eCharacterType.Female] = new AvataInfo(0, 0, 1, 0);
		characterInfoList[(int)DefineEnum.eCharacterType.Male] = new AvataInfo(0, 0, 1, 0);
	}

	// 길드 스킬 초기화 .
	void GuildSkillInfoInit( )
	{
		// Rebuilding discards any levels received from the server; ResponseGuildSkill refills them
		// later.
		m_skills = new GuildSkillData[ Define.SYS_GUILD_SKILLCOUNT ];
		// 스킬 데이터 획득시, 스킬의 종류와 레벨을 획득한다 .
		for( int i = 0, count = m_skills.Length; i < count; ++i )
		{
			m_skills[ i ] = Define.SYS_GUILD_SKILLDATA( i );
		}
	}

	// Update is called once per frame
	void Update( )
	{
		// Stamina recovery and user-info sync wait until server time, VIP data and option setup
		// have all arrived. StaminaCheck uses the synced time, and MaxStamina uses the VIP cache
		// and skill values.
		if( !m_isTimeInit || !m_isVipInit || !m_isGuildOptionInit ) 
        {
			return;
		}

		StaminaCheck();

		if( _isUserInfoUpdate )
		{
			StartCoroutine( UserInfoUpdateRoutine() );
			// The flag is cleared after starting, so one coroutine runs per request. While the
			// gate above is closed, the flag stays set and the update is sent once the gate opens.
			_isUserInfoUpdate = false;
		}
	}

	IEnumerator UserInfoUpdateRoutine()
	{			
		// Sends the packed user info and waits for the server's result; local values stay as they
		// are whatever the result is.
		using( RequestAsync reqAsync = RequestUpdateUserInfo() )
		{
			yield return NetworkManager.WaitRequest( reqAsync );
			int reqResult = reqAsync.GetResult();
			
			if( reqResult == 1 )
			{
			
			}
		}		
	}
	
	/// <summary>
	/// Advances stamina from elapsed wall time. The base interval is 300 seconds per point,
	/// shortened by the STAMINA_PASSIVE_RECORVERYUP_RATE percentage but never below 60. Each whole
	/// interval elapsed adds one point, capped at MaxStamina, and leftover seconds are kept by
	/// moving the recovery timestamp back by them.
	/// </summary>
	void StaminaCheck()
	{
		int currentstamina = CurrentStamina;
		int maxStamina = MaxStamina;

		if( currentstamina >= maxStamina )
		{
			// While stamina is full, only the countdown is zeroed and the recovery timestamp is
			// left alone. This is why ProcessStaminaWithAddValue restamps it when stamina is spent
			// from full.
			if( m_remainTimeStaminaRecovery != 0 )
			{
				m_remainTimeStaminaRecovery = 0;
			}			
		}
		else
		{
			long currenttime = Define.GetCurrentTimeTotalSecondBy1970();
			long deltatime = currenttime - m_userBasicInfo.m_lastTimeRecorveyStamina;
			long rechargetime = 300;			
			if( MySkillMgr.IsSkillApply( eSkill.STAMINA_PASSIVE_RECORVERYUP_RATE ) )
			{
				// A rounded percentage cut: with a skill value of 20, 300 * 20 * 0.01 + 0.5 =
				// 60.5, truncated to 60, which leaves 240 seconds.
				rechargetime -= ( int )( ( rechargetime * MySkillMgr.GetSkillValue( eSkill.STAMINA_PASSIVE_RECORVERYUP_RATE ) ) * 0.01f + 0.5f );
				if( rechargetime < 60 )
				{
					rechargetime = 60;
				}
			}
			// The test is strictly greater, so when exactly one interval has elapsed the point is
			// granted on a later frame.
			if( deltatime > rechargetime )
			{
				// Example: 1000 seconds elapsed with a 300-second interval gives div 3 and mod
				// 100. Three points are added, the timestamp becomes now minus 100, and the
				// countdown becomes 200.
				int div = ( int )( deltatime / rechargetime );
				int mod = ( int )( deltatime - ( rechargetime * div ) );
				currentstamina += div * 1;				
				m_userBasicInfo.m_currEnergy = ( currentstamina > maxStamina ) ? ( DInt )maxStamina : ( DInt )currentstamina;
				m_userBasicInfo.m_lastTimeRecorveyStamina = currenttime - mod;
				m_remainTimeStaminaRecovery = ( int )rechargetime - mod;
				
				// 스테미너 충전되었으니 서버도 갱신해준다 .
				GameMgr.Instance.RequestWait( null, RequestUpdateUserInfo() );
			}
			else
			{
				// No full interval has passed yet, so the countdown is the time left in the
				// current one.
				m_remainTimeStaminaRecovery = ( int )( rechargetime - deltatime );
			}
		}
	}

	/// <summary>
	/// Clears the daily free and gold key counters and restamps the use time when no key use has
	/// been recorded, or when the current local date is later than the stored one by year, month or
	/// day. Returns true only when it cleared them.
	/// </summary>
	public bool CheckResetKeyPoint()
	{
		if( m_userBasicInfo.m_keyUseLastTime == 0 )
		{
			m_userBasicInfo.m_freekeyCount = 0;
			m_userBasicInfo.m_goldkeyCount = 0;
			m_userBasicInfo.m_keyUseLastTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;
		}

		// Both times are converted to local time, so the daily boundary follows the device's time
		// zone.
		DateTime thisday = Define.GetTime( m_userBasicInfo.m_keyUseLastTime ).ToLocalTime();		
		DateTime curday = Define.GetCurrentTime().ToLocalTime();		
		if( curday.Year > thisday.Year )
		{
			m_userBasicInfo.m_freekeyCount = 0;
			m_userBasicInfo.m_goldkeyCount = 0;
			m_userBasicInfo.m_keyUseLastTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;	
		}

		if( curday.Month > thisday.Month )
		{
			m_userBasicInfo.m_freekeyCount = 0;
			m_userBasicInfo.m_goldkeyCount = 0;
			m_userBasicInfo.m_keyUseLastTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;	
		}

		if( curday.Day > thisday.Day && curday.Hour >= 0 )
		{
			m_userBasicInfo.m_freekeyCount = 0;
			m_userBasicInfo.m_goldkeyCount = 0;
			m_userBasicInfo.m_keyUseLastTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Applies the same daily reset rule as CheckResetKeyPoint to the teleport counters and their
	/// use time.
	/// </summary>
	public bool CheckResetTeleportCount()
	{
		if( m_userBasicInfo.m_teleportUseTime == 0 )
		{
			m_userBasicInfo.m_freeTeleportCount = 0;
			m_userBasicInfo.m_goldTeleportCount = 0;
			m_userBasicInfo.m_teleportUseTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;
		}
		
		DateTime thisday = Define.GetTime( m_userBasicInfo.m_teleportUseTime ).ToLocalTime();		
		DateTime curday = Define.GetCurrentTime().ToLocalTime();		
		if( curday.Year > thisday.Year )
		{
			m_userBasicInfo.m_freeTeleportCount = 0;
			m_userBasicInfo.m_goldTeleportCount = 0;
			m_userBasicInfo.m_teleportUseTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;	
		}
		
		if( curday.Month > thisday.Month )
		{
			m_userBasicInfo.m_freeTeleportCount = 0;
			m_userBasicInfo.m_goldTeleportCount = 0;
			m_userBasicInfo.m_teleportUseTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;	
		}
		
		if( curday.Day > thisday.Day && curday.Hour >= 0 )
		{
			m_userBasicInfo.m_freeTeleportCount = 0;
			m_userBasicInfo.m_goldTeleportCount = 0;
			m_userBasicInfo.m_teleportUseTime = Define.GetCurrentTimeTotalSecondBy1970();
			return true;
		}
		
		return false;
	}

	public int RemainFreeTeleportCount
	{
		get
		{
			// The reset check runs first, so a read on a new day sees cleared counters. At VIP
			// level 3, 13 allowed minus 4 used leaves 9.
			CheckResetTeleportCount();
			return ( int )( MaxTeleportCount - m_userBasicInfo.m_freeTeleportCount );
		}
	}

	public int RemainFreeKeyCount
	{
		get
		{
			CheckResetKeyPoint();
			// At VIP level 4, MaxKeyCount is 4 / 2 + 5 = 7, so 2 free keys used leaves 5.
			return ( int )( MaxKeyCount - m_userBasicInfo.m_freekeyCount );
		}
	}

	public int CleanPoint { get { return ( int )m_userBasicInfo.m_cleanPoint; } }

	public int MainAquariumID
	{ 
		get
		{ 
			return m_userBasicInfo.m_mainAquariumID; 
		} 
		set
		{
			if( m_userBasicInfo.m_mainAquariumID == value )
			{
				return;
			}
			m_userBasicInfo.m_mainAquariumID = value; 
		} 
	}

	public short GuildMyPosition  { get { return m_userBasicInfo.m_guildMyPosition; } set { m_userBasicInfo.m_guildMyPosition = value; } }

	public int GuildContributionPoint { get { return m_userBasicInfo.m_contributionPoint; } set { m_userBasicInfo.m_contributionPoint = value; } }

	public int InvenSlotOpenLineCount { get { return m_userBasicInfo.m_invenSlotOpenCount; } }

	public int AccID{ get { return m_userBasicInfo.acc_id; } }
	
	/// <summary>
	/// Read-only view of the countdown maintained by StaminaCheck.
	/// </summary>
	public int RemainTimeStaminaRecovery { get { return m_remainTimeStaminaRecovery; } }

	public int RemainTimeKeyRecovery { get { return m_remainTimeKeyRecovery; } }

	/// <summary>
	///  길드 ID
	/// </summary>
	public int GuildID { get { return m_userBasicInfo.m_guildID; } set { m_userBasicInfo.m_guildMyPosition = 2; m_userBasicInfo.m_guildID = value; } }

	/// <summary> 
	/// 캐릭터 인덱스를 반환 ( 0 : N / 1 : Female / 2 : Male ) 
	/// </summary>
	public byte SelectCharacter { get { return m_userBasicInfo.m_selectCharacterType; } set { m_userBasicInfo.m_selectCharacterType = value; } }

	/// <summary>
	/// Returns true without reading any data.
	/// </summary>
	public bool LoadCharacterData() // 캐릭터 정보 불러오기.
	{
		return true;
	}

    // 캐릭터가 잠겨있는지 / 열렸는지를 bool 값으로 반환.
    public bool IsCharacterLock(DefineEnum.eCharacterType type)
    {
        // Types other than Female and Male keep state 0 and are therefore reported locked. An open
        // flag of exactly 1 is the only value that counts as unlocked.
        byte state = 0;

        switch(type)
        {
            case DefineEnum.eCharacterType.Female:
                state = m_userBasicInfo.m_femaleOpen;
                break;
            case DefineEnum.eCharacterType.Male:
                state = m_userBasicInfo.m_maleOpen;
                break;
        }

        return state == 1 ? false : true;
    }

	// 내 닉네임 반환.
	public string GetNickName()
	{	
		return m_userBasicInfo.m_nickName; 
	}
	
	public int CurrentMoney( bool cash )
	{
		return cash ? ( int )m_userBasicInfo.m_cash : ( int )m_userBasicInfo.m_gold;
	}

	public int Level { get { return ( int )m_userBasicInfo.m_level; } }

	/// <summary>
	/// The fraction of the current level's requirement already earned, using the Levelexp table row
	/// for this level. Level 0 returns 0 without a lookup; 50 of 200 gives 0.25.
	/// </summary>
	public float ExpProgress
	{
		get
		{
			if( Level == 0 ) return 0f;
			int me = GameMgr.Instance.Database.FindData<LevelExpData>( Myutility.ConvertCodeToInt( StaticMarbleData.DataTableName.Levelexp, Level ) ).GetAttribute( LevelExpData.eInt.Exp );
			return ( float )( int )m_userBasicInfo.m_currlevelExp / ( float )me;
		}
	}

	public bool IsCheckAddExp( int _exp )
	{
		// Returns false at level 60 or above. It also returns false when adding to the DInt
		// experience raises DIntException, in which case AlertHackingPopup is shown first.
		try
		{
			int ge = ( int )( m_userBasicInfo.m_currlevelExp + _exp );
			if( Level >= 60 ) return false;
		}
		catch( DIntException )
		{
			GameMgr.Instance.AlertHackingPopup();
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Coroutine that adds experience and levels up as many times as the total allows. It syncs the
	/// server once, then starts the collected level-up side effects. At level 60 or above it stops
	/// before changing experience.
	/// </summary>
	public IEnumerator AddExp( int _exp )
	{
		// For the VELROVO login API, the gain is also added to the leaderboard score, capped at
		// 999999999, and sent before the experience logic runs.
		if(GameMgr.LoginAPI == GameMgr.eLoginAPI.VELROVO)
        {
            m_userBasicInfo.m_score = m_userBasicInfo.m_score + _exp;
            if ((int)m_userBasicInfo.m_score >= 999999999)
                m_userBasicInfo.m_score = 999999999;

            using (RequestAsync reqAsync = GameMgr.Instance.SysLeaderboard.RequestScoreUpdate())
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                if (reqResult == 1)
                {

                }
            }
        }
               
        // 1. 입력된 경험치와 기존 경험치를 합산.
		int levelexp = 0;
		int totalExp = 0;
		// The requirement for the current level comes from the Levelexp table; totalExp is the
		// existing progress plus the gain.
		if( Level < 60 )
		{		
			levelexp = GameMgr.Instance.Database.FindData<LevelExpData>( Myutility.ConvertCodeToInt( StaticMarbleData.DataTableName.Levelexp, Level ) ).GetAttribute( LevelExpData.eInt.Exp );
			totalExp = ( int )( m_userBasicInfo.m_currlevelExp + _exp );
		}
		else
		{
			yield break;
		}

		// Below the requirement, the sum becomes the new progress and one update is sent; no
		// level-up effects run.
		if( levelexp > totalExp )
		{					
			m_userBasicInfo.m_currlevelExp = ( DInt )totalExp;
			using( RequestAsync reqAsync = RequestUpdateUserInfo() )
			{
				yield return NetworkManager.WaitRequest( reqAsync );
				int reqResult = reqAsync.GetResult();
				
				if( reqResult != 1 )				
				{
				}
			}
		}
		else
		{			
			int level = 0;
			_levelUpActionIEList.Clear();
			
			// Each pass spends the current requirement, raises the level by one and queues that
			// level's side effects. At level 3 needing 100 with 80 earned, a gain of 150 gives
			// 230. That leaves 130 at level 4, and if level 4 needs 120 the loop runs again,
			// leaving 10 at level 5.
			do
			{
				int remain = totalExp - levelexp;
				level = Level + 1;
				m_userBasicInfo.m_level = ( DInt )level;

				LevelUpRoutine( level, remain, _levelUpActionIEList );
				
				// Level 60 ends the loop without looking up a next requirement; LevelUpRoutine has
				// already set progress to zero at that level.
				if( Level >= 60 )
				{					
					break;
				}
				
				levelexp = GameMgr.Instance.Database.FindData<LevelExpData>( Myutility.ConvertCodeToInt( StaticMarbleData.DataTableName.Levelexp, Level ) ).GetAttribute( LevelExpData.eInt.Exp );
				totalExp = remain;
			} while( levelexp <= totalExp );
			
			// One update request covers every level gained, and it is awaited before any queued
			// coroutine starts.
			using( RequestAsync reqAsync = RequestUpdateUserInfo() )
			{
				yield return NetworkManager.WaitRequest( reqAsync );
				int reqResult = reqAsync.GetResult();
				
				if( reqResult != 1 )				
				{
				}
			}
			
			// Queued coroutines start without being awaited, in the order LevelUpRoutine added
			// them; the list is then cleared for the next call.
			int imax = _levelUpActionIEList.Count;
			for( int i = 0; i < imax; i++ )
			{
				StartCoroutine( _levelUpActionIEList[ i ] );
			}
			_levelUpActionIEList.Clear();
			
			// 레벨업이 되었기 때문에 EventHandler에 최신 레벨을 올려준다.
			while( GameEventHandler.IsExistEvent( GameEventHandler.eEvent.LEVELUP ) ) yield return null;   // a level-up's view still open: its close takes its event away
			// The event carries the final level reached, not each intermediate level.
			GameEventHandler.AddEvent( GameEventHandler.eEvent.LEVELUP, level );
			
			// Shows the level-up view with the event's data right after the event is registered.
			if( GameEventHandler.IsExistEvent( GameEventHandler.eEvent.LEVELUP ) )
			{
				GameEventHandler eventHendler = GameEventHandler.GetEventHandler( GameEventHandler.eEvent.LEVELUP );				
				GameMgr.Instance.LevelUpViewController.ShowView( eventHendler.Data, this.gameObject );
				Debug.Log( "LevelUp Shop : Level" );
			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// Reused between calls; AddExp clears it before the loop and again after starting its entries.
	/// </summary>
	List< IEnumerator > _levelUpActionIEList = new List<IEnumerator>();
	/// <summary>
	/// Applies one level's changes at once: level, full stamina, leftover experience, character
	/// unlocks and level content. It appends to outList the coroutines for reward mails, the
	/// level-up event request, the log and the mission at every tenth level; the caller starts them
	/// later.
	/// </summary>
	void LevelUpRoutine( int level, int remain, List< IEnumerator > outList )
	{
		//1. 레벨정보 입력.
		m_userBasicInfo.m_level = ( DInt )level;
		
		//2. 스테미너 충전.
		ChargeStamina( true );

		//3. 경험치 재설정.
		if( level < 60 )
		{
			// At level 60, progress is set to 0 and the remainder is dropped.
			m_userBasicInfo.m_currlevelExp = ( DInt )remain;
		}
		else
		{	
			m_userBasicInfo.m_currlevelExp = ( DInt )0;
		}

		//4. 캐릭터의 잠금해제.
		for( int i = 1, imax = m_characterInfoList.Length; i < imax; i++ )
		{
			// Slot 0 (N) is skipped. Each other slot whose open level has been reached is
			// unlocked, and UnLockCharacter ignores slots that are already open.
			if( m_characterInfoList[ i ].openLevel <= level )
			{
				UnLockCharacter( ( byte )i );
			}
		}					
		
		//5. 레벨업 보상 우편함에 지급.
		LevelRewardData reward = GameMgr.Instance.Database.FindData<LevelRewardData>( Myutility.ConvertCodeToInt( StaticMarbleData.DataTableName.LevelReward, Level ) );
		// The reward row, looked up with Level, which already equals level here, holds three code
		// and count pairs at eInt indexes 1 and 2, 3 and 4, and 5 and 6. A code of 0 marks an
		// empty pair.
		int giftmax = 3;
		string title = SYSMgr_Localize.GetText( 1187 );

		for( int i = 0; i < giftmax; i++ )
		{
			int code = reward.GetAttribute( ( LevelRewardData.eInt )( 1 + i * 2 ) );
			int count = reward.GetAttribute( ( LevelRewardData.eInt )( 2 + i * 2 ) );
			if( code == 0 )
			{
				continue;
			}
			
			outList.Add( GameMgr.Instance.Mail.RegistItemMail( DefineEnum.eRegistItemType.LEVELUP, code, count, true ) );
		}
		
		//7. 레벨업 이벤트 확인.
		outList.Add( GameMgr.Instance.GameEvent.RequestAddLevelUpEvent( level ) );
		
		//8. 레벨업 로그는 레벨업 후에 맨 마지막에 날린다.
		outList.Add( LevelUpLogRoutine( level ) );
		
		//9. 미션관련하여 체크.
		if( level % 10 == 0 )
		{
			// This runs only at every tenth level: level 20 completes the LEVEL mission with index
			// 20 / 10 - 1 = 1.
			outList.Add( GameMgr.Instance.Mission.ReciveMissionCompleteCode( Myutility.ConvertCodeToInt( MissionData.MISSIONTYPE.LEVEL, ( level / 10 ) - 1 ), 0 ) );
		}
		
		//10.레벨업 컨텐츠 체크
		LevelUpContents contents = new LevelUpContents();
		// Runs synchronously, unlike the queued coroutines.
		contents.LevelUp( level );
	}
	
	/// <summary>
	/// Sends the level-up log and waits for its result, which nothing acts on.
	/// </summary>
	IEnumerator LevelUpLogRoutine( int level )
	{
		using( RequestAsync reqAsync = RequestLevelUpLog( level ) )
		{
			yield return NetworkManager.WaitRequest( reqAsync );
			int reqResult = reqAsync.GetResult();
			
			if( reqResult != 1 )				
			{
			}
		}
	}

	public int CurrentExpMarbleCount
	{
		get
		{
			return 0;
		}
	}
	
	public int CurrentStamina
	{
		get
		{
			return ( int )m_userBasicInfo.m_currEnergy;
		}
	}	
	
	/// <summary>
	/// The sum of four parts: the level base from Define.MaxStaminaByLevel, the selected avatar's
	/// addStamina, the STMINA_PASSIVE_MAXUP_CONST skill value, and the VIP AddStamina bonus when a
	/// VIP row is cached. For example, 50 + 5 + 3 + 2 = 60.
	/// </summary>
	public int MaxStamina
	{
		get
		{	
			
			return Define.MaxStaminaByLevel( Level ) + 
				   m_characterInfoList[ (int) SelectCharacter].addStamina + 
			       MySkillMgr.GetSkillValue( eSkill.STMINA_PASSIVE_MAXUP_CONST ) + 
				   ( CachVipData == null ? 0 : CachVipData.GetAttribute ( VIPData.eInt.AddStamina ) );
		}
	}	
	
	public int GetWinCount()
	{
		return m_userBasicInfo.m_winCount;
	}

	public int GetWinPoint()
	{
		return m_userBasicInfo.m_winPoint;
	}

	/// <summary>
	/// Replaces the record only when the new fish is strictly longer; on a tie the old fish is
	/// kept.
	/// </summary>
	public void SetBigestFish( FishData fish )
	{		
		if( m_userBasicInfo.m_bigFishData.length < fish.length )
		{
			m_userBasicInfo.m_bigFishData.ChangeData( fish );			
		}
	}
	
	
	/// <summary>
	/// Stored as 1; IsUsableStepJump accepts only the value 1.
	/// </summary>
	public void UnLockStepJump()
	{
		m_userBasicInfo.m_isUsableStepJump = 1;
	}
	
	public bool IsUsableStepJump()
	{
		return m_userBasicInfo.m_isUsableStepJump == 1 ? true : false;
	}
	
	/// <summary>
	/// Sets each matching open flag from 0 to 1; a value that matches no type changes nothing.
	/// </summary>
	public void UnLockCharacter( byte character  )
	{
		if( character == (byte)DefineEnum.eCharacterType.Female && m_userBasicInfo.m_femaleOpen == 0 )
		{
			m_userBasicInfo.m_femaleOpen = 1;
		}
		if( character == (byte)DefineEnum.eCharacterType.Male && m_userBasicInfo.m_maleOpen == 0 )
		{
			m_userBasicInfo.m_maleOpen = 1;
		}
		if( character == (byte)DefineEnum.eCharacterType.OverMale && m_userBasicInfo.m_overmaleOpen == 0 )
		{
			m_userBasicInfo.m_overmaleOpen = 1;
		}
	}
		
	/// <summary>
	/// Goes through SetUsingItemState, so each active item's option skill is removed as well as its
	/// flag cleared.
	/// </summary>
	public void ResetUsingItemState()
	{
		for( int i = 0, count = Define.CASTING_USING_ITEMCODE.Length; i < count; i++ )
		{
			SetUsingItemState( Define.CASTING_USING_ITEMCODE[ i ], false );
		}		
	}
	
	////////////////////////////////////////////////////////////
	//스테미너
	public bool IsCheckingStaminaWithAddValue( int value )
	{
		return CheckStamina( value );
	}

	/// <summary>
	/// Applies the change with no bounds check, and the result may exceed MaxStamina. Callers check
	/// with IsCheckingStaminaWithAddValue first.
	/// </summary>
	public void ProcessStaminaWithAddValue( int value )
	{
		int current = CurrentStamina + value;
		// Spending from a full bar restarts the recovery clock. StaminaCheck does not move the
		// timestamp while stamina is full, so an old timestamp would otherwise grant recovery for
		// the time spent full.
		if( value < 0 && CurrentStamina >= MaxStamina )
		{
			m_userBasicInfo.m_lastTimeRecorveyStamina = Define.GetCurrentTimeTotalSecondBy1970();
		}
		m_userBasicInfo.m_currEnergy = ( DInt )current;
	}
	
	/// <summary>
	/// Fails when the result would drop below zero and offers ChargeStaminaPopup through a popup.
	/// There is no upper limit; a DIntException shows AlertHackingPopup and also fails.
	/// </summary>
	bool CheckStamina( int value )
	{
		try
		{
			int current = CurrentStamina + value;
			
			if( current < 0 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1295 ), string.Empty,
										 SYSMgr_Localize.GetText( 1423 ), SYSMgr_Localize.GetText( 1424 ), ChargeStaminaPopup, null, 0 );
				return false;
			}

		}
		catch( DIntException )
		{
			GameMgr.Instance.AlertHackingPopup();
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Defers the server update to the next Update that passes its ready checks.
	/// </summary>
	public void UpdateUserInfo()
	{
		_isUserInfoUpdate = true;
	}
	
	/// <summary>
	/// Offers 10 stamina for 5 cash. The coroutine handed to the popup is created here, but its
	/// checks run only when it is started.
	/// </summary>
	public void ChargeStaminaPopup()
	{
		if( !IsCheckingStaminaWithAddValue( 10 ) )
		{
			return;
		}
		
		int price = 5;
		
		UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1293 ),
			                     SYSMgr_Localize.GetText( 1442 ),
								 SYSMgr_Localize.GetText( 1048 ),
								 SYSMgr_Localize.GetText( 1424 ),
								 price, DefineEnum.eCashType.CASH, ChargeStaminaRoutine( price ), null, 0 );		
	}
	
	
	/// <summary>
	/// With isFull false, a flat 10 is added. With true, stamina is topped up to MaxStamina, and
	/// nothing happens when it is already full. Both paths restamp the recovery time so
	/// StaminaCheck counts from now.
	/// </summary>
	public void ChargeStamina( bool isFull )
	{
		if( !isFull )
		{
			ProcessStaminaWithAddValue( 10 );
			m_userBasicInfo.m_lastTimeRecorveyStamina = Define.GetCurrentTimeTotalSecondBy1970();
			return;
		}
		
		if( m_userBasicInfo.m_currEnergy >= MaxStamina )
		{
			return;
		}
		
		ProcessStaminaWithAddValue( MaxStamina - CurrentStamina );		
		m_userBasicInfo.m_lastTimeRecorveyStamina = Define.GetCurrentTimeTotalSecondBy1970();
	}
	
	/// <summary>
	/// Checks cash and stamina again when it runs, then adds stamina, deducts cash with a
	/// STAMINACHARGE spend log, sends the user update and shows a confirmation. If either check
	/// fails, nothing changes.
	/// </summary>
	IEnumerator ChargeStaminaRoutine( int price )
	{
		//조건 체크
		if( IsCheckingMoneyWithAddValue( DefineEnum.eCashType.CASH, -price ) && IsCheckingStaminaWithAddValue( 10 ) )
		{
			//충전
			ChargeStamina( false );
			
			//가격
			yield return StartCoroutine( GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue( ActionSort.STAMINACHARGE, DefineEnum.eCashType.CASH, -price ) );
			
			using( RequestAsync reqAsync = RequestUpdateUserInfo() )
			{
				yield return NetworkManager.WaitRequest( reqAsync );
				int reqResult = reqAsync.GetResult();
				
				if( reqResult != 1 )				
				{
				}
			}
			
			UI_PopupMgr.ChangeManual( true, SYSMgr_Localize.GetText( 1294 ) );			
		}
		
		yield break;
	}
	////////////////////////////////////////////////////////////
	//돈입출금
	
	public bool IsCheckingMoneyWithAddValue( DefineEnum.eCashType type, int value )		//체크만 하는 함수. 돈 적은거 있을때마다 "~~~~부족" 이라는 팝업이 생성되니깐 궁금하면 돌아가서 보셈.
	{		
		// Each branch checks the result of adding value against that currency's bounds and shows
		// its own popup on failure; an unlisted type returns false.
		switch( type )
		{
		case DefineEnum.eCashType.CASH:
			return CheckCash( value );
		case DefineEnum.eCashType.GOLD:
			return CheckGold( value );
		case DefineEnum.eCashType.PREMIUMCOUPONE:
			return CheckPremiumCoupont( value );
		case DefineEnum.eCashType.NORMALCOUPONE:
			return CheckNormalCoupont( value );
		case DefineEnum.eCashType.CLEANPOINT:
			return CheckCleanPoint( value );
		}
		
		return false;
	}

	/// <summary>
	/// Coroutine that applies the change without checks, then logs it to the server unless action
	/// is NONE. The logged balance is the one after the change.
	/// </summary>
	public IEnumerator ProcessMoneyWithAddActionWithValue( ActionSort action, DefineEnum.eCashType type, int addvalue )
	{
		int current = 0;
		switch( type )
		{
		case DefineEnum.eCashType.CASH:
			AddCash( addvalue );
			current = ( int )m_userBasicInfo.m_cash;
			break;
		case DefineEnum.eCashType.GOLD:
			AddGold( addvalue );
			current = ( int )m_userBasicInfo.m_gold;

			{
				// Thresholds are scanned from the highest index down, and only the mission for the
				// highest one reached is completed. If AchievementGold held 1000, 10000 and
				// 100000, a balance of 25000 would complete index 1.
				int count = Define.AchievementGold.Length;
				for( int i = count - 1; i >= 0; --i )
				{
					if( current >= Define.AchievementGold[i])
					{
						yield return StartCoroutine( GameMgr.Instance.Mission.ReciveMissionCompleteCode( Myutility.ConvertCodeToInt( MissionData.MISSIONTYPE.ACHIEVEMENT_GOLD, i ), 0 ) );
						break;
					}
				}
			}

			break;
			
		case DefineEnum.eCashType.PREMIUMCOUPONE:			
			// Coupons change the LOTTO alert count by the added amount, which is negative when
			// coupons are spent.
			NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.LOTTO, addvalue);
			AddPremiumCoupon( addvalue );
			current = ( int )m_userBasicInfo.m_premiumCoupone;
			break;
		case DefineEnum.eCashType.NORMALCOUPONE:
			NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.LOTTO, addvalue);
			AddNormalCoupon( addvalue );
			current = ( int )m_userBasicInfo.m_normalCoupone;
			break;
		case DefineEnum.eCashType.CLEANPOINT:			
			AddCleanPoint( addvalue );	
			current = ( int )m_userBasicInfo.m_cleanPoint;
			break;			
		}
		
		if( action != ActionSort.NONE )
		{
			// Zero counts as income. Spending 5 cash from 100 logs before 100, after 95 and count
			// 5, because the spend log adds the count back to get the before value.
			if( addvalue >= 0 )
			{
				// 돈 버는 것에 대한 로그
				using(RequestAsync reqAsync = RequestCommonLog_GetMoney( action, ConvertToGoodsSort( type ), current, addvalue ))
				{
					yield return NetworkManager.WaitRequest(reqAsync);
					int reqResult = reqAsync.GetResult();
					if(reqResult != 1)
					{
					}
				}
			}
			else
			{
				// 돈쓰는 것에 대한 로그
				using(RequestAsync reqAsync = RequestCommonLog_SpendMoney( action, ConvertToGoodsSort( type ), current, Math.Abs ( addvalue ) ))
				{
					yield return NetworkManager.WaitRequest(reqAsync);
					int reqResult = reqAsync.GetResult();
					if(reqResult != 1)
					{
					}
				}
			}
		}
	}	

	/// <summary>
	/// Counts uses on the free counter until the free allowance is used up, then on the gold
	/// counter, and restamps the use time. The return value is always true.
	/// </summary>
	public bool AddKeyCount( int count )
	{
		if( !CheckResetKeyPoint() )
		{
			if( GetGoldKeyCount() == 0 )
			{
				m_userBasicInfo.m_freekeyCount += count; 
			}
			else
			{
				m_userBasicInfo.m_goldkeyCount += count;	
			}
		
			m_userBasicInfo.m_keyUseLastTime = Define.GetCurrentTimeTotalSecondBy1970();	
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns 0 while free uses are below MaxKeyCount; otherwise it returns the gold uses so far
	/// plus one. At VIP level 4 the allowance is 7: 5 free uses give 0, while 7 free uses and 2
	/// gold uses give 3.
	/// </summary>
	public int GetGoldKeyCount()
	{
		CheckResetKeyPoint();
		
		int current = ( int )( m_userBasicInfo.m_freekeyCount - ( m_userBasicInfo.m_vipLevel / 2 + 5 ) );		
		if( current < 0 ) return 0;
		
		return ( int )( m_userBasicInfo.m_goldkeyCount + 1 );
	}

	public int MaxKeyCount
	{
		get
		{ 
			return m_userBasicInfo.m_vipLevel / 2 + 5; 
		}
	}
	
	/// <summary>
	/// Follows the same scheme as AddKeyCount for teleports, with the allowance from
	/// MaxTeleportCount.
	/// </summary>
	public bool AddTeleportCount( int count )
	{
		if( !CheckResetTeleportCount() )
		{
			if( GetCountGoldTeleport() == 0 )
			{
				m_userBasicInfo.m_freeTeleportCount += count; 
			}
			else
			{
				m_userBasicInfo.m_goldTeleportCount += count;	
			}
			
			m_userBasicInfo.m_teleportUseTime = Define.GetCurrentTimeTotalSecondBy1970();	
		}
		return true;
	}
	
	/// <summary>
	/// Returns 0 while free teleports are below VIP level + 10; otherwise it returns the gold
	/// teleports used plus one. At VIP 0, with 10 free uses and no gold uses, it returns 1.
	/// </summary>
	public int GetCountGoldTeleport()
	{
		CheckResetTeleportCount();
		
		int current = ( int )( m_userBasicInfo.m_freeTeleportCount - ( m_userBasicInfo.m_vipLevel + 10 ) );		
		if( current < 0 ) return 0;
		
		return ( int )( m_userBasicInfo.m_goldTeleportCount + 1 );
	}

	public int MaxTeleportCount
	{
		get
		{ 
			return m_userBasicInfo.m_vipLevel + 10; 
		}
	}
	
	#region CheckMoney

	/// <summary>
	/// Accepts only results from 0 to 999999. Reaching one million shows a limit popup; going
	/// negative shows a popup that can open the cash shop through CashCharge.
	/// </summary>
	bool CheckCash( int addValue )
	{	
		try
		{
			int current = ( int )( m_userBasicInfo.m_cash + addValue ); 
			
			if( current >= 1000000 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1508 ), 0 );
				return false;
			}
			
			if( current < 0 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1310 ), string.Empty,
				                        SYSMgr_Localize.GetText( 1495 ), SYSMgr_Localize.GetText( 1424 ), CashCharge, null, 0 );
				return false;
			}													
		}
		catch( DIntException )
		{
			GameMgr.Instance.AlertHackingPopup();
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Gold accepts results from 0 to 99999999. A shortfall popup offers GoldCharge, which opens
	/// the gold view of the cash charge screen.
	/// </summary>
	bool CheckGold( int addValue )
	{	
		try
		{
			int current = ( int )( m_userBasicInfo.m_gold + addValue );

			if( current >= 100000000 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1509 ), 0 );
				return false;				
			}
			
			if( current < 0 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1309 ), string.Empty,
				                        SYSMgr_Localize.GetText( 1495 ), SYSMgr_Localize.GetText( 1424 ), GoldCharge, null, 0 );
				return false;
			}															
		}
		catch( DIntException )
		{
			GameMgr.Instance.AlertHackingPopup();
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// The coupon and clean point checks share the 100000000 ceiling and its limit text; their
	/// shortfall popups have no charge action.
	/// </summary>
	bool CheckNormalCoupont( int addValue )
	{	
		try
		{
			int current = ( int )( m_userBasicInfo.m_normalCoupone + addValue );
			
			if( current >= 100000000 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1647 ), 0 );
				return false;
			}
			
			if( current < 0 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1361 ), 0 );
				return false;
			}													
		}
		catch( DIntException )
		{
			GameMgr.Instance.AlertHackingPopup();
			return false;
		}
		
		return true;
	}
	
	bool CheckPremiumCoupont( int addValue )
	{	
		try
		{
			int current = ( int )( m_userBasicInfo.m_premiumCoupone + addValue );
			
			if( current >= 100000000 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1647 ), 0 );
				return false;
			}
			
			if( current < 0 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1474 ), 0 );
				return false;
			}													
		}
		catch( DIntException )
		{
			GameMgr.Instance.AlertHackingPopup();
			return false;
		}
		
		return true;
	}
	
	bool CheckCleanPoint( int addvalue )
	{
		try
		{
			int current = ( int )( m_userBasicInfo.m_cleanPoint + addvalue );
			
			if( current >= 100000000 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1647 ), 0 );		
				return false;
			}
			
			if( current < 0 )
			{
				UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1381 ), 0 );
				return false;
			}													
		}
		catch( DIntException )
		{
			GameMgr.Instance.AlertHackingPopup();
			return false;
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Like the other Add methods, this adds through int and stores the result back as DInt with no
	/// bounds check; the matching Check method is expected to run first.
	/// </summary>
	void AddNormalCoupon( int count )
	{
		int current = ( int )m_userBasicInfo.m_normalCoupone;
		current += count;
		m_userBasicInfo.m_normalCoupone = ( DInt )current;
	}
		
	void AddPremiumCoupon( int count )
	{
		int current = ( int )m_userBasicInfo.m_premiumCoupone;
		current += count;
		m_userBasicInfo.m_premiumCoupone = ( DInt )current;
	}
	
	void AddCash( int cash )
	{
		int current = ( int )m_userBasicInfo.m_cash;
		int value = current + cash;
		m_userBasicInfo.m_cash = ( DInt )value;
	}
	
	void AddGold( int gold )
	{
		int current = ( int )m_userBasicInfo.m_gold;
		int value = current + gold;
		m_userBasicInfo.m_gold = ( DInt )value;
	}

	void AddCleanPoint( int value )
	{
		int current = CleanPoint + value;
		m_userBasicInfo.m_cleanPoint = ( DInt )current;
	}
	
	
	void GoldCharge()
	{
		GameMgr.Instance.CashCharageViewController.ShowView( UI2_CashChargeViewController.eType.GOLD ); 
	}
	
	void CashCharge()
	{
		GameMgr.Instance.OpenCashShop();
	}	
	#endregion
	
	/// <summary>
	/// Returns true without changing any state.
	/// </summary>
	public bool DeleteLetter( int index )
	{
		return true;
	}
	
	public int GetLicence()
	{
		return m_userBasicInfo.m_licence;
	}
	
	/// <summary>
	/// Only a lower licence is rejected, with an error log. An equal licence is stored again and
	/// still raises LICENCEUP with the new value.
	/// </summary>
	public void UpgradeLicence( int licence )
	{
		int befor = m_userBasicInfo.m_licence;
		
		if( licence < befor )
		{
			DebugMsg.ErrorLog( "라이센스업그레이드 에러" );
			return;
		}
		
		int after = licence;
		
		m_userBasicInfo.m_licence = ( short )after;
		
		GameEventHandler.AddEvent( GameEventHandler.eEvent.LICENCEUP, after );
	}
	
	/// <summary>
	/// Type 0 selects the normal coupon count; any other value selects the premium count.
	/// </summary>
	public int GetCouponCount( int type )
	{
		if( type == 0 ) return ( int )m_userBasicInfo.m_normalCoupone;
		return ( int )m_userBasicInfo.m_premiumCoupone;
	}	
		
	public void SelectChatacter( byte characterType ) //startscene에서 사용함.
	{
		SelectCharacter = characterType;
	}
	
	public void SaveStaminaTime()
	{
	}

	public void LoadStaminaTime()
	{
	}

	public void SetAccount( int _accID, string _nickName )
	{
		m_userBasicInfo.SetAccount( _accID, _nickName );
	}
	
	/// <summary>
	/// Changes only the local value; RequestUpdateContribution sends it to the server.
	/// </summary>
	public void AddContributionPoint( int point )
	{
		int contribution = m_userBasicInfo.m_contributionPoint + point;	
		m_userBasicInfo.m_contributionPoint = contribution;
	}
	
	/// <summary>
	/// Created by Setup; SetAllOptionSetup clears it and refills it with equipment stats.
	/// </summary>
	PlayerState _playerState;
	
	/// <summary>
	/// Rebuilds every option from scratch. It clears skills and stats, then adds equipped parts,
	/// guild skills, active using items and bait, and refreshes marble skills from the selected
	/// character's parts. Clearing first keeps repeated calls from stacking. Finally it sets the
	/// option ready flags that Update waits on.
	/// </summary>
	public void SetAllOptionSetup()
	{
		MySkillMgr.Clear();
		_playerState.Clear();
		AddPartsOption(); //장비 부착물을 포함하는 장비
		
		AddGuildOption();
		
		AddUsingOption();
		
			
		AddBaitOption();
		
		if( SelectCharacter != ( byte )DefineEnum.eCharacterType.N )
		{
			RefleshMarbleOption( GameMgr.Instance.Inventory.GetPatsIDs( SelectCharacter ) );
		}
		
		m_isGuildOptionInit = true;
		m_isOptionInit = true;
	}
	
	
	/// <summary>
	/// Adds the bait's option code, its stats at enchant level 0, and its Tast attribute as
	/// VALUE_BAITLASTTIME_ADD.
	/// </summary>
	void AddBaitOption()
	{
		
		if( _setBaitCode == 0 ) return;
		LoadAllDataScript dbLocal = GameMgr.Instance.Database;
        ItemData item = dbLocal.FindData<ItemData>( _setBaitCode );
						
		MySkillMgr.SetAddSkill( item.GetAttribute ( ItemData.eInt.OptionCode ) );
		_playerState.SetEquip	( item , 0 );
		MySkillMgr.SetAddSkill( eSkill.VALUE_BAITLASTTIME_ADD, item.GetAttribute ( ItemData.eInt.Tast ));
	}
	
	
	void RefleshMarbleOption( long[] partsID )
	{
		GameMgr.Instance.SysMarble.RefleshMarbleSkill( partsID );
	}
	
	/// <summary>
	/// Skips character N; otherwise it reads inventory slots 0 to 7 and adds each non-empty one.
	/// Relic items add stats from their relic info. Other items add their option skill, their stats
	/// at the slot's enchant count, and their HeadOP value as HEADDAMAGE_CHECK.
	/// </summary>
	void AddPartsOption()
	{
		if( SelectCharacter == ( byte )DefineEnum.eCharacterType.N ) return;
		
		SYSMgr_Inventory invenSys = GameMgr.Instance.Inventory;
		LoadAllDataScript dbLocal = GameMgr.Instance.Database;
		
		{
			InventoryItemData item;
			int count = 8;		//장비 8개 부착물 한개 씩. ( item, parts ) 8번 반복
			for( int i = 0; i < count; ++i )
			{
				item = invenSys.FindInvenItemByIndex( i );
				int code = item.item_code;
				
				if( code == 0 ) continue;
				
				if( Define.IsRelicItem( code ) )
				{
					RelicItemInfo relicItemInfo = GameMgr.Instance.SysRelic.FindRelicItemInfo( item.itemID, false );
					_playerState.SetEquip( relicItemInfo );
				}
				else
				{
					ItemData data = dbLocal.FindData<ItemData>( code );
					MySkillMgr.SetAddSkill( data.GetAttribute ( ItemData.eInt.OptionCode ) );
					_playerState.SetEquip( data, item.enchantCount );
					MySkillMgr.SetAddSkill( eSkill.HEADDAMAGE_CHECK, data.GetAttribute( ItemData.eInt.HeadOP ) );
				}
			}
		}
	}

	
	//길드 옵션 추가
	void AddGuildOption() {
		// Guild skills count only while the player is in a guild. The first eight are added with
		// values from SYS_GUILD_SKILLVALUE for each skill's level.
		if( GuildID != 0 )
		{
			for( int i = 0, count = 8; i < count; ++i )
            {
                GuildSkillData guild = GetSkill( i );
				MySkillMgr.SetAddSkill( guild.type, Define.SYS_GUILD_SKILLVALUE( i, guild.level ) );
            }
		}
	}
	

	/// <summary>
	/// Adds the option skill of each casting item whose using flag is set, so active items keep
	/// their effect across a rebuild.
	/// </summary>
	void AddUsingOption()
	{
		for( int i = 0, imax = Define.CASTING_USING_ITEMCODE.Length; i < imax; i++ )
		{
			if( !m_isUsingItemState [ i ] ) continue;
			
			ItemData data = GameMgr.Instance.Database.FindData<ItemData>( Define.CASTING_USING_ITEMCODE[ i ] );
			GameMgr.Instance.Player.MySkillMgr.SetAddSkill( data.GetAttribute ( ItemData.eInt.OptionCode ) );
		}
	}	
	
	/// <summary>
	/// Caps the skill at level 10; a raise past 10 returns without a popup or a rebuild.
	/// </summary>
	public void GuildSkillUp( int skillIndex )	// 길드스킬업!
    {
		int level = m_skills[ skillIndex ].level + 1;
		if( level > 10 ) return;
		m_skills[ skillIndex ].level = level;
		UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1290), 0 );

		SetAllOptionSetup();	// 스킬 업을 하면 스킬의 레벨에 따라 몇 % 더하는 형식이다. 다 초기화 하고 다시 추가했다가 한다.. 
    }

	public void SetSpawnRaid()
	{
		m_lastRaidTime = Define.GetCurrentTimeTotalSecondBy1970();
	}

	/// <summary>
	/// True when no timed raid is active (state 0) or when strictly more than RAID_RESPAWNTIME
	/// seconds have passed since the last spawn. With a last spawn at 1000 and a respawn time of
	/// 600, it is true from 1601.
	/// </summary>
	public bool IsAbleSpawnRaid()
	{
		if( m_raidState == 0 || m_lastRaidTime + Define.RAID_RESPAWNTIME < Define.GetCurrentTimeTotalSecondBy1970() )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Both this and GetAttack return a fixed 0.
	/// </summary>
	public int GetLuck()
	{
		int resultPercent = 0;

		return resultPercent;
	}

	public int GetAttack()
	{
		int resultPercent = 0;

		return resultPercent;
	}

	/// <summary>
	/// Finds the item's slot in CASTING_USING_ITEMCODE and acts only when the flag changes, so
	/// setting the same state twice never adds or removes the option skill twice. Codes outside the
	/// list are ignored.
	/// </summary>
	public void SetUsingItemState( int itemCode, bool state )
	{
		for( int i = 0, count = Define.CASTING_USING_ITEMCODE.Length; i < count; i++ )
		{
			if( Define.CASTING_USING_ITEMCODE[ i ] == itemCode && m_isUsingItemState [ i ] != state )
			{
				ItemData data = GameMgr.Instance.Database.FindData<ItemData>( itemCode );
				
				m_isUsingItemState [ i ] = state;
				if( state == false )
				{
					GameMgr.Instance.Player.MySkillMgr.SetRemoveSkill( data.GetAttribute ( ItemData.eInt.OptionCode ) );
				}
				else
				{
					GameMgr.Instance.Player.MySkillMgr.SetAddSkill( data.GetAttribute ( ItemData.eInt.OptionCode ) );
				}
				return;
			}
		}
	}
    
    /// <summary>
    /// Codes not in CASTING_USING_ITEMCODE read as false.
    /// </summary>
    public bool GetUsingItemState( int itemCode )
	{
		for( int i = 0, count = Define.CASTING_USING_ITEMCODE.Length; i < count; i++ )
		{
			if( Define.CASTING_USING_ITEMCODE[ i ] == itemCode )
			{
				return m_isUsingItemState [ i ];
			}		
		}
		return false;
	}

	/// <summary>
	/// True only for a player at level 5 or above whose review flag is still 0.
	/// </summary>
	public bool IsCallReviewPopup()
	{
		if( m_userBasicInfo.m_isReview == 0 && m_userBasicInfo.m_level >= 5 )
		{
			return true;
		}
		return false;
	}
	
	
	//Sys
	// 유저정보 요청 I
	public RequestAsync RequestUserInfo( string contryCode )  //1280
	{
		// Login request: account id, platform letter, country code, a fixed check key of 1, then
		// the OS and device strings. It uses reqID 0 instead of GetREQID.
		int reqCommand = CMD_GAME.REQ_USERINFO;
		int reqID = 0;
		bool isShowConnectingGage = true;
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( AccID );

		// 서버에서 OS에 대한 체크가 있다. OS 정보 설정.
		char svrCode = ( Application.platform == RuntimePlatform.IPhonePlayer ) ? 'I' : 'A';
		// 'I' on iPhone and 'A' on every other platform.
		CMsg.Write( svrCode );		
		CMsg.WriteContryCode( contryCode );		

		short hackCheckKey = 1;
		CMsg.Write( hackCheckKey );

		// 0. os정보		
		string osString = UnityEngine.SystemInfo.operatingSystem;
		// OS strings longer than 99 characters are cut to their first 99, and model names are cut
		// to 48 below.
		if( osString.Length > 99 )
		{
			osString = osString.Substring(0, 99);
		}
		CMsg.WriteChar( osString );

		// 1. 모델명		
		string model = UnityEngine.SystemInfo.deviceModel;
		if( model.Length > 48 )
		{
			model = model.Substring(0, 48);
		}
		CMsg.WriteChar( model );

		CMsg.PushStop();

		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseUserInfo, isShowConnectingGage );
	}

	/// <summary>
	/// Result 1 fills the player record, then the stamina timestamp, in that read order, and marks
	/// the game socket ready. Result 3 shows a login error popup; any other result goes to
	/// PopupQuitByNetwork.
	/// </summary>
	private int ResponseUserInfo()  //1281
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == 1 ) // success
		{
			m_userBasicInfo.Unpack();	
			m_userBasicInfo.m_lastTimeRecorveyStamina = CMsg.ReadLong();
			
			NetworkManager.GetSocketInstance( SeverType.GAME ).State = NetworkState.READY;
			NetworkManager._reconnectCount = 0;
		}
		else if( result == (byte)3 )
		{
			UI_PopupMgr.CreatePopup( string.Empty,  "Login Error", 0 );			
		}
		else
		{			
			NetworkManager.PopupQuitByNetwork();
		}
		
		return result;
	}
	
	/// <summary>
	/// The field order mirrors ResponseUserInfo: the packed record, then the stamina timestamp. A
	/// DIntException while packing closes the open message, shows AlertHackingPopup and returns
	/// null instead of a request.
	/// </summary>
	public RequestAsync RequestUpdateUserInfo()  //1282
	{
		try
		{
			int reqCommand = CMD_GAME.REQ_UPDATE_USERINFO;
			int reqID = RequestAsync.GetREQID();
			
			CMsg.PushStart( reqCommand, reqID );
			m_userBasicInfo.Pack();				
			CMsg.Write( m_userBasicInfo.m_lastTimeRecorveyStamina );
			CMsg.PushStop();
			return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
		}
		catch( DIntException )
		{
			CMsg.PushStop();
			GameMgr.Instance.AlertHackingPopup();		
			return null;
		}
	}
	
	public RequestAsync RequestDetailinfo()			//1288
	{
		int reqCommand = CMD_GAME.REQ_DETAILINFO;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseDetailinfo );
	}
	
	/// <summary>
	/// Only the result byte is read.
	/// </summary>
	private int ResponseDetailinfo()			//1289
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			
		}
		return result;
	}
	
	public RequestAsync RequestDetailinfoUpdate() //1290
	{
		int reqCommand = CMD_GAME.REQ_DETAILINFO_UPDATE;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseDetailinfoUpdate );
	}
	
	private int ResponseDetailinfoUpdate()		//1291
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			
		}		
		return result;
	}
	// 서버타임
	public RequestAsync RequestTime()				//1296
	{
		// The ready flag drops as soon as a new time sync starts, which pauses Update until
		// ResponseTime succeeds.
		m_isTimeInit = false;
		int reqCommand = CMD_GAME.REQ_TIME;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseTime );
	}
	
	private int ResponseTime()			//1297
	{		

		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		
		if( result == (byte)1 ) // success
		{
			long time = CMsg.ReadLong();
			// The server time goes to Define.SetSyncTime before the ready flag is set.
			Define.SetSyncTime( time );
			m_isTimeInit = true;
		}		
		else
		{
		
		}

		return result;
	}

	public RequestAsync RequestPhoto()					//1298
	{
		int reqCommand = CMD_GAME.REQ_PHOTO;
		int reqID = RequestAsync.GetREQID();
				
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponsePhoto );
	}
	
	private int ResponsePhoto()			//1299
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			
		}		
		return result;
	}

	public RequestAsync RequestOtherUserInfo( int accID )	//1300
	{
		int reqCommand = CMD_GAME.REQ_OTHER_USERINFO;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( accID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseOtherUserInfo );
	}
	
	/// <summary>
	/// The payload is routed by account id: the local player's own id unpacks into m_userBasicInfo
	/// and any other into m_otherUserInfo. Both paths then read a nickname and the last access
	/// year, month, day and hour.
	/// </summary>
	private int ResponseOtherUserInfo()		//1301
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			int accID = CMsg.ReadInt();
			if( accID == GameMgr.Instance.Player.AccID )
			{
				m_userBasicInfo.Unpack();
				//원래 info에는 lastAccesstime이 없음. 서버에서 원할땐 지울 수 있으니 따로 처리해서 넣어주기로함
				string nickName = CMsg.ReadString();
				// For the local player the nickname is read but not stored. The read is still
				// needed so the date fields that follow come from the right position.
				short year = CMsg.ReadShort();
				short mon = CMsg.ReadShort();
				short day = CMsg.ReadShort();
				short hour = CMsg.ReadShort();
				m_userBasicInfo.SetLastAccess( year, mon, day, hour );
			}
			else
			{
			
				m_otherUserInfo.Unpack();
				//원래 info에는 lastAccesstime이 없음. 서버에서 원할땐 지울 수 있으니 따로 처리해서 넣어주기로함
				string nickName = CMsg.ReadString();				
				m_otherUserInfo.SetAccount( accID, nickName );
				short year = CMsg.ReadShort();
				short mon = CMsg.ReadShort();
				short day = CMsg.ReadShort();
				short hour = CMsg.ReadShort();					
				m_otherUserInfo.SetLastAccess( year, mon, day, hour );				
			}

		}
		else
		{
		
		}

		return result;
	}
	
	// 쿠폰 갯수 획득
	public RequestAsync RequestCouponCount()			//1308
	{
		int reqCommand = CMD_GAME.REQ_COUPON_COUNT;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseCouponCount );
	}
	
	private int ResponseCouponCount()						//1309
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{			
			// Both counts replace the local ones, and the LOTTO alert is reset to their sum.
			m_userBasicInfo.m_normalCoupone = ( DInt )CMsg.ReadInt();
			m_userBasicInfo.m_premiumCoupone = ( DInt)CMsg.ReadInt();

			NewAlertHandler.ResetAlertCount( NewAlertHandler.eAlert.LOTTO );
			NewAlertHandler.AddAlertCount( NewAlertHandler.eAlert.LOTTO, (int)(m_userBasicInfo.m_normalCoupone + m_userBasicInfo.m_premiumCoupone) );
		}	
		
		return result;
	}
	
	// 코폰 갯수 업데이트
	public RequestAsync RequestUpdateCouponeCount()						//1310
	{
		int reqCommand = CMD_GAME.REQ_UPDATE_COUPON_COUNT;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( (int)m_userBasicInfo.m_normalCoupone );
		CMsg.Write( (int)m_userBasicInfo.m_premiumCoupone );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}
	
	//vs vsraid stage
	public RequestAsync RequestRankRewardCheck()						//1312
	{
		int reqCommand = CMD_GAME.REQ_RANKREWARD_POPUP;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseRankRewardCheck );
	} //1313
	
	/// <summary>
	/// Reads four reward flags in the order VS, stage, racing, world raid. Each flag is stored, and
	/// its alert count is reset to the flag's value.
	/// </summary>
	private int ResponseRankRewardCheck()
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			m_userBasicInfo.m_isVSRankReward = CMsg.ReadByte();
			NewAlertHandler.ResetAlertCount( NewAlertHandler.eAlert.DUELREWARD );
			NewAlertHandler.AddAlertCount( NewAlertHandler.eAlert.DUELREWARD, m_userBasicInfo.m_isVSRankReward );
			m_userBasicInfo.m_isStageRankReward = CMsg.ReadByte();
			NewAlertHandler.ResetAlertCount( NewAlertHandler.eAlert.STAGEREWARD );
			NewAlertHandler.AddAlertCount( NewAlertHandler.eAlert.STAGEREWARD, m_userBasicInfo.m_isStageRankReward );
			m_userBasicInfo.m_isRacingRankReward = CMsg.ReadByte();
			NewAlertHandler.ResetAlertCount( NewAlertHandler.eAlert.RACEREWARD );
			NewAlertHandler.AddAlertCount( NewAlertHandler.eAlert.RACEREWARD, m_userBasicInfo.m_isRacingRankReward );
			m_userBasicInfo.m_isWorldRaidRankReward = CMsg.ReadByte();
			NewAlertHandler.ResetAlertCount( NewAlertHandler.eAlert.WORLDRAIDREWARD );
			NewAlertHandler.AddAlertCount( NewAlertHandler.eAlert.WORLDRAIDREWARD, m_userBasicInfo.m_isWorldRaidRankReward );
		}	
		
		return result;
	}

	//VIP정보 요청 VIP정보 응답
	public RequestAsync RequestVIPData()								//1314
	{
		// Clearing the flag here pauses Update until the new VIP data arrives.
		m_isVipInit = false;
		int reqCommand = CMD_GAME.REQ_VIP_GET;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseVIPData );
	}
	
	private int ResponseVIPData()										//1315
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			int vipLevel = CMsg.ReadInt();
			int vipExp = CMsg.ReadInt();			
			m_userBasicInfo.m_vipLevel = vipLevel;
			m_userBasicInfo.m_vipExp = vipExp;

			// VIP level 0 clears the cache; any other level loads its VIPData row, which
			// MaxStamina reads.
			if( vipLevel == 0 )
			{
				m_cachVipData = null;
			}
			else
			{
				m_cachVipData = GameMgr.Instance.Database.FindData<VIPData>( Myutility.ConvertCodeToInt( StaticMarbleData.DataTableName.VIPData, vipLevel ) );			
			}

			m_isVipInit = true;
		}
		else
		{
		
		}

		return result;
	}
	
	//VIP정보 업데이트
	public RequestAsync RequestVIPDataUpdate()							//1316
	{
		int reqCommand = CMD_GAME.REQ_VIP_UPDATE;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( m_userBasicInfo.m_vipLevel );
		CMsg.Write( m_userBasicInfo.m_vipExp );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}

	// 낚시 시설물 입니다.
	public RequestAsync RequestGuildSkill() //1322
	{
		int reqCommand = CMD_GAME.REQ_GUILDSKILL;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseGuildSkill );
	}
	
	private int ResponseGuildSkill()							//1323
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			bool isUpdateNeed = false;
			// Reads one level int per slot, m_skills.Length values in all, and marks a rebuild
			// when any level differs.
			for( int i = 0, count = m_skills.Length ; i < count ; ++i )
			{
				int level = CMsg.ReadInt();
				if( m_skills[ i ].level != level )
				{
					m_skills[ i ].level = level;				
					isUpdateNeed = true;
				}				
			}

			// Options are rebuilt only when a level changed and the first option setup has already
			// happened; before that, SetAllOptionSetup picks up the new levels itself.
			if( isUpdateNeed && m_isGuildOptionInit )
			{		
				SetAllOptionSetup();
			}

		}
		return result;
	}

	// 길드 스킬 Up ( DB에서도 하니 클라에서도 일괄 조작을 해주기 바람 )
	public RequestAsync RequestGuildSkillUp( int _skillIndex )			//1324
	{
		int reqCommand = CMD_GAME.REQ_GUILDSKILL_UP;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( _skillIndex ); // 스킬 업을 원하는 스킬 인덱스
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseGuildSkillUp );
	}
	
	private int ResponseGuildSkillUp()							//1325
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{

		}
		return result;
	}

	#region 길드 컨트리뷰션
	/// <summary>
	/// 매니저에 하루에 얻는 기여도 포인트가 들어있음.
	/// </summary>
	/// <returns></returns>
	public RequestAsync RequestGuildContribution() //1326
	{
		int reqCommand = CMD_GAME.REQ_CONTRIBUTION_POINT;
		int reqID = RequestAsync.GetREQID();		
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseGuildContribution );
	}
	
	/// <summary>
	/// Replaces the local contribution with the server's sum.
	/// </summary>
	private int ResponseGuildContribution()
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{
			int sum = CMsg.ReadInt();
			m_userBasicInfo.m_contributionPoint = sum;
		}
		return result;
	}

	//이거는 매개변수 없을 때 기여도 수정.
	public RequestAsync RequestUpdateContribution()
	{
		// Sends the locally held contribution. The private overload also writes its argument back
		// to m_contributionPoint before sending.
		int currentContribution = ( int )m_userBasicInfo.m_contributionPoint;

		return RequestUpdateContribution( currentContribution );
	}

	//이거는 매개변수 있을 때 기여도 수정.
	private RequestAsync RequestUpdateContribution( int contribution )
	{
		int reqCommand = CMD_GAME.REQ_CONTRIBUTION_POINT_UPDATE;
		int reqID = RequestAsync.GetREQID();
		
		m_userBasicInfo.m_contributionPoint = contribution;
		
		CMsg.PushStart( reqCommand, reqID );		
		CMsg.Write( contribution );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}
	
	private int ResponseUpdateContribution()
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
		}	
		
		return result;
	}
	#endregion

	#region 채팅서버
	/// <summary>
	/// Sent to the chat server with reqID 0 and the connecting indicator on.
	/// </summary>
	public RequestAsync RequestChatServerInit()						//1330
	{
		int reqCommand = CMD_GAME.REQ_CHAT_SERVER_INIT;
		int reqID = 0; //0이면 req 응답대기 하지 않음.
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( AccID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.CHAT, reqCommand, reqID, CMsg.GetMsg(), ResponseChatServerInit, true );
	}
	
	/// <summary>
	/// Success marks the chat socket ready and resets the reconnect counter; failure goes to
	/// PopupQuitByNetwork.
	/// </summary>
	private int ResponseChatServerInit()							//1331
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			NetworkManager.GetSocketInstance( SeverType.CHAT ).State = NetworkState.READY;
			NetworkManager._reconnectCount = 0;
		}
		else
		{
			NetworkManager.PopupQuitByNetwork();			
		}
		
		return result;
	}
	#endregion
	
	#region 배틀서버
	/// <summary>
	/// Like the chat init, this is sent to the battle server with reqID 0.
	/// </summary>
	public RequestAsync RequestBattleServerInit()							//1332
	{
		int reqCommand = CMD_GAME.REQ_BATTLE_SERVER_INIT;
		int reqID = 0;
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( AccID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.BATTLE, reqCommand, reqID, CMsg.GetMsg(), ResponseBattleServerInit, true );
	}
	
	/// <summary>
	/// After a successful battle server init, VS, championship and raid modes force a move to the
	/// lounge, and raid also sets IsRejoinRaid.
	/// </summary>
	private int ResponseBattleServerInit()									//1333
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			NetworkManager.GetSocketInstance( SeverType.BATTLE ).State = NetworkState.READY;
			NetworkManager._reconnectCount = 0;
			
			if( GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_FRIEND ||
				GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_MATCHING )
			{
				GameMgr.Instance.IsForceMoveToLounge = true;	
			}
			else if( GameMgr.Instance.GameMode == DefineEnum.eGameMode.CHAMPIONSHIP )
			{
				GameMgr.Instance.IsForceMoveToLounge = true;
			}
			else if( GameMgr.Instance.GameMode == DefineEnum.eGameMode.RAID )
			{
				GameMgr.Instance.IsForceMoveToLounge = true;	
				GameMgr.Instance.IsRejoinRaid = true;
			}			
		}
		else
		{		
			NetworkManager.PopupQuitByNetwork();			
		}		

		return result;
	}

	/// <summary>
	/// Sent to the battle server rather than the game server.
	/// </summary>
	public RequestAsync RequestLastRaidTime()					//1334
	{
		int reqCommand = CMD_GAME.REQ_LAST_RAID_TIME;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.BATTLE, reqCommand, reqID, CMsg.GetMsg(), ResponseLastRaidTime );
	}
	
	private int ResponseLastRaidTime()						//1335
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			// Reads the last raid time and then the raid state; IsAbleSpawnRaid uses both.
			long lastRaidTime = CMsg.ReadLong();
			m_lastRaidTime = lastRaidTime;
			m_raidState = CMsg.ReadInt(); //부활하면서 타임어택 레이드가 시작됐는지 되어있는 상태를 체크
		}
		return result;
	}
	#endregion

	/// <summary>
	/// 특정 플레이어에게 푸쉬를 보내기 위한 작업
	/// </summary>
	/// <returns></returns>
	public RequestAsync RequestSendGCMRegistID( string GCMregistID )			//1336
	{
		// Sends the push registration id as a char string, with no response handler.
		int reqCommand = CMD_GAME.REQ_SEND_GCM_REGIST_ID;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.WriteChar( GCMregistID );
		CMsg.PushStop();		
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );		
	}
	
	private int ResponseSendGCMRegistID()										//1337
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{

		}
		return result;
	}

	#region 길드 컨트리뷰션
	
	public RequestAsync RequestAddContribution( int contribution ) //1340
	{
		int reqCommand = CMD_GAME.REQ_ADD_CONTRIBUTION_POINT;
		int reqID = RequestAsync.GetREQID();		
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( contribution );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseAddContribution );
	}

	/// <summary>
	/// On failure the contribution is reset to 0 rather than kept.
	/// </summary>
	private int ResponseAddContribution()			//1341
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{
			m_userBasicInfo.m_contributionPoint = CMsg.ReadInt();
		}
		else
		{
			m_userBasicInfo.m_contributionPoint = 0;
		}
		return result;
	}
	#endregion
	
	// 리뷰 팝업을 처음 눌렀는지 조사하는 함수.
	public RequestAsync RequestIsReview()		//1342
	{
		int reqCommand = CMD_GAME.REQ_IS_REVIEW;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseIsReview );
	}
	
	private int ResponseIsReview()			//1343
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == (byte)1 ) // success
		{
			// Stored as received; IsCallReviewPopup treats 0 as not yet reviewed.
			m_userBasicInfo.m_isReview = CMsg.ReadByte();
			// 0을 반환 했을 시 처음 접속이다!! 		
		}	
		return result;
	}
	

	public RequestAsync RequestSetReview()			//1344
	{
		int reqCommand = CMD_GAME.REQ_SET_REVIEW;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseSetReview );
	}
	
	/// <summary>
	/// Success marks the review as done locally.
	/// </summary>
	private int ResponseSetReview()			//1345
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{
			m_userBasicInfo.m_isReview = 1;
		}
		
		return result;
	}

	public RequestAsync RequestTeleportCount()		//1346
	{
		int reqCommand = CMD_GAME.REQ_TELEPORT_COUNT;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseTeleportCount );
	}
	
	/// <summary>
	/// Loads the teleport counters and use time, then applies the daily reset in case the stored
	/// day has already passed.
	/// </summary>
	private int ResponseTeleportCount()		//1347
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{			
			m_userBasicInfo.m_freeTeleportCount = ( DInt )CMsg.ReadInt();
			m_userBasicInfo.m_goldTeleportCount = ( DInt )CMsg.ReadInt();
			m_userBasicInfo.m_teleportUseTime = CMsg.ReadLong();
			CheckResetTeleportCount();
		}
		return result;
	}

	/// <summary>
	/// Handles DIntException the same way as RequestUpdateUserInfo: the message is closed and null
	/// is returned.
	/// </summary>
	public RequestAsync RequestTeleportCountUpdate()		//1348
	{
		try
		{
			int reqCommand = CMD_GAME.REQ_TELEPORT_COUNT_UPDATE;
			int reqID = RequestAsync.GetREQID();			
		
			CMsg.PushStart( reqCommand, reqID );
			CMsg.Write( m_userBasicInfo.m_freeTeleportCount.ToInt() );
			CMsg.Write( m_userBasicInfo.m_goldTeleportCount.ToInt() );
			CMsg.Write( m_userBasicInfo.m_teleportUseTime );
			CMsg.PushStop();
			return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
		}
		catch( DIntException )
		{
			CMsg.PushStop();
			GameMgr.Instance.AlertHackingPopup();		
			return null;
		}		
	}
	
	private int ResponseTeleportCountUpdate()		//1349
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{

		}
		
		return result;
	}

	//레이스 입장횟수

	public RequestAsync RequestRaceCount()		//1350
	{
		int reqCommand = CMD_GAME.REQ_RACE_COUNT;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseRaceCount );
	}
	
	/// <summary>
	/// Works like ResponseTeleportCount, but for the race key counters.
	/// </summary>
	private int ResponseRaceCount()		//1351
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{			
			m_userBasicInfo.m_freekeyCount = ( DInt )CMsg.ReadInt();
			m_userBasicInfo.m_goldkeyCount = ( DInt )CMsg.ReadInt();
			m_userBasicInfo.m_keyUseLastTime = CMsg.ReadLong();
			CheckResetKeyPoint();
		}
		
		return result;
	}
	
	public RequestAsync RequestUpdateRaceCount()		//1352
	{	
		try
		{
			int reqCommand = CMD_GAME.REQ_RACE_COUNT_UPDATE;
			int reqID = RequestAsync.GetREQID();
			
			CMsg.PushStart( reqCommand, reqID );
			CMsg.Write( ( int )m_userBasicInfo.m_freekeyCount );
			CMsg.Write( ( int )m_userBasicInfo.m_goldkeyCount );
			CMsg.Write( m_userBasicInfo.m_keyUseLastTime );
			CMsg.PushStop();
			return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
		}
		catch( DIntException )
		{
			CMsg.PushStop();
			GameMgr.Instance.AlertHackingPopup();		
			return null;
		}			
	}
	
	//깔끼포인트
	public RequestAsync RequestCleanPoint()		//1354
	{
		int reqCommand = CMD_GAME.REQ_CLEANPOINT;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseCleanPoint );
	}
	
	private int ResponseCleanPoint()		//1355
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{
			m_userBasicInfo.m_cleanPoint = ( DInt )CMsg.ReadInt();
		}
		
		return result;
	}
	
	public RequestAsync RequestUpdateCleanPoint()		//1356
	{		
		int reqCommand = CMD_GAME.REQ_CLEANPOINT_UPDATE;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( ( int )m_userBasicInfo.m_cleanPoint );	
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}

	//가입신청 수락시점

	public RequestAsync RequestIsChangeGuildData()		//1358
	{
		int reqCommand = CMD_GAME.REQ_GUILD_ADMISSION_STATUS;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseIsChangeGuildData );
	}
	
	/// <summary>
	/// An admission flag of 1 adds one GUILD alert; other values change nothing.
	/// </summary>
	private int ResponseIsChangeGuildData()		//1359
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{
			byte isAdmission = CMsg.ReadByte();			
			if( isAdmission == ( byte )1 )
			{
				NewAlertHandler.AddAlertCount( NewAlertHandler.eAlert.GUILD, 1 );				
			}
		}
		
		return result;
	}

	//인벤 확장 해금 현황

	public RequestAsync RequestUnlockInvenCount()		//1360
	{
		int reqCommand = CMD_GAME.REQ_INVEN_UNLOCK;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseUnlockInvenCount );
	}
	
	/// <summary>
	/// UnPack reads the slot data from the CMsg response into _invenCount, which Init or Reset must
	/// have created.
	/// </summary>
	private int ResponseUnlockInvenCount()		//1361
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{
			_invenCount.UnPack();
		}		
		return result;
	}
	
	/// <summary>
	/// Pack writes _invenCount into the message between PushStart and PushStop.
	/// </summary>
	public RequestAsync RequestUpdateUnlockInvenCount()		//1362
	{
		int reqCommand = CMD_GAME.REQ_INVEN_UNLOCK_UPDATE;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		_invenCount.Pack();
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseUpdateUnlockInvenCount );
	}
	
	private int ResponseUpdateUnlockInvenCount() //1363
	{		
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 )
		{
			
		}
		
		return result;
	}

	//list<accID> => GfID
	public RequestAsync RequestListAccIDToGfID( int[] accIDList )		//1368
	{
		// Writes the count as a short, followed by each account id.
		int reqCommand = CMD_GAME.REQ_ACCID_TO_GFID;
		int reqID = RequestAsync.GetREQID();
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( (short)accIDList.Length );
		for( int i = 0; i < accIDList.Length; i++ )
		{
			CMsg.Write( accIDList[ i ] );	
		}
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseListAccIDToGfID );
	}
	
	/// <summary>
	/// The twelve-zero id that ResponseListAccIDToGfID turns into an empty string.
	/// </summary>
	readonly string NONGFID = "000000000000";	

	/// <summary>
	/// Each entry is an int account id followed by exactly 12 single-byte characters. The char
	/// buffer is reused, and new string copies it for each entry. On failure, a popup shows the
	/// command number and result code, and the list is left as it was.
	/// </summary>
	private int ResponseListAccIDToGfID() //1369
    {
        CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == ( byte )1 ) // success
		{
			gfIDList.Clear();
			int count = CMsg.ReadShort();			
			int maxlen = 12;
			char[] cArray = new char[ maxlen ];
			for( int i = 0; i < count; i++ )
			{
				int accID = CMsg.ReadInt();
				for( int j = 0; j < maxlen; j++ )
				{
					cArray[ j ] = (char)CMsg.ReadByte();
				}
								
				GfIDData data;
				data = new GfIDData();
				data.accID = accID;
				data.gfID = new string( cArray );
				if( data.gfID == NONGFID )
				{
					data.gfID = string.Empty;
				}
				gfIDList.Add( data );
			}
		}
		else
		{
			UI_PopupMgr.CreatePopup( string.Empty, string.Format( "{0}\nError : {1}", 1368, result ), 0 );
			
		}		
		return result;
	}

	/// <summary>
	/// Static; it uses only its argument and registers no response handler.
	/// </summary>
	public static RequestAsync RequestLevelUpLog( int level )
	{
		int reqCommand = CMD_GAME.REQ_LEVELUP_LOG;
		int reqID = RequestAsync.GetREQID();
				
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( level );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}
	
	/// <summary>
	/// Maps the currency enum to the log enum; unlisted values become NONE.
	/// </summary>
	public static GoodsSort ConvertToGoodsSort( DefineEnum.eCashType coinType )
	{
		switch( coinType )
		{
		case DefineEnum.eCashType.GOLD:
			return GoodsSort.GOLD; 
		case DefineEnum.eCashType.CASH:
			return GoodsSort.CASH;
		case DefineEnum.eCashType.NORMALCOUPONE:
			return GoodsSort.NORMALCOUPON;
		case DefineEnum.eCashType.PREMIUMCOUPONE:
			return GoodsSort.PREMIUMCOUPON;
		case DefineEnum.eCashType.CLEANPOINT:
			return GoodsSort.CLEANPOINT;
		default:
			return GoodsSort.NONE;
		}
	}

	/// <summary>
	/// Static helper that reads through GameMgr.Instance.Player rather than this instance; unlisted
	/// types return 0.
	/// </summary>
	public static int GetCurrentGoods( DefineEnum.eCashType goods )
	{
		switch( goods )
		{
		case DefineEnum.eCashType.CASH:
			return GameMgr.Instance.Player.CurrentMoney( true );
		case DefineEnum.eCashType.GOLD:
			return GameMgr.Instance.Player.CurrentMoney( false );
		case DefineEnum.eCashType.CLEANPOINT:		
			return GameMgr.Instance.Player.CleanPoint;
		case DefineEnum.eCashType.PREMIUMCOUPONE:
			return GameMgr.Instance.Player.GetCouponCount( 0 ); 
		case DefineEnum.eCashType.NORMALCOUPONE:
			return GameMgr.Instance.Player.GetCouponCount( 1 );
		default:
			return 0;			
		}
	}
	/*
	For Common Table
	*/
	public static RequestAsync RequestCommonLog_SpendMoney( ActionSort action, GoodsSort goods, int after, int cnt )
	{
		// Log fields, in order: level, action as short, goods as int and as name, before, after
		// and count. This overload derives before as after + cnt, so 95 after spending 5 gives
		// 100.
		int userlevel = ( int )GameMgr.Instance.Player.UserBasicInfo.m_level;
		int reqCommand = CMD_GAME.REQ_COMMON_LOG_SPEND_MONEY;
		int reqID = RequestAsync.GetREQID();
		int beforeGoods = after + cnt;
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( userlevel );
		CMsg.Write( ( short )action );	
		CMsg.Write( ( int )goods );	
		CMsg.Write( goods.ToString() );	
		CMsg.Write( beforeGoods );	
		CMsg.Write( after );	
		CMsg.Write( cnt );	
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}

	/// <summary>
	/// Sends the same fields as the overload above, but takes an explicit before value.
	/// </summary>
	static RequestAsync RequestCommonLog_SpendMoney( ActionSort action, GoodsSort goods, int beforeGoods, int afterGoods, int cnt )
	{
		int userlevel = ( int )GameMgr.Instance.Player.UserBasicInfo.m_level;
		int reqCommand = CMD_GAME.REQ_COMMON_LOG_SPEND_MONEY;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( userlevel );
		CMsg.Write( ( short )action );	
		CMsg.Write( ( int )goods );	
		CMsg.Write( goods.ToString() );	
		CMsg.Write( beforeGoods );	
		CMsg.Write( afterGoods );	
		CMsg.Write( cnt );	
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}
	
	/// <summary>
	/// Income log with before derived as after - cnt: 120 after gaining 20 gives 100.
	/// </summary>
	public static RequestAsync RequestCommonLog_GetMoney( ActionSort action, GoodsSort goods, int after, int cnt )
	{
		int userlevel = ( int )GameMgr.Instance.Player.UserBasicInfo.m_level;		
		int reqCommand = CMD_GAME.REQ_COMMON_LOG_GET_MONEY;
		int reqID = RequestAsync.GetREQID();
		int beforeGoods = after - cnt;
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( userlevel );
		CMsg.Write( ( short )action );	
		CMsg.Write( ( int )goods );	
		CMsg.Write( goods.ToString() );	
		CMsg.Write( beforeGoods );	
		CMsg.Write( after );	
		CMsg.Write( cnt );	
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}

	public static RequestAsync RequestCommonLog_GetMoney( ActionSort action, GoodsSort goods, int beforeGoods, int afterGoods, int cnt )
	{
		int userlevel = ( int )GameMgr.Instance.Player.UserBasicInfo.m_level;		
		int reqCommand = CMD_GAME.REQ_COMMON_LOG_GET_MONEY;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( userlevel );
		CMsg.Write( ( short )action );	
		CMsg.Write( ( int )goods );	
		CMsg.Write( goods.ToString() );	
		CMsg.Write( beforeGoods );	
		CMsg.Write( afterGoods );	
		CMsg.Write( cnt );	
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}
	
	// action과 itemType은 너무 유사하여 구분하기가 헷갈리니 action이 추가될 경우에는 표를 유심히 점검 할것!
	public static RequestAsync RequestCommonLog_Item( ItemType type, ItemAction action, int itemCode, int count, GoodsSort goods = GoodsSort.NONE, int price = 0, int beforeMoney = 0, int afterMoney = 0 )
	{	
		// Goods after CLEANPOINT in the enum, PREMIUMCOUPON and NORMALCOUPON, are logged as NONE.
		int reqCommand = CMD_GAME.REQ_COMMON_LOG_ITEM_MOVE;
		int reqID = RequestAsync.GetREQID();

		if( goods > GoodsSort.CLEANPOINT )
		{
			goods = GoodsSort.NONE;
		}
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( ( int )type );
		CMsg.Write( ( int )action );
		CMsg.Write( itemCode );
		CMsg.Write( count );
		CMsg.Write( ( int )goods );
		CMsg.Write( price );
		CMsg.Write( beforeMoney );
		CMsg.Write( afterMoney );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}

	/// <summary>
	/// Sends type, play time and map code, with no response handler.
	/// </summary>
	public static RequestAsync RequestCommonLog_PlayTime( int type, int playTime, int mapCode )
	{
		int reqCommand = CMD_GAME.REQ_COMMON_LOG_PLAY_TIME;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart( reqCommand, reqID );
		CMsg.Write( type );
		CMsg.Write( playTime );
		CMsg.Write( mapCode );
		CMsg.PushStop();
		return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg() );
	}	
	
	private static int ResponseCommonLog_PlayTime()
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		if( result == 1 )
		{
			
		}		
		return result;
	}
	
    /// <summary>
    /// Common Log Table에 트레저맵 성공횟수를 적어서 보낸다.
    /// </summary>
    /// <param name="_mapCode">Treasure Map의 맵코드</param>
    /// <param name="_treasureBoxCount">총 먹은 보물상자의 갯수.</param>
    /// <param name="_isSuccess">보물상자를 다 먹었는가 못먹었는가</param>
    /// <returns>요청</returns>
	public static RequestAsync RequestCommonLog_TreasureResult( int _mapCode, int _treasureBoxCount, int _isSuccess )
    {
        int reqCommand = CMD_GAME.REQ_COMMON_LOG_TREASURE_RESULT;
        int reqID = RequestAsync.GetREQID();		
        
        CMsg.PushStart( reqCommand, reqID );
        CMsg.Write( _mapCode );
        CMsg.Write( _treasureBoxCount );
        CMsg.Write( _isSuccess );		
        CMsg.PushStop();
        return RequestAsync.SendAsync( SeverType.GAME, reqCommand, reqID, CMsg.GetMsg(), ResponseCommonLog_TreasureResult );
    }
	
    /// <summary>
    /// Common Log에서 트레저 로그 결과치를 바이트로 반환해준다.
    /// </summary>
    /// <returns>성공(1) , 실패(0)</returns>
    private static int ResponseCommonLog_TreasureResult()
    {
        CMsg.PopStart();		
        byte result = CMsg.ReadByte();
        if( result == ( byte )1 ) // success
        {

        }
        return result;
    }

	/* 대결 승점 */
	public void VSModeGetWinPoint( DefineEnum.eVSMODEWINSTATE state )
	{
		// A draw adds 0, WIN adds 10, and any other state subtracts 5, with no lower bound.
		int winpoint = m_userBasicInfo.m_winPoint;
	
		int get = 0;
		if( state == DefineEnum.eVSMODEWINSTATE.Draw )
		{
			get = 0;
		}
		else if( state == DefineEnum.eVSMODEWINSTATE.WIN )
		{
			get = 10;
		}
		else
		{
			get = -5;
		}
		
		winpoint += get;
		m_userBasicInfo.m_winPoint = winpoint;
	}

	public bool IsUnLockInvenSlot( eInvenCategory category )
	{
		return _invenCount.IsAbleUnlock( category );
	}

	public void UnLockInvenSlot( eInvenCategory category )
	{
		_invenCount.IncUnlock( category );
	}

	public int CurrentInvenMax( eInvenCategory category )
	{
		return _invenCount.GetTotalCount( category );
	}

	public int GetCurrentUnlockCount( eInvenCategory category )
	{
		return _invenCount.GetUnlockCount( category );
	}

	/// <summary>
	/// Counts the items already held for the category; any category other than marble, cloth or
	/// gear counts boats. It reports full, with a popup, when the new count would exceed the limit:
	/// a limit of 20 with 18 held and 3 added is full.
	/// </summary>
	public bool IsFullInven( eInvenCategory category, int count )
	{
		int maxCount = _invenCount.GetTotalCount( category );
		int currentCount = 0;
		if( category == eInvenCategory.MARBLE )
		{
			currentCount = GameMgr.Instance.SysMarble.GetIndexListMarble( false ).Count;
		}
		else if( category == eInvenCategory.CLOTH )
		{
			currentCount = GameMgr.Instance.Inventory.GetListInvenItem_Costume( false ).Count;
		}
		else if( category == eInvenCategory.GEAR )
		{
			currentCount = GameMgr.Instance.Inventory.GetListInvenItem_FishingEquipment( false ).Count;
		}
		else
		{
			currentCount = GameMgr.Instance.Inventory.GetListInvenItem_Boat().Count;
		}

		if( maxCount < currentCount + count )
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1026 ), 0 );
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the full-inventory popup when the code-based check reports full.
	/// </summary>
	public bool IsFullInvenAndPopup( int itemcode, int count )
	{
		if( IsFullInven( itemcode, count ) )
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText( 1316 ), SYSMgr_Localize.GetText( 1026 ), 0 );
			return true;
		}
		return false;
	}

	/// <summary>
	/// Code-based check without a popup. Using items defer to the inventory's own rule, one marble
	/// code is exempt, and categories other than marble, cloth, gear and boat never count as full.
	/// </summary>
	public bool IsFullInven( int itemcode, int count )
	{
		eInvenCategory category = Define.ConvertToInvenCategoryFromCode( itemcode );
		if( category == eInvenCategory.USING )
		{
			return !GameMgr.Instance.Inventory.IsAddUsingItem( itemcode, count );
		}

		int maxCount = _invenCount.GetTotalCount( category );
		int currentCount = 0;
		if( category == eInvenCategory.MARBLE )
		{
			if( itemcode == 3000010 )
			{
				return false;
			}
			currentCount = GameMgr.Instance.SysMarble.GetIndexListMarble( false ).Count;
		}
		else if( category == eInvenCategory.CLOTH )
		{
			currentCount = GameMgr.Instance.Inventory.GetListInvenItem_Costume( false ).Count;
		}
		else if( category == eInvenCategory.GEAR )
		{
			currentCount = GameMgr.Instance.Inventory.GetListInvenItem_FishingEquipment( false ).Count;
		}
		else if( category == eInvenCategory.BOAT )
		{
			currentCount = GameMgr.Instance.Inventory.GetListInvenItem_Boat().Count;
		}
		else
		{
			return false;
		}

		if( maxCount < currentCount + count )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Purchase parameters; the constructor always sets inchant to 0.
	/// </summary>
	public struct BuyReqestData
	{
		public int itemcode;
		public int itemoption;
		public int inchant;
		public int count;
		public int gold;
		public int cash;

		public BuyReqestData( int code, int option, int count, int gold, int cash )
		{
			itemcode = code;
			itemoption = option;
			inchant = 0;
			this.count = count;
			this.gold = gold;
			this.cash = cash;
		}
	}

	/// <summary>
	/// Values are sent in logs as shorts and follow declaration order from NONE = 0. Members must
	/// keep their positions, because adding one in the middle shifts every later value.
	/// </summary>
	public enum ActionSort : short
	{
		NONE,				// none
		SHOP_BUY,			// 상점 구매
		LOTTO,				// 추첨
		LOTTORESET,			// 추첨 초기화
		SHOP_SELL,			// 상점판매
		GOLDSHOP_BUY,		// 상점구매(골드)
		CASHSHOP_BUY,		// 상점구매(유료상점구매)
		REWARD,				// 보상
		GET,				// 습득
		RETRY,				// 재도전
		FEEDING,			// 물고기 밥
		AQUARIUMBUY,		// 어항 구매
		AQUARIUMUPGRADE,	//
		GUILDSKILL,			// 길드 스킬
		GUILDDONATE,		// 길드 기여도 구매
		GUILDCREATE,		// 길드 생성
		BONUS,				// 보너스
		STAMINACHARGE,		// 스테미너 충전
		JACKPOT,			// 룰렛
		FISH_SELL,			// 물고기 판매
		CHARACTER_UNLOCK,	// 캐릭터 해금
		INVENUNLOCK,		// 인벤 확장
		ENCHANT,	
		RACINGENTER,
		TELEPORT,
		RACE,
		RACEREWARD,
		MARBLERESET,
		MARBLEREMOVE,
		MARBLEENCHANT,
		MARBLECOMPOSITION,
		RELIC_RESTATE,
		RELIC_LEVELUP,
		RELIC_INIT,
		TREASURE_SUCCESS_REWARD,
		AQUARIUM_REWARD,		// 물고기 스톡 보상 획득
	}

	/// <summary>
	/// Sent as int in logs and compared by order in RequestCommonLog_Item, so the member order
	/// matters.
	/// </summary>
	public enum GoodsSort : int
	{
		NONE,
		CASH,
		GOLD,
		CLEANPOINT,
		PREMIUMCOUPON,
		NORMALCOUPON,
	}

	/// <summary>
	/// Sent as int in item logs; values follow declaration order from NONE = 0.
	/// </summary>
	public enum ItemAction : int
	{
		NONE,				// none
		BUY,				// 구매
		USING,				// 사용
		SELL,				// 판매
		REWARD,				// 보상
		LOTTO,				// 로또
		FISHINGREWARD,		// 낚시보상
		MARBLEENCHANT,
		MARBLECOMPOSITION,
		JEWELBOX,
		ENTER_TREASURE,
		RANDOMITEMBOX,
		RELIC_RESTATE,
		RELIC_LEVELUP,
		RELIC_INIT,
		TREASURE_REWARD,
		RELIC_CHANGE,
		RELIC_ITEM_CHANGE,
		AQUARIUM_REWARD,		// 물고기 스톡 보상 획득
		RANDOMITEMBOX2,
	}

	/// <summary>
	/// The explicit values 1 and 2 are what item logs send.
	/// </summary>
	public enum ItemType : int
	{
		GET		= 1,
		SPEND	= 2,
	}
}
