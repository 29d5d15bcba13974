/*
 * Holds one player's profile values and moves them to and from the shared CMsg stream. LoadData
 * writes the account id, Unpack reads a fixed sequence of fields from CMsg into this same object
 * and returns it, and Pack writes a shorter sequence in its own order. Reset puts fields back to
 * starting values, and SetAccount fills the id and nickname, which Unpack never reads.
 */
using UnityEngine;

[System.SerializableAttribute]
public class UserBasicInfo
{
    public int acc_id;
    public string m_nickName;
    public byte m_selectCharacterType;
    public DInt m_gold = new DInt();
    public DInt m_cash = new DInt();
    public DInt m_currEnergy = new DInt();
    public DInt m_level = new DInt();
    public DInt m_currlevelExp = new DInt();
    public DInt m_score = new DInt();
    /// <summary>
    /// Travels on the stream as a 16-bit short in both Unpack and Pack, so only values within short
    /// range come back unchanged.
    /// </summary>
    public int m_licence;               // 라이센스 타입.
    public int m_guildID;
    public string m_guildName;
    public int m_winCount;
    public int m_loseCount;
    public int m_winPoint;
    public FishData m_bigFishData = new FishData();
    public DInt m_freeTeleportCount = new DInt();
    public DInt m_goldTeleportCount = new DInt();
    public DInt m_freekeyCount = new DInt();
    public DInt m_goldkeyCount = new DInt();
    public DInt m_cleanPoint = new DInt();
    public DInt m_normalCoupone = new DInt();
    public DInt m_premiumCoupone = new DInt();
    public byte m_maleOpen;
    public byte m_femaleOpen;
    public byte m_overmaleOpen;
    public short m_invenSlotOpenCount;
    public int m_mainAquariumID;
    public byte m_isUsableStepJump;
    public int m_contributionPoint;     // 길드에 기여 포인트
    public short m_guildMyPosition;     // 내 길드 직책

    public short m_tournament_first;
    public short m_tournament_second;
    public short m_tournament_third;

    public short m_lastAccessYear;
    public short m_lastAccessMonth;
    public short m_lastAccessDay;
    public short m_lastAccessHour;

    public long m_teleportUseTime;

    public long m_lastTimeRecorveyStamina;            /// 스테미너 자동 회복 스탬프
    public long m_keyUseLastTime;

    public byte m_isVSRankReward;
    public byte m_isStageRankReward;
    public byte m_isRacingRankReward;
    public byte m_isWorldRaidRankReward;

    public int m_vipLevel;          // VIP 레벨.
    public int m_vipExp;
    public byte m_isReview;

	/// <summary>
	/// Builds a local time from the four stored parts, with minutes and seconds always zero.
	/// </summary>
	public System.DateTime LastAccessLocalTime {
		get {
			// All four parts zero is treated as "never recorded", so the current time is returned
			// instead.
			if (m_lastAccessYear == 0
			    && m_lastAccessMonth == 0
			    && m_lastAccessDay == 0
			    && m_lastAccessHour == 0) {
				return System.DateTime.Now.ToLocalTime();
			}

			// The new DateTime has Kind Unspecified, which ToLocalTime treats as UTC, so the
			// stored hour is shifted into the local zone. Out-of-range parts, such as month 0 with
			// a nonzero year, make the constructor throw ArgumentOutOfRangeException.
			return new System.DateTime((int)m_lastAccessYear, (int)m_lastAccessMonth, (int)m_lastAccessDay, (int)m_lastAccessHour, 0, 0).ToLocalTime();
		}
	}

