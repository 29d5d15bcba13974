/*
 * Shows one-time tutorial guide screens and remembers which guides the player has cleared. Clear
 * flags live in a list and are mirrored to PlayerPrefs under a key made from the account ID and
 * the guide code. StartGuid skips cleared guides, looks up the guide's data and instantiates its
 * screens. GuideViewRoutine then pauses game time and shows screens one by one as TouchGuide
 * advances. EndGuid restores time, marks the guide cleared, parks the screens for later
 * destruction and may chain to a next guide. Init must run first, because it creates every list
 * the other methods use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//////////////////////////////////////////////
/// - 가이드화면
//////////////////////////////////////////////

public class SYSMgr_Guide : MonoBehaviour 
{
	/// <summary>
	/// Each code is the clear-list key, the GuideData lookup ID and the PlayerPrefs key suffix.
	/// BOATMODE_RIGHT has no clear entry of its own and shares BOATMODE_LEFT's flag.
	/// </summary>
	public const int GUIDE_CODE_BOAT = 13100010;
    public const int GUIDE_CODE_INEVN = 13100020;
    public const int GUIDE_CODE_CASTING = 13100030;
    public const int GUIDE_CODE_MINIMAP = 13100040;
    public const int GUIDE_CODE_SHOPMAIN = 13100050;
    public const int GUIDE_CODE_SHOPGEAR = 13100060;
    public const int GUIDE_CODE_SHOPCLOTH = 13100070;
    public const int GUIDE_CODE_SHOPSOCKET_TAP1 = 13100080;
    public const int GUIDE_CODE_SHOPSOCKET_TAP2 = 13100090;
    public const int GUIDE_CODE_SHOPSOCKET_TAP3 = 13100100;
    public const int GUIDE_CODE_BATTLE_RESULT = 13100110;
    public const int GUIDE_CODE_AQUARIUM = 13100120;
    public const int GUIDE_CODE_SHOPSOCKET_TAP4 = 13100130;
    public const int GUIDE_CODE_SHOPMAIN_1 = 13100140;
    public const int GUIDE_CODE_RELIC_TRACE = 13100150;
    public const int GUIDE_CODE_RELIC_ENCHANT = 13100160;
    public const int GUIDE_CODE_RELIC_RESTATE = 13100170;
    public const int GUIDE_CODE_TREASURE_BOATMODE_LEFT = 13100180;
    public const int GUIDE_CODE_TREASURE_SALVAGEMODE = 13100190;
    public const int GUIDE_CODE_TREASURE_ENTER = 13100200;
    public const int GUIDE_CODE_TREASURE_BOATMODE_RIGHT = 13100210;

    private const string GUIDE_RESOURCE_PATH = "GUIDE";

    /// <summary>
    /// Init replaces this with a new empty list, so values set in the inspector do not survive
    /// Init.
    /// </summary>
    [SerializeField]
    private List<GuideClearData> _clearDataList;

    private GuideData _guideData;
    private int m_currentActCode = 0;
    private int m_currentScreenStep = 0;
    public Transform m_screenListRoot;

    private int _currentGuideCode;
    /// <summary>
    /// Index of the screen now shown in _screenObjectList; LoadGuideScreen resets it to 0.
    /// </summary>
    private int _currentScreenCount;

    private List<GameObject> _screenObjectList; // 생성했던 데이터, 해제할때 쓴다
    /// <summary>
    /// Screens detached from the guide but not yet destroyed; ReleaseGuideScreen empties it.
    /// </summary>
    private List<GameObject> _removeList;

    /// <summary>
    /// Time scale saved before pausing, written back by EndGuid.
    /// </summary>
    private float _timeScale;

    private bool isGuideScreen = false;

    public bool IsGuideScreen()
    {
        return isGuideScreen;
    }

    public void Init()
    {
        _screenObjectList = new List<GameObject>();
        _removeList = new List<GameObject>();

         _clearDataList = new List<GuideClearData>();
    }

    /// <summary>
    /// Order matters: current screens are parked, the parked screens are destroyed, then the flags
    /// are reloaded from PlayerPrefs for the current account.
    /// </summary>
    public void Reset(){
        // 초기설정
        UnLoadGuideScreen();
        ReleaseGuideScreen();
        SetGuideClearData();
    }

    /// <summary>
    /// Entries are replaced rather than edited because the List indexer returns a copy of the
    /// struct, so setting its field would not change the list.
    /// </summary>
    public void GuideDataReset()
    {
        for ( int i = 0, imax = _clearDataList.Count; i < imax; ++i ) {
            int guideCode = _clearDataList[i]._code;
            _clearDataList[i] = new GuideClearData(guideCode, 0);
            SetPlayerClearData(guideCode, 0);
        }
    }


    /// <summary>
    /// Holds 20 codes without BOATMODE_RIGHT; IsClearGuide answers false for any code not listed
    /// here.
    /// </summary>
    private void SetGuideClearData(){
        _clearDataList.Clear();
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_BOAT, GetPlayerClearData(GUIDE_CODE_BOAT)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_INEVN, GetPlayerClearData(GUIDE_CODE_INEVN)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_CASTING, GetPlayerClearData(GUIDE_CODE_CASTING)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_MINIMAP, GetPlayerClearData(GUIDE_CODE_MINIMAP)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPMAIN, GetPlayerClearData(GUIDE_CODE_SHOPMAIN)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPMAIN_1, GetPlayerClearData(GUIDE_CODE_SHOPMAIN_1)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPGEAR, GetPlayerClearData(GUIDE_CODE_SHOPGEAR)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPCLOTH, GetPlayerClearData(GUIDE_CODE_SHOPCLOTH)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPSOCKET_TAP1, GetPlayerClearData(GUIDE_CODE_SHOPSOCKET_TAP1)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPSOCKET_TAP2, GetPlayerClearData(GUIDE_CODE_SHOPSOCKET_TAP2)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPSOCKET_TAP3, GetPlayerClearData(GUIDE_CODE_SHOPSOCKET_TAP3)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_BATTLE_RESULT, GetPlayerClearData(GUIDE_CODE_BATTLE_RESULT)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_AQUARIUM, GetPlayerClearData(GUIDE_CODE_AQUARIUM)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_SHOPSOCKET_TAP4, GetPlayerClearData(GUIDE_CODE_SHOPSOCKET_TAP4)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_RELIC_TRACE, GetPlayerClearData(GUIDE_CODE_RELIC_TRACE)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_RELIC_ENCHANT, GetPlayerClearData(GUIDE_CODE_RELIC_ENCHANT)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_RELIC_RESTATE, GetPlayerClearData(GUIDE_CODE_RELIC_RESTATE)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_TREASURE_BOATMODE_LEFT, GetPlayerClearData(GUIDE_CODE_TREASURE_BOATMODE_LEFT)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_TREASURE_SALVAGEMODE, GetPlayerClearData(GUIDE_CODE_TREASURE_SALVAGEMODE)));
        _clearDataList.Add(new GuideClearData(GUIDE_CODE_TREASURE_ENTER, GetPlayerClearData(GUIDE_CODE_TREASURE_ENTER)));
    }

    #region Public Function
    /// <summary>
    /// BOATMODE_RIGHT is checked against LEFT's flag, so finishing either boat-mode guide
    /// suppresses both. The method returns silently if the guide is cleared, has no data or yields
    /// no screens.
    /// </summary>
    public void StartGuid(int guideCode)
    {
        if (guideCode == GUIDE_CODE_TREASURE_BOATMODE_RIGHT)
        {
            if (IsClearGuide(GUIDE_CODE_TREASURE_BOATMODE_LEFT) == true)
            {
                return;
            }
        }
        else
        {
            if (IsClearGuide(guideCode) == true)
            {
                return;
            }
        }
        

        _currentGuideCode = guideCode;
        _guideData = GameMgr.Instance.Database.FindData<GuideData>(guideCode);
        
        if (_guideData == null)
        {
            return;
        }

        // Appends the new screens and resets _currentScreenCount to 0, so the routine below starts
        // at the first screen.
        LoadGuideScreen();

        if (_screenObjectList.Count == 0)
        {
            return;
        }

        isGuideScreen = true;

        StartCoroutine(GuideViewRoutine(_currentScreenCount));
    }

	/// <summary>
	/// Reached from TouchGuide after the last screen. _guideData still holds the finished guide
	/// when NextCode is read, because only StartGuid reassigns it.
	/// </summary>
	private void EndGuid() 
	{
        isGuideScreen = false;        
        Time.timeScale = _timeScale;

        if (_currentGuideCode == GUIDE_CODE_TREASURE_BOATMODE_RIGHT)
        {
            SetCheckClear(GUIDE_CODE_TREASURE_BOATMODE_LEFT);
        }
        else
        {
            SetCheckClear(_currentGuideCode);
        }        

        UnLoadGuideScreen();

        int nextGuideCode = _guideData.GetAttribute(GuideData.eInt.NextCode);

        if ( nextGuideCode == 0 ) {
            return;
        }

        // The chained guide runs the full StartGuid checks, so it is skipped if already cleared.
        StartGuid(nextGuideCode);
    }
    #endregion

    #region Private Function
    /// <summary>
    /// Linear search; a missing code or any _clear other than 1 gives false.
    /// </summary>
    private bool IsClearGuide(int guideCode)
    {
        int clearData = 0;
        for ( int i = 0, imax = _clearDataList.Count; i < imax; ++i ) {
            if (_clearDataList[i]._code == guideCode ) {
                clearData = _clearDataList[i]._clear;
                break;
            }
        }

        return clearData == 1 ? true : false;
    }

    /// <summary>
    /// Key is "&lt;AccID&gt;_&lt;code&gt;", for example account 5 and the boat guide give
    /// "5_13100010". A missing key reads as 0, so guides start uncleared and each account keeps its
    /// own flags.
    /// </summary>
    private int GetPlayerClearData(int guideCode)
    {
        return PlayerPrefs.GetInt( string.Format("{0}_{1}", GameMgr.Instance.Player.AccID.ToString() , guideCode.ToString()  ), 0 );
    }

    /// <summary>
    /// PlayerPrefs is written even when the code is not in the list, such as BOATMODE_RIGHT, though
    /// SetGuideClearData never reads such codes back.
    /// </summary>
    private void SetCheckClear(int guideCode)
    {
        for ( int i = 0, imax = _clearDataList.Count; i < imax; ++i ) {
            if (_clearDataList[i]._code == guideCode ) {
                _clearDataList[i] = new GuideClearData(guideCode,1);
                break;
            }
        }

        SetPlayerClearData(guideCode, 1);
    }

    private void SetPlayerClearData(int guideCode, int value)
    {
        PlayerPrefs.SetInt( string.Format("{0}_{1}", GameMgr.Instance.Player.AccID.ToString() , guideCode.ToString()  ) , value);
    }

    /// <summary>
    /// Waits until no mission talk is running, plus one frame. Time is saved only if it is not
    /// already 0, so a later screen in the same guide does not overwrite the saved value with 0.
    /// yield return null still resumes while timeScale is 0.
    /// </summary>
    IEnumerator GuideViewRoutine(int index)
    {
        while (GameMgr.Instance.Mission.m_currentTalkState != SYSMgr_Mission.TALKSTATE.NONE)
        {
            yield return null;
        }

        yield return null;

        if (Time.timeScale != 0)
        {
            _timeScale = Time.timeScale;
            Time.timeScale = 0;
        }

        _screenObjectList[index].SetActive(true);

        yield break;
    }

    /// <summary>
    /// Callback from UI2_GuideScreen; only index 0 advances. With 3 screens, touches move the count
    /// from 0 to 1, 2 and 3, and at 3 EndGuid runs.
    /// </summary>
    void TouchGuide(int index)
    {
        if (index == 0)
        {
            _screenObjectList[_currentScreenCount].SetActive(false);

            _currentScreenCount++;

            if (_currentScreenCount < _screenObjectList.Count)
            {
                StartCoroutine(GuideViewRoutine(_currentScreenCount));
            }
            else
            {
                EndGuid();
            }
        }
    }

 

    void LoadGuideScreen()
    {
        if ( _guideData == null ) {
            return;
        }

        // Reads eInt values 1 to 5 as screen prefab IDs and skips zeros. If only 1 and 3 are
        // nonzero, the guide has two screens.
        for ( int i = 0, imax = 5; i < imax; ++i ) {
            int ID = _guideData.GetAttribute( ((GuideData.eInt)(1 + i)) );

            if ( ID == 0 ) {
                continue;
            }

            // Loads the prefab at Resources path "GUIDE/<ID>".
            GameObject baseObj = Instantiate( Resources.Load(string.Format("{0}/{1}", GUIDE_RESOURCE_PATH, ID.ToString())) ) as GameObject;
            baseObj.GetComponent<UI2_GuideScreen>().SetActCallabck(TouchGuide);
            Myutility.SetTransformByParent(baseObj.transform, m_screenListRoot, true);
            baseObj.SetActive(false);

            _screenObjectList.Add(baseObj);
        }

        _currentScreenCount = 0;
    }

    /// <summary>
    /// Callbacks are cleared so stale screens cannot drive TouchGuide. Objects are only parked, so
    /// a later ReleaseGuideScreen call is needed to destroy them.
    /// </summary>
    void UnLoadGuideScreen()
    {
        if (_screenObjectList.Count == 0)
            return;

        for (int i = 0, imax = _screenObjectList.Count; i < imax; i++)
        {
            GameObject go = _screenObjectList[i];
            go.GetComponent<UI2_GuideScreen>().SetActCallabck(null);
            _removeList.Add(go);
        }

        _screenObjectList.Clear();
    }

    /// <summary>
    /// Destroys every parked screen; Unity performs the Destroy at the end of the frame.
    /// </summary>
    public void ReleaseGuideScreen()
    {
        if (_removeList.Count == 0)
            return;

        for (int i = 0, imax = _removeList.Count; i < imax; i++)
        {
            GameObject go = _removeList[i];
            Destroy(go);
        }

        _removeList.Clear();
    }
#endregion
}

/// <summary>
/// Pairs a guide code with its flag, where 1 means cleared and 0 means not cleared.
/// </summary>
[System.Serializable]
struct GuideClearData {
    public int _code;
    public int _clear;

    public GuideClearData(int code, int clear) {
        _code = code;
        _clear = clear;
    }
}
