/*
 * Displays the aquarium screen's reward-point counter and progress bar, its row of phase reward
 * buttons, the aquarium name and the fish count. SetViewData writes the label and slider, caches
 * the reward widgets under each reward button on first use, fills them from the reward list and
 * hides every reward button. ShowReward then re-shows the buttons according to the phase, and
 * UpdateSlider refreshes only the counter and slider. The UISlider is looked up once and kept in
 * cach_ProgressBar, which both update methods share.
 */
using UnityEngine;

public class UI2_AquariumView : MonoBehaviour 
{
    [SerializeField]
    private UI2_TopStateView_AddBack m_topView;

    public UI2_TopStateView_AddBack TopView
    {
        get { return m_topView; }
        set { m_topView = value; }
    }

    [SerializeField]
    private UILabel m_labelNumber;
    public UILabel LabelNumber
    {
        get { return m_labelNumber; }
        set { m_labelNumber = value; }
    }

    [SerializeField]
    private GameObject m_progressBar;
    public GameObject ProgressBar
    {
        get { return m_progressBar; }
        set { m_progressBar = value; }
    }

    [SerializeField]
    private GameObject m_btnAquariumList;
    public GameObject BtnAquariumList
    {
        get { return m_btnAquariumList; }
        set { m_btnAquariumList = value; }
    }
    
    [SerializeField]
    private GameObject m_btnFishList;
    public GameObject BtnFishList
    {
        get { return m_btnFishList; }
        set { m_btnFishList = value; }
    }

    [SerializeField]
    private GameObject m_btnExpand;
    public GameObject BtnExpand
    {
        get { return m_btnExpand; }
        set { m_btnExpand = value; }
    }

    [SerializeField]
    private GameObject[] m_btnReward;
    public GameObject[] BtnReward
    {
        get { return m_btnReward; }
    }

    /// <summary>
    /// Found under each reward button on the first SetViewData call and reused after that; index i
    /// matches m_btnReward[i].
    /// </summary>
    private UI2_Reward[] reward;
    public UI2_Reward[] Reward
    {
        get { return reward; }
        set { reward = value; }
    }

    /// <summary>
    /// The block sprite under each reward button, which ShowReward turns on for locked buttons.
    /// SetViewData must therefore run before ShowReward.
    /// </summary>
    private UISprite[] rewardBlock;

    [SerializeField]
    private GameObject m_btnHideUI;
    public GameObject BtnHideUI
    {
        get { return m_btnHideUI; }
    }

    [SerializeField]
    private UILabel m_labelAquariumName;
    public UILabel LabelAquariumName
    {
        get { return m_labelAquariumName; }
    }

    [SerializeField]
    private UILabel m_labelCount;

    public void SetViewData(int currentPoint, int maxPoint, int addPoint, RewardStruct[] rewardDataList)
    {
        // For current 30, max 100 and add 2, the label reads "30/100 (+2/5m)" with the bracketed
        // part in NGUI colour markup, and the rate is 0.3.
        m_labelNumber.text = string.Format("{0}/{1} [014ea5](+{2}/{3}m)" , currentPoint.ToString(), maxPoint.ToString(), addPoint.ToString(),5.ToString());
        float rate = (float)currentPoint/(float)maxPoint;

		
		if(cach_ProgressBar == null)
        {
			cach_ProgressBar = m_progressBar.GetComponent<UISlider>();
		}

		cach_ProgressBar.Set(rate,true);
        // A maxPoint of exactly 1 hides the bar, and that is how a visit with SetViewData(0, 1, 0,
        // ...) shows no progress.
        Myutility.SafeActive(m_progressBar, maxPoint != 1 ? true : false);
        if (reward == null)
        {
            reward = new UI2_Reward[m_btnReward.Length];

            for (int i = 0, max = reward.Length; i < max; i++)
            {
                reward[i] = Myutility.FindChildrenByPath<UI2_Reward>(m_btnReward[i], "PREFAB_REWARD_5");
            }
        }
        if (rewardBlock == null)
        {
            rewardBlock = new UISprite[m_btnReward.Length];

            for (int i = 0, max = reward.Length; i < max; i++)
            {
                rewardBlock[i] = Myutility.FindChildrenByPath<UISprite>(m_btnReward[i], "BLOCK");
            }
        }
        // rewardDataList needs at least as many entries as m_btnReward. Each reward widget is
        // shown but its button is hidden, so the buttons stay hidden until ShowReward runs.
        for (int i = 0, max = reward.Length; i < max; i++)
        {
            BasicItemData data = new BasicItemData(GameMgr.Instance.Database, rewardDataList[i].rewardCode);
            reward[i].SetReward(data.itemType, data.iconCode, data.grade, rewardDataList[i].rewardCount);
            Myutility.SafeActive(reward[i].gameObject, true);
            Myutility.SafeActive(m_btnReward[i].gameObject, false);
        }
    }

    UISlider cach_ProgressBar;
    public void UpdateSlider(int currentPoint, int maxPoint, int addPoint, float rate)
    {
        m_labelNumber.text = string.Format("{0}/{1} [014ea5](+{2}/{3}m)" , currentPoint.ToString(), maxPoint.ToString(), addPoint.ToString(),5.ToString());

		if(cach_ProgressBar == null)
        {
			cach_ProgressBar = m_progressBar.GetComponent<UISlider>();
		}

		cach_ProgressBar.Set(rate,true);
    }

    public void ShowReward(int phase)
    {
        // Phase 1 maps to button 0. With six buttons and phase 2, button 0 is hidden, button 1 is
        // clickable and animated, and buttons 2 to 5 are shown locked. Phase 0 gives index -1, so
        // every button is locked.
        int index = phase - 1;

        for (int i = 0, max = m_btnReward.Length; i < max; i++)
        {
            if (i < index)
            {
                Myutility.SafeActive(m_btnReward[i].gameObject, false);
            }
            else if (i > index)
            {
                Myutility.SafeActive(m_btnReward[i].gameObject, true);
                m_btnReward[i].GetComponent<BoxCollider>().enabled = false;
                rewardBlock[i].enabled = true;
                m_btnReward[i].animation.enabled = false;
                // Resets the scale so a locked button is drawn at its normal size.
                m_btnReward[i].transform.localScale = Vector3.one;
            }
            else
            {
                Myutility.SafeActive(m_btnReward[i].gameObject, true);
                m_btnReward[i].GetComponent<BoxCollider>().enabled = true;
                rewardBlock[i].enabled = false;
                m_btnReward[i].animation.enabled = true;
            }
        }
    }

    public void SetFishNumberLabel(int current, int max)
    {
        // For 3 and 10 the text is "3 [000000]/ 10[-]", where [-] ends the NGUI colour that starts
        // before the slash.
        m_labelCount.text = string.Format("{0} [000000]/ {1}[-]", current.ToString(), max.ToString());
    }
}
