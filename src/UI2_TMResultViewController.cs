/*
 * Plays the treasure mode result screen. InitData copies the result's treasure, ancient and repair
 * items into per-category lists and one combined list, in that order, and sets the per-category
 * maxima. Show then resets the counters and starts ShowRoutine. Every half second the routine
 * reveals the next item of the first unfinished category, raising its counter and scrolling a
 * five-cell roll list; once all items are revealed, it counts the total score up over three
 * seconds. A skip tap or exit sets isSkip, which ends the routine and makes StopEffect jump every
 * label and cell to its final value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_TMResultViewController : MonoUI2, UI2_Move
{
    private const float RESOURCE_NUMBER_UP_TIME = 0.5f;
    private const float TOTAL_NUMBER_UP_TIME = 3.0f;
    /// <summary>
    /// Number of pooled cell views in the roll list; a combined-list index modulo this picks the
    /// view.
    /// </summary>
    private const int MAX_ROLL_LIST_COUNT = 5;

    /// <summary>
    /// Index order of the counter arrays and the count labels; END is the number of categories.
    /// </summary>
    private enum eResource
    {
        BOX,
        TREASURE,
        REPAIR,

        END
    }

    private GameObject view;

    private UILabel[] resourceCount;
    private UILabel totalScore;

    private RollList rollList;
    private UI2_ItemScoreCellView[] itemScoreCellView;

    /// <summary>
    /// Revealed items and total items per category; both stay -1 until InitData and ShowReady set
    /// them.
    /// </summary>
    private int[] currCellCount;
    private int[] maxCellCount;
    /// <summary>
    /// Final score, handed to the count-up and written directly by StopEffect.
    /// </summary>
    private int tempTotalScore;

    /// <summary>
    /// Set by skip or exit; ShowRoutine ends on its next frame.
    /// </summary>
    private bool isSkip;

    /// <summary>
    /// Real-time moment of the next reveal, so time scale does not affect the pacing.
    /// </summary>
    private float CheckTimeForShowRoutine;


    private GameObject skipCollider;
    private GameObject exitBtn;

    /// <summary>
    /// Invoked on exit; ActExit checks it for null.
    /// </summary>
    public System.Action evt_ActClose;

    private List<TreasureResultData> _treasureItemList;
    private List<TreasureResultData> _ancientItemList;
    private List<TreasureResultData> _repairItemList;
    private List<TreasureResultData> _totalItemList;

    NumberUpGenerator[] _numberUpGenerator;
    NumberUpGenerator _scoreUpGenerator;

    private int _sound_score_result;
    private int _sound_get_score;
    
    public override void Init()
    {
        base.Init();

        view = GetUI("VIEW");

        resourceCount = new UILabel[3];
        resourceCount[0] = this.GetUI<UILabel>("LB_BoxCount");
        resourceCount[1] = this.GetUI<UILabel>("LB_TreasureObjCount");
        resourceCount[2] = this.GetUI<UILabel>("LB_RepairObjCount");

        totalScore = this.GetUI<UILabel>("LB_TotalScore");

        rollList = this.GetUI<RollList>("ItemSlot");
        rollList.CreateCells();
        // RefreshCell refills the cells whenever the roll list redraws.
        rollList.AddListener(null, null, null, RefreshCell);

        itemScoreCellView = new UI2_ItemScoreCellView[MAX_ROLL_LIST_COUNT];
        for (int i = 0; i < MAX_ROLL_LIST_COUNT; ++i)
            itemScoreCellView[i] = rollList.GetCellObj(i).GetComponent<UI2_ItemScoreCellView>();
        for (int i = 0, max = itemScoreCellView.Length; i < max; i++)
        {
            itemScoreCellView[i].Init();
        }

        currCellCount = new int[3];
        maxCellCount = new int[3];
        for(int i = 0, max = currCellCount.Length; i < max; ++i)
        {
            currCellCount[i] = -1;
            maxCellCount[i] = -1;
        }

        skipCollider = GetUI("SkipCollider");
        UIEventListener.Get(skipCollider).onClick = Act;
        exitBtn = GetUI("ExitBtn");
        UIEventListener.Get(exitBtn).onClick = Act;

        CheckTimeForShowRoutine = -1f;

        _treasureItemList = new List<TreasureResultData>();
        _ancientItemList = new List<TreasureResultData>();
        _repairItemList = new List<TreasureResultData>();
        _totalItemList = new List<TreasureResultData>();

        _numberUpGenerator = new NumberUpGenerator[3];
        SoundInit();
        view.SetActive(false);
    }

    private void SoundInit()
    {
        _sound_score_result = AudioConstants.GetSoundID(AudioConstants.eEffect.RESULT_SCORE);
        _sound_get_score = AudioConstants.GetSoundID(AudioConstants.eEffect.RESULT_GET_SCORE);
    }

    public override bool ViewActiveSelf { get { return (view.activeSelf); } }

    void Act(GameObject g)
    {
        // Both buttons share one handler, which dispatches on the sender.
        if (g == skipCollider)
            ActSkip();

        if (g == exitBtn)
            ActExit();
    }

    void ActSkip()
    {
        if (!isSkip)
        {
            isSkip = true;
            // Hides the tap area so the skip fires only once; after that, input comes through Back
            // or the exit button.
            skipCollider.SetActive(false);
        }
    }

    void ActExit()
    {
        // Also stops the routine when exit comes before any skip.
        isSkip = true;

        if(evt_ActClose != null)
        {
            evt_ActClose();
        }
    }

    public void InitData(TreasureResult result)
    {       
        tempTotalScore = result.GetTotalScore();
        
        // The combined list's order (treasure, ancient, repair) matches ShowRoutine's reveal
        // order, so its index lines up with totalIndex.
        _totalItemList.Clear();
        
        // treasure item
        _treasureItemList.Clear();
        int itemIndex = result.GetTreasureItemCount();
        for(int i = 0; i < itemIndex; i++)
        {
            _treasureItemList.Add(result.GetTreasureItem(i));
            _totalItemList.Add(result.GetTreasureItem(i));
        }

        // ancient item
        _ancientItemList.Clear();
        itemIndex = result.GetAncientItemCount();
        for (int i = 0; i < itemIndex; i++)
        {
            _ancientItemList.Add(result.GetAncientItem(i));
            _totalItemList.Add(result.GetAncientItem(i));
        }

        // repair item
        _repairItemList.Clear();
        itemIndex = result.GetRepairItemCount();
        for (int i = 0; i < itemIndex; i++)
        {
            _repairItemList.Add(result.GetRepairItem(i));
            _totalItemList.Add(result.GetRepairItem(i));
        }

        rollList.RefreshCells(_totalItemList.Count);

        // The maxima follow eResource index order: 0 for the treasure list, 1 for ancient, 2 for
        // repair.
        maxCellCount[0] = _treasureItemList.Count;
        maxCellCount[1] = _ancientItemList.Count;
        maxCellCount[2] = _repairItemList.Count;

        isSkip = false;
        // Cleared so the next ShowRoutine creates a fresh count-up.
        _scoreUpGenerator = null;
    }

    private void ShowReady()
    {
        for (int i = 0, max = currCellCount.Length; i < max; ++i)
        {
            currCellCount[i] = 0;
        }

        for (int i = 0, max = (int)eResource.END; i < max; ++i)
        {
            SetResourceCount(i, 0);
        }

        // All five views start hidden and appear one by one through PlayItemAni.
        for (int i = 0; i < MAX_ROLL_LIST_COUNT; ++i)
            itemScoreCellView[i].SetActive(false);

        SetTotalScore(0);

        StartCoroutine(ShowRoutine());
    }

    private void RefreshCell(RollListCell cell)
    {
        ItemCellData data = GetCellData(cell.totalIndex);
        // Maps a list position to its pooled view; totalIndex 7 uses view 2.
        SetItemCellData(cell.totalIndex % MAX_ROLL_LIST_COUNT, data);
    }

    private void SetResourceCount(int index, int value)
    {
        resourceCount[index].text = string.Format("X{0}", value.ToString());
    }

    private void SetTotalScore(int value)
    {
        totalScore.text = value.ToString();
    }

    private void SetItemCellData(int rollIndex, ItemCellData data)
    {
        itemScoreCellView[rollIndex].SetData(data);
    }

    private ItemCellData GetCellData(int totalIndex)
    {
        ItemCellData data;

        data = new ItemCellData();

        TreasureResultData element = _totalItemList[totalIndex];

        // Name, icon, grade and type come from the item database, while score and count come from
        // the result entry.
        BasicItemData itemData = new BasicItemData(GameMgr.Instance.Database, element.code, 0);

        data.score = element.score;
        data.type = itemData.itemType;
        data.iconCode = itemData.iconCode;
        data.grade = itemData.grade;
        data.count = element.count;
        data.name = itemData.name;

        return data;
    }

    private IEnumerator ShowRoutine()
    {
        int totalIndex = -1;
        // Set to now, so the first reveal happens on the first frame.
        CheckTimeForShowRoutine = Time.realtimeSinceStartup;
        while (!isSkip)
        {
            if(CheckTimeForShowRoutine <= Time.realtimeSinceStartup)
            {
                CheckTimeForShowRoutine = Time.realtimeSinceStartup + RESOURCE_NUMBER_UP_TIME;

                // The break reveals at most one item per tick; with counts 2, 0 and 1, the first
                // two ticks reveal totalIndex 0 and 1 from category 0, the third reveals 2 from
                // category 2, and the fourth starts the score.
                for (int i = 0; i < (int)eResource.END; ++i)
                {
                    if (currCellCount[i] < maxCellCount[i])
                    {
                        ++totalIndex;
                        UpEffect(i, totalIndex);
                        break;
                    }
                    else if (i == (int)eResource.END - 1)
                    {
                        // Reached only when the last category is also full, so every item is
                        // shown; the null check makes the count-up start once.
                        if (_scoreUpGenerator == null)
                        {
                            _scoreUpGenerator = NumberUpGenerator.Create(this, tempTotalScore, TOTAL_NUMBER_UP_TIME, SetTotalScore);
                        }
                    }
                }
            }

            // Redraws every frame; the routine runs until isSkip is set, not until the reveals
            // end.
            rollList.RefreshCells();
            
            yield return null;
        }

        // Shows the final values whether the loop ended by skip or by exit.
        StopEffect();
        yield break;
    }

    private void UpEffect(int i, int totalIndex)
    {
        ++currCellCount[i];

        SetResourceCount(i, currCellCount[i]);
        SYSMgr_Audio.Instance.PlaySound(_sound_get_score, gameObject.GetInstanceID());
        PlayResourceCountAni(i);

        // From the fifth item on, the list scrolls: totalIndex 4 gives step 1 and 6 gives step 3.
        if(totalIndex > MAX_ROLL_LIST_COUNT - 2)
            PlayRootAni(totalIndex - (MAX_ROLL_LIST_COUNT - 2));
        
        // ui refresh
        SetItemCellData(totalIndex % MAX_ROLL_LIST_COUNT, GetCellData(totalIndex));
        // The reused view pops in from 0.1 to full scale.
        PlayItemAni(totalIndex % MAX_ROLL_LIST_COUNT);
    }

    private void StopEffect()
    {
        int totalIndex = -1;
        for (int i = 0; i < (int)eResource.END; ++i)
        {
            // Replays every reveal in order, so later indices overwrite the same five views and
            // the last items remain.
            for (int j = 0; j < maxCellCount[i]; ++j)
            {
                ++totalIndex;
                // Written once per item, so a category with no items keeps the 0 from ShowReady.
                SetResourceCount(i, maxCellCount[i]);

                int tmpIndex = totalIndex % MAX_ROLL_LIST_COUNT;
                SetItemCellData(tmpIndex, GetCellData(totalIndex));

                itemScoreCellView[tmpIndex].transform.localScale = Vector3.one;
                itemScoreCellView[tmpIndex].SetActive(true);
            }
        }
        if (_scoreUpGenerator != null)
        {
            // Stops a running count-up before the final score is written.
            _scoreUpGenerator.Stop();
        }
        SetTotalScore(tempTotalScore);
    }

    private void PlayRootAni(int step)
    {
        // Moves the list root to y = step × gap over 0.2 seconds.
        TweenPosition tween = TweenPosition.Begin(rollList.GetObjRoot().GetRootTran().gameObject, 0.2f, new Vector3(0, step * rollList.GetSettings().gap, 0));
        tween.method = UITweener.Method.Linear;
    }

    private void PlayResourceCountAni(int index)
    {
        // The count label pulses from scale 40 to 60 after a 0.1 second delay.
        resourceCount[index].transform.localScale = new Vector3(40, 40, 1);
        TweenScale tween = TweenScale.Begin(resourceCount[index].gameObject, 0.2f, new Vector3(60, 60, 1));
        tween.delay = 0.1f;
        tween.method = UITweener.Method.EaseOut;
    }

    private void PlayItemAni(int index)
    {
        itemScoreCellView[index].transform.localScale = new Vector3(0.1f, 0.1f, 1);
        itemScoreCellView[index].gameObject.SetActive(true);
        TweenScale tween = TweenScale.Begin(itemScoreCellView[index].gameObject, 0.2f, new Vector3(1,1,1));
        tween.delay = 0.1f;
        tween.method = UITweener.Method.EaseOut;
    }
    #region UI2_Move 구현부

    public void Show()
    {
        if (view.gameObject.activeSelf) { return; }

        view.gameObject.SetActive(true);
        ActiveAnimation.Play(view.animation, AnimationOrTween.Direction.Forward);

        ShowReady();
        IsActiveAble = true;
    }

    public void Hide()
    {
        if (!view.gameObject.activeSelf) { return; }

        // The per-category lists are cleared; the combined list is kept until the next InitData.
        _treasureItemList.Clear();
        _ancientItemList.Clear();
        _repairItemList.Clear();

        IsActiveAble = false;
        ActiveAnimation.Play(view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    private void DeActive(ActiveAnimation anim)
    {
        // Notifies the UI manager only when one is set, then hides the view.
        if( Uimgr != null)
        {
            Uimgr.HideComplete(ViewCode);
        }
        view.gameObject.SetActive(false);
    }
    #endregion

    public override void UIRefresh()
    {
    }

    public override void Back()
    {
        // The first Back skips the animation, and the next one exits.
        if (isSkip == false)
        {
            ActSkip();
        }
        else
        {
            ActExit();
        }
    }
}
