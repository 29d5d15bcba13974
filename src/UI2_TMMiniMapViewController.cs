/*
 * Draws a stage minimap for a tracked transform. Set must run before Show: it stores the target
 * and stage info, instantiates the stage's minimap prefab, and records the background's scale and
 * position, which every world-to-minimap conversion uses. While the view is shown the component is
 * enabled, so Update moves the player marker and the pooled treasure box and kraken markers each
 * frame, using the world x and z of the map indicators. Release destroys the instantiated map and
 * drops the references that Set created.
 */
using UnityEngine;

public class UI2_TMMiniMapViewController : MonoUI2, UI2_Move
{
    [SerializeField]
    private Mark _treasureBoxMarkTran;
    [SerializeField]
    private Mark _krakenMarkTrans;

    private GameObject view;
    private GameObject btn_Close;

    private Transform trans_Mark;
    private Transform trans_Map;

    private Transform m_target;
    private GameObject m_map;

    private StageInfo m_stageInfo;

    private Vector2 m_minimapSize;
    private Vector2 m_minimapPos;

    private Transform targetIndicate;

    private SYSMgr_MapIndicate indicate;

    private GameObject[] _treasureBoxMark;
    private GameObject[] _krakenMark;

    private UIObjectSelect[] _stepArea;

    public override void Init()
    {
        base.Init();

        view = GetUI("View");

        btn_Close = GetUI("BtnClose");

        trans_Mark = this.GetUI<Transform>("Marker");
        trans_Map = this.GetUI<Transform>("Map");

        targetIndicate = this.GetUI<Transform>("Target");

        UIEventListener.Get(btn_Close).onClick = Act;

        indicate = GameMgr.Instance.MapIndicate;

        // Fixed pools of ten treasure box markers and one kraken marker, created once and then
        // only toggled on and off.
        _treasureBoxMark = new GameObject[10];
        _krakenMark = new GameObject[1];
        InitMark(_treasureBoxMarkTran, _treasureBoxMark.Length, ref _treasureBoxMark);
        InitMark(_krakenMarkTrans, _krakenMark.Length, ref _krakenMark);

        // Keeps Update from running until Set and Show have provided a target and a map.
        enabled = false;
        Myutility.SafeActive(view, false);
    }

    public override bool ViewActiveSelf { get { return (view.activeSelf); } }

    void Act(GameObject g)
    {
        Act_Close();
    }

    void Act_Close()
    {
        Uimgr.HideUI(ViewCode);
    }

    public void Set(Transform target, StageInfo stageInfo)
    {
        m_target = target;
        m_stageInfo = stageInfo;

        InitMap();
    }

    public void Release()
    {
        for(int i = 0; i < 5; i++)
        {
            _stepArea[i] = null;
        }

        _stepArea = null;

        GameObject.Destroy(m_map);
        m_map = null;
        m_target = null;
    }

    void InitMap()
    {
        GameObject prefab = m_stageInfo.MinimapUI;

        m_map = NGUITools.AddChild(trans_Map.gameObject, prefab);

        prefab = null;

        Transform mapbg = Myutility.FindChildrenByPath<Transform>(m_map, "Map");

        // The background's scale serves as the minimap size and its local position as the origin
        // for ConvertSourcePositionToDestPosition.
        m_minimapSize = new Vector2(mapbg.localScale.x, mapbg.localScale.y);
        m_minimapPos = new Vector2(mapbg.localPosition.x, mapbg.localPosition.y);

        UITexture texture = mapbg.GetComponent<UITexture>();
        // The stage texture is applied only when the background has a UITexture.
        if (texture != null)
        {
            texture.mainTexture = m_stageInfo.MiniMapTex;
        }

        _stepArea = new UIObjectSelect[5];
        // Step areas are found by the child names Area1 to Area5, so the prefab must contain all
        // five.
        for (int i = 0; i < 5; i++)
        {
            _stepArea[i] = Myutility.FindChildrenByPath<UIObjectSelect>(m_map, string.Format("Area{0}", (i + 1).ToString()));
        }
    }

    void InitMark(Mark _mark, int _count, ref GameObject[] list)
    {
        for (int i = 0; i < _count; i++)
        {
            list[i] = NGUITools.AddChild(_mark.m_trans.gameObject, _mark.m_prefab);
            list[i].name = "" + i;
            list[i].gameObject.SetActive(false);
        }
    }

