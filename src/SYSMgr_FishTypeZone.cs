/*
 * Keeps a fixed pool of pooled fishing-zone objects for the current stage and fills them at random
 * from that stage's zone data. InitFishingZone must run first: it builds and releases the pool,
 * loads the stage's zone data rows and starts a coroutine. Each frame the coroutine spawns one
 * zone into a free slot while fewer zones are counted than both the pool size and the data row
 * count. ReleaseBigFishingZone lowers that count so a new zone can spawn. Separately,
 * AllAppearTypeZone shows or hides every pooled zone, and Update hides them again once its
 * countdown reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYSMgr_FishTypeZone : MonoBehaviour {
	
	/// <summary>
	/// Passed as the last argument to SpawnWithInit for every zone this class spawns.
	/// </summary>
	private const int TYPEZONEDURINGTIME = 180 ;
	/// <summary>
	/// Set by AllAppearTypeZone from the chosen item's option value; Update counts m_remainTime
	/// down from it in whole seconds.
	/// </summary>
	private int DURINGTIME ;

	/// <summary>
	/// Size of the pool, and also the cap on how many zones the coroutine keeps counted at once.
	/// </summary>
	private int m_maxCreateFishingZoneCount = 8;
	
	BigFishingZone[] m_FishingTypeZoneList;
	StageInfo m_stageInfo = null ;
	/// <summary>
	/// Raised by the coroutine on each spawn and lowered by ReleaseBigFishingZone, never below
	/// zero.
	/// </summary>
	private int m_currentZoneCount = 0 ;
	private bool m_isActive = false ;

	private bool m_isAppear = false ;
	public bool IsAppear 
	{
		get { return m_isAppear ; }
	}

	private bool m_isApplyPremium = false ;
	public bool IsApplyPremium
	{
		get { return m_isApplyPremium ; }
	}
	
	List<FishTypeZoneData> m_fishTypeZone = new List<FishTypeZoneData>();
	/// <summary>
	/// Taken from the matching index row's Count and equal to the number of rows added to
	/// m_fishTypeZone; it stays 0 when no index row matches the stage, and then the coroutine never
	/// spawns.
	/// </summary>
	int m_maxFishingZoneData = 0 ;
	private float m_startTime ;
	
    [SerializeField]
	private int m_remainTime = 0 ;
	public int RemainTime
	{
		set { m_remainTime = value ; }
		get { return m_remainTime ; }
	}
	////////////////////////////////////
	//초기화//
	////////////////////////////////////
	public void InitFishingZone()
	{
		m_isAppear = false ;
		m_isActive = true ;
		m_stageInfo = FishingSceneController.Instance.StageInfo ;
		m_FishingTypeZoneList = new BigFishingZone[m_maxCreateFishingZoneCount];
		
		GameObject source = Resources.Load("Z-Prefabs/04BigFishZone/Z-007_1") as GameObject ;
		for( int i = 0; i < m_FishingTypeZoneList.Length; ++i )
		{				
			// Each copy is parented under this manager, given a back reference through Init, then
			// released so CreateAbleZoneIndex sees it as free.
			GameObject obj = Instantiate(source, Vector3.zero, Quaternion.identity) as GameObject ;
			obj.transform.parent = gameObject.transform ;
			m_FishingTypeZoneList[i] = Myutility.SafeAddComponent<BigFishingZone>(obj);
			m_FishingTypeZoneList[i].Init(this);
			m_FishingTypeZoneList[i].Release();	
		}		
		
		
		LoadAllDataScript loader = GameMgr.Instance.Database ;
		int[] arrayIndex = loader.GetCodeArray(Define.MC_DATA_FISHTYPEZONEINDEX) ;
		int maxIndex = arrayIndex.Length ;
		FishTypeZoneIndexData indexData ;
		int currentStage = FishingSceneController.Instance.StageCode ;
		// Only the first index row whose stage code matches is used; the break stops the scan
		// there.
		for( int i = 0; i < maxIndex; ++i)
		{
			indexData = loader.FindData<FishTypeZoneIndexData>(arrayIndex[i]);
			if( indexData.GetAttribute(FishTypeZoneIndexData.eInt.StageCode)== currentStage)
			{
				m_maxFishingZoneData = indexData.GetAttribute(FishTypeZoneIndexData.eInt.Count);
				int startCode = indexData.GetAttribute(FishTypeZoneIndexData.eInt.StartFishTypeZoneCode);
				for( int index = 0;index<m_maxFishingZoneData;++index)
				{
					// Data codes are spaced by NextSubCode: with start code S and step k, rows S,
					// S+k, S+2k and so on are loaded.
					m_fishTypeZone.Add(GameMgr.Instance.Database.FindData<FishTypeZoneData>(startCode+Myutility.NextSubCode()*index));
				}
				break;
			}
		}
		enabled = true ;
		StartCoroutine( "CrateBigFishingZoneRoutine");
	}
	//내가 캐스팅 하는 FishZone 알림.
	public void CastingInBigFishingZone( )
	{
		// Only the first slot reporting the player inside gets its fishing count raised.
		for( int i = 0; i < m_FishingTypeZoneList.Length; ++i )
		{
			if(m_FishingTypeZoneList[i].IsEnteredPlayer())
			{
				m_FishingTypeZoneList[i].FishingCountUp();
				break;
			}
		}
	}
	////////////////////////////////////
	//코루틴 함수/
	////////////////////////////////////	
	IEnumerator CrateBigFishingZoneRoutine()
	{	
		bool force = true ;
		

		while(m_isActive)
		{
			// At most one zone is spawned per frame, because the loop yields after each check.
			if( m_currentZoneCount < m_maxCreateFishingZoneCount && m_currentZoneCount < m_maxFishingZoneData)
			{
				
				CreateBigFishingZone(force);
				m_currentZoneCount++;
				
				if( force )				
				{
					force = false;					
				}
			}
			yield return null ;
		}
	}
	////////////////////////////////////
	//public 함수//
	////////////////////////////////////	
	//생성 가능한 타입존 생성
	public void CreateBigFishingZone(bool force)
	{		
		bool result = false ;
		FishTypeZoneData curentTypeZone = null ;		
		// Draws random rows until one has a code no active slot holds; the count limit in the
		// coroutine keeps at least one row free when this runs.
		do
		{			
			bool isDuplicate = false ;
			
			int selectTypeZone = Random.Range(0,m_maxFishingZoneData);
			int selectTypeZoneCode = m_fishTypeZone[selectTypeZone].Code ;
			
			for( int i = 0; i < m_maxCreateFishingZoneCount; ++i)
			{
				if(m_FishingTypeZoneList[i].IsActive() && selectTypeZoneCode == m_FishingTypeZoneList[i].GetFishTypeZoneCode())
				{
					isDuplicate=true;
					break;
				}
			}
			
			if(!isDuplicate)
			{
				curentTypeZone = m_fishTypeZone[selectTypeZone];
				result = true ;
			}
		}while(!result);
		
		int indexCreateAbleZone = CreateAbleZoneIndex();

		// Data positions are stored in hundredths of a unit, so PosX 1250 becomes 12.5.
		float posX = curentTypeZone.GetAttribute(FishTypeZoneData.eInt.PosX) * 0.01f;
		float posZ = curentTypeZone.GetAttribute(FishTypeZoneData.eInt.PosZ) * 0.01f;
		

		m_FishingTypeZoneList[indexCreateAbleZone].SpawnWithInit(new Vector3(posX, 0, posZ),
		                                                         curentTypeZone.Code,
		                                                         1 ,
		                                                         TYPEZONEDURINGTIME );		
		result = true ;
	
	}
	
	//하나의 타입존 제거
	public void ReleaseBigFishingZone()
	{		
		// Lowering the count lets the coroutine spawn a replacement on its next frame.
		int count = m_currentZoneCount-1 ;
		if(count<=0)
		{
			count = 0 ;
		}	
		m_currentZoneCount = count;
	}
	
	/// <summary>
	/// Returns false when any active slot already shows the given zone code.
	/// </summary>
	private bool IsNotDuplicateInStep( int step )
	{
		
		bool result = true ;
		
		for( int i = 0; i < m_FishingTypeZoneList.Length; ++i )
		{
			if(!m_FishingTypeZoneList[i].IsActive())
			{
				continue ;
			}
			
			if( m_FishingTypeZoneList[i].GetFishTypeZoneCode() == step)
			{
				result = false ;
				break;
			}
		}			
		
		return result ;
	}
	
	private int CreateAbleZoneIndex()
	{		
		// Returns the first inactive slot, or -1 when every slot is active.
		for( int i = 0; i < m_FishingTypeZoneList.Length; ++i)
		{
			if(!m_FishingTypeZoneList[i].IsActive())
			{
				return i;
			}
		}	
		return -1;
	}
	////////////////////////////////////
	//private 함수//
	////////////////////////////////////	
	
	//모든 타입 존 제거
	private void AllDestroyBigFishingZone()
	{
		for( int i = 0; i < m_FishingTypeZoneList.Length; ++i )
		{
			m_FishingTypeZoneList[i].Release();		
		}	
		
	}

	////////////////////////////////////
	//Notify Function/
	////////////////////////////////////	
	public void AllAppearTypeZone( bool active, bool isPremium = false)
	{
		if( active )
		{
			// The start time is only reset when showing; Update measures elapsed time from it.
			m_startTime = Time.time ;
            m_isApplyPremium = isPremium ;
		}
		else
		{
			m_remainTime = 0 ;
            m_isApplyPremium = false ;
		}

        // The premium flag picks which item's option value becomes the display duration, even when
        // hiding.
        int itemID = isPremium ? 1000020 : 1000100;

        ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(itemID);
        OptionData optionData = GameMgr.Instance.Database.FindData<OptionData>(itemData.GetAttribute(ItemData.eInt.OptionCode));
		DURINGTIME = optionData.GetAttribute(OptionData.eInt.Value);
		
		m_isAppear = active ;
		// Guards calls made before InitFishingZone has built the pool.
		if( m_FishingTypeZoneList == null )
		{
			return ;
		}

		for( int i = 0; i < m_FishingTypeZoneList.Length; ++i)
		{
			// Only slots whose state differs are switched, so repeated calls leave matching slots
			// untouched.
			if( m_FishingTypeZoneList[i].IsApper != active )
			{
				m_FishingTypeZoneList[i].SetAppear(active);

			}
		}
	}

	////////////////////////////////////
	//UNity Function/
	////////////////////////////////////	

	void Update()
	{
		if(!m_isAppear)
		{
			return ;
		}
		
		float currentTime = Time.time ;
		// Elapsed seconds truncated: started at 10.0 and now 25.7 gives 15, so a duration of 60
		// leaves 45.
		int frame = (int)(currentTime-m_startTime) ;
		
		m_remainTime = DURINGTIME-frame ;

		if( m_remainTime <= 0 )
		{
		
			AllAppearTypeZone( false);
		}
	}
}
