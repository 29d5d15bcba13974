/*
 * Global delegates and enums for the fishing code: three callback signatures for box, resource and
 * buff-time updates, and enums for inventory categories, fishing and battle states, and stat
 * kinds. None sit in a namespace, so they are reachable without a using directive.
 */
using UnityEngine;
using DataDefine;
using IUI2;

	/// <summary>
	/// Each delegate passes plain ints. UpdateBox and UpdateBuffTime carry a current value with its
	/// maximum, and the latter also takes an index.
	/// </summary>
	public delegate void UpdateBox( int current, int max );
	public delegate void UpdateResource( int index, int value );
	public delegate void UpdateBuffTime( int index, int current, int max );

	public enum eInvenCategory
	{
		CLOTH   = 0,
		MARBLE  = 1,
		GEAR    = 2,
		BOAT    = 3,
		USING   = 4
	}

    public enum eFishingState
    {
        Start,
        DrivingMode ,
        CastingMode ,
        Casting ,
        NearWaterSurface ,              //수면근처 
        CastComplet,
        Fight,
        FightRaid ,
        Win ,
        Lose ,
		End
    } ;

	public enum eBattleType
	{
		NORMAL,
		BOSS,
		RAID
	} ;

	/// <summary>
	/// Every value comes from position: NONE is 0, NONE_2 is 20 and END is 40, so inserting or
	/// reordering a member renumbers all that follow.
	/// </summary>
	public enum eNewState
	{
	    NONE
        , ATK
        , TENTION_DEAD_TIME
        , SWING_ATK_INCRATE
        , SWING_DEAD_TIME
        , DIST_ADD
        , HOOK_ATK
        , SINGLE_ATK
        , DOUBLE_ATK
        , HOLD_ATK
        , SLIDE_ATK
        , SWING_ATK
        , CRI_CHANCE
        , FEVER_ADD
        , BOSS_CHANCE
        , RAIDBOSS_CHANCE
        , ITEM_CHANCE
        , DIST_START
        , ACTIVE_CHANCE
        , TRAPVOID_CHANCE
        , NONE_2
        , GOLD_SELLFISH_ADD
        , BIGFISH_CHANCE
        , GOLD_SOCKETRESET_DECRATE
        , GOLD_ITEMENCHANT_DECRATE
        , TENTION_ATK
        , NOTE_BAD_ATK_INCRATE
        , NOTE_GOOD_ATK_INCRATE
        , NOTE_PERFACT_ATK_INCRATE
        , CRI_ATK_INCRATE
        , FEVER_ACTIVE_ATK
        , LUCK
        , FEVER_MAX
        , DIST_MAX
        , HOOK_BAD_ATK_INCRATE
        , HOOK_GOOD_ATK_INCRATE
        , HOOK_PERFACT_ATK_INCRATE
        , SLIDE_ATK_INCRATE
        , HOLD_ATK_INCRATE
        , EXP_INCRATE
        , END ,
	} ;