    /// <summary>
    /// Fields not assigned here, such as the teleport counts, the gold key count, the contribution
    /// point and m_isReview, keep their current values.
    /// </summary>
    public void Reset()
    {
        acc_id = 0;
        m_nickName = string.Empty;
        m_selectCharacterType = 0;

        // The explicit cast from int puts a new DInt in each field rather than changing the old
        // one.
        m_gold = (DInt)0;
        m_cash = (DInt)0;
        m_currEnergy = (DInt)0;
        m_level = (DInt)0;
        m_currlevelExp = (DInt)0;
        m_score = (DInt)0;

        m_licence = 0;                  // 라이센스 타입.

        m_guildID = 0;
        m_guildName = string.Empty;

        m_winCount = 0;
        m_loseCount = 0;
        m_winPoint = 0;

        // The nested fish data is reset in place, so the same object stays referenced.
        m_bigFishData.Reset();

        m_maleOpen = 0;
        m_femaleOpen = 0;
        m_overmaleOpen = 0;

        m_invenSlotOpenCount = 0;

        m_mainAquariumID = 0;

        m_isUsableStepJump = 0;
        m_guildMyPosition = 0;

        m_tournament_first = 0;
        m_tournament_second = 0;
        m_tournament_third = 0;

        m_lastAccessYear = 0;
        m_lastAccessMonth = 0;
        m_lastAccessDay = 0;
        m_lastAccessHour = 0;

        m_lastTimeRecorveyStamina = 0;

		m_freekeyCount = (DInt)0;

		m_keyUseLastTime = 0;

        m_cleanPoint = (DInt)0;
        m_normalCoupone = (DInt)0;
        m_premiumCoupone = (DInt)0;

        m_isVSRankReward = 0;
        m_isStageRankReward = 0;
        m_isRacingRankReward = 0;

        // VIP level starts at -1, not 0, unlike the other counters.
        m_vipLevel = -1;
        m_vipExp = 0;
    }

    public void SetAccount(int _accID, string _nickName)
    {
        acc_id = _accID;
        m_nickName = _nickName;
    }

    public void SetLastAccess(short year, short month, short day, short hour)
    {
        m_lastAccessYear = year;
        m_lastAccessMonth = month;
        m_lastAccessDay = day;
        m_lastAccessHour = hour;
    }

    /// <summary>
    /// Only writes acc_id into CMsg and returns true in every case.
    /// </summary>
    public bool LoadData()
    {
		// [SendPacket]CLIENT -> SERVER : c_PlayerBase_Req
		CMsg.Write(acc_id);
		
		return true;
	}
    /// <summary>
    /// Fields must be read in exactly this order and width to stay aligned with the stream.
    /// Returning this lets a caller chain the result.
    /// </summary>
    public UserBasicInfo Unpack()
    {
        m_selectCharacterType = CMsg.ReadByte();
        m_gold = (DInt)CMsg.ReadInt();
        m_cash = (DInt)CMsg.ReadInt();
        m_currEnergy = (DInt)CMsg.ReadInt();
        m_level =  (DInt)CMsg.ReadInt();
        m_currlevelExp =  (DInt)CMsg.ReadInt();
        // A short is read and widened into the int field.
        m_licence = CMsg.ReadShort();
        m_guildID = CMsg.ReadInt();
        m_winCount = CMsg.ReadInt();
        m_loseCount = CMsg.ReadInt();
        m_winPoint = CMsg.ReadInt();

        // bigfish
        m_bigFishData.UnPack();

        // These reads come after the fish data, so that data must consume exactly its own bytes.
        m_maleOpen = CMsg.ReadByte();
        m_femaleOpen = CMsg.ReadByte();
        m_overmaleOpen = CMsg.ReadByte();
        m_invenSlotOpenCount = CMsg.ReadShort();
        m_mainAquariumID = CMsg.ReadInt();
        m_isUsableStepJump = CMsg.ReadByte();
        m_guildMyPosition = CMsg.ReadShort();
        m_tournament_first = CMsg.ReadShort();
        m_tournament_second = CMsg.ReadShort();
        m_tournament_third= CMsg.ReadShort();

        return this;
    }

    /// <summary>
    /// Write order and widths decide how a reader must parse this; DInt values go out through
    /// ToInt().
    /// </summary>
    public void Pack()
    {
        CMsg.Write(m_selectCharacterType);
        CMsg.Write(m_gold.ToInt());
        CMsg.Write(m_cash.ToInt());
        CMsg.Write(m_currEnergy.ToInt());
        CMsg.Write( m_level.ToInt());
        CMsg.Write(m_currlevelExp.ToInt());
        // Narrowing wraps values outside short range: a licence of 40000 is written as -25536.
        CMsg.Write((short)m_licence);
        // bigfish
        m_bigFishData.Pack();
        CMsg.Write(m_maleOpen);
        CMsg.Write(m_femaleOpen);
        CMsg.Write(m_overmaleOpen);
        CMsg.Write(m_invenSlotOpenCount);
        CMsg.Write(m_mainAquariumID);
        CMsg.Write(m_isUsableStepJump);
    }
}