    void SetData()
    {
        SetStepArea();
    }

    void SetStepArea()
    {
        Vector3 playerPosition = m_target.transform.position;

        // The step index comes from the player's x and z; only the matching area is selected, and
        // if none matches, all areas are cleared.
        int stepIndex = m_stageInfo.GetStepIndex(playerPosition.x, playerPosition.z);

        for (int i = 0, max = _stepArea.Length; i < max; i++)
        {
            _stepArea[i].SetSelect((stepIndex == i) ? 1 : 0);
        }
    }
    void SetMark()
    {
        SetPlayerMark();

        System.Collections.Generic.List<MapIndicate> indicateList = indicate.GetIndicateListRef();
        // Counts indicators, not markers.
        int itemIndex = indicateList.Count;
        int todiastoneMarkIndex = 0;

        MapIndicate element;
        bool _active = false;
        for (int i = 0; i < itemIndex; i++)
        {
            element = indicateList[i];

            Vector2 sourcePos = new Vector2(element.Position.x, element.Position.z);
            Vector2 destPos = Myutility.ConvertSourcePositionToDestPosition(sourcePos, m_stageInfo.Offset, m_stageInfo.Size,
                m_minimapPos, m_minimapSize);
            switch (indicate.GetIndicateListRef()[i].Type)
            {
                case MapIndicate.type.TREASUREBOX:
                    int code = element.Code;

                    // Treasure boxes fill pool slots in list order, and the slot number advances
                    // only for boxes.
                    SetTreasureBoxMark(todiastoneMarkIndex, destPos);

                    todiastoneMarkIndex++;
                    break;
                case MapIndicate.type.KRAKEN:
                    // Any kraken indicator keeps the single marker visible; with several, the last
                    // one's position wins.
                    _active = true;
                    SetKrakenMark(destPos);
                    break;
            }
        }

        // When this frame's list has no kraken, its marker is hidden.
        if (!_active)
        {
            HiddenKrakenMark();
        }

        // Unused treasure slots are hidden; 3 boxes leave slots 3 to 9 off.
        for (int i = _treasureBoxMark.Length, j = todiastoneMarkIndex; j < i; j++)
        {
            _treasureBoxMark[j].SetActive(false);
        }        
    }

    void SetPlayerMark()
    {
        Vector2 sourcePos = new Vector2(m_target.position.x, m_target.position.z);
        Vector2 destPos = Myutility.ConvertSourcePositionToDestPosition(sourcePos, m_stageInfo.Offset, m_stageInfo.Size,
            m_minimapPos, m_minimapSize);

        targetIndicate.localPosition = new Vector3(destPos.x, destPos.y, -5f);
        // Negates the target's yaw so the marker turns in the minimap plane as the target turns.
        targetIndicate.localEulerAngles = new Vector3(0f, 0f, -1f * m_target.eulerAngles.y);
    }

    void HiddenKrakenMark() 
    { 
        _krakenMark[0].SetActive(false); 
    }

    void SetKrakenMark(Vector3 pos) 
    { 
        _krakenMark[0].SetActive(true); 
        // The Vector2 from the conversion arrives here as a Vector3 with z 0.
        _krakenMark[0].transform.localPosition = pos;
    }

    void SetTreasureBoxMark(int _index, Vector3 pos) { _treasureBoxMark[_index].SetActive(true); _treasureBoxMark[_index].transform.localPosition = pos; }


    void Update()
    {
        // Runs only while enabled, which Show and Hide switch.
        SetMark();
    }

    public void Show()
    {
        if (view.gameObject.activeSelf) { return; }

        view.SetActive(true);

        enabled = true;
        ActiveAnimation.Play(view.animation, AnimationOrTween.Direction.Forward);

        // The step area is set once when the view opens, not every frame.
        SetData();

        IsActiveAble = true;
    }

    public void Hide()
    {
        if (!view.gameObject.activeSelf) { return; }

        IsActiveAble = false;

        // Stops marker updates before the closing animation.
        enabled = false;
        ActiveAnimation.Play(view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    private void DeActive(ActiveAnimation anim)
    {
        Uimgr.HideComplete(ViewCode);
        view.gameObject.SetActive(false);
    }

    public override void UIRefresh()
    {
    }

    public override void Back()
    {
    }
}
