/*
 * Shows a popup table of rank-range rewards. Init caches the view root, the close button and the
 * six rows under RewardList, wrapping each row in a RankReward. ShowView fills the rows, either
 * from a ranking type's reward list or from a championship match's reward list, and then plays the
 * open animation. Hide plays the animation in reverse and deactivates the view when it ends.
 * Outside code can also close the popup by setting the static isClose flag, which Update checks
 * every frame. Init must run before ShowView, because the rows and the view are only looked up
 * there.
 */
using UnityEngine;

public class UI2_RankRewardViewController : MonoUI2, UI2_Move {
    /// <summary>
    /// Wraps one reward row; the constructor finds every child widget by path, so each row prefab
    /// must contain A_RANK/1, A_RANK/NUMBER, Y_Plus, B_PREFAB_REWARD_2, C_PREFAB_REWARD_2 and
    /// D_NONE.
    /// </summary>
    public class RankReward {
        public RankReward(GameObject g) {
            gameobject = g;
            m_rank_sprite = Myutility.FindChildrenByPath<UISprite>(gameobject, "A_RANK/1");
            m_rank_label = Myutility.FindChildrenByPath<UILabel>(gameobject, "A_RANK/NUMBER");
            m_plus = Myutility.FindChildrenByPath(gameobject, "Y_Plus");
            m_reward_1 = Myutility.FindChildrenByPath<UI2_Reward>(gameobject, "B_PREFAB_REWARD_2");
            m_reward_2 = Myutility.FindChildrenByPath<UI2_Reward>(gameobject, "C_PREFAB_REWARD_2");
            m_none = Myutility.FindChildrenByPath(gameobject, "D_NONE");
        }

        private static readonly string SP_RANK_1 = "144.psd";
        private static readonly string SP_RANK_2 = "145.psd";
        private static readonly string SP_RANK_3 = "146.psd";

        private UISprite m_rank_sprite;
        private UILabel m_rank_label;

        private GameObject m_plus;
        private UI2_Reward m_reward_1;
        private UI2_Reward m_reward_2;
        private GameObject m_none;
        
        private GameObject gameobject;

        public void SetViewData(int minRank, int maxRank, BasicItemData rewardData_1, int count_1, BasicItemData rewardData_2, int count_2) {
            // A single rank from 1 to 3 shows a sprite instead of text; for example, minRank =
            // maxRank = 2 enables the sprite with SP_RANK_2 and hides the label, while 5 to 5 or 4
            // to 10 takes the label branch.
            if (minRank == maxRank && minRank < 4) {
                m_rank_sprite.enabled = true;
                m_rank_label.enabled = false;
                if (minRank == 1) {
                    m_rank_sprite.spriteName = SP_RANK_1;
                }
                else if (minRank == 2) {
                    m_rank_sprite.spriteName = SP_RANK_2;
                }
                else if (minRank == 3) {
                    m_rank_sprite.spriteName = SP_RANK_3;
                }
            } else {
                m_rank_sprite.enabled = false;
                m_rank_label.enabled = true;

                // A range such as 4 to 10 fills localized format 2018 with both numbers; a maxRank
                // of 0 shows the fixed localized text 1398 instead.
                if (maxRank != 0) {
                    m_rank_label.text = string.Format(SYSMgr_Localize.GetText(2018), minRank.ToString(), maxRank.ToString());
                }
                else {
                    m_rank_label.text = SYSMgr_Localize.GetText(1398);
                }
                
            }

            // The empty marker depends on the counts, not the item codes, so a row whose item
            // codes are set but whose counts are both 0 still shows it.
            m_none.SetActive(count_1 == 0 && count_2 == 0);
            
            
            // Both reward slots are always set, even with a count of 0, so rewardData_1 and
            // rewardData_2 must both be non-null.
            m_reward_1.SetReward(
                rewardData_1.itemType,
                rewardData_1.iconCode,
                rewardData_1.grade,
                count_1
                );
            m_reward_2.SetReward(
                rewardData_2.itemType,
                rewardData_2.iconCode,
                rewardData_2.grade,
                count_2
                );

            // The plus sign between the rewards appears only when the second reward has a nonzero
            // count.
            m_plus.SetActive(count_2 != 0);
        }

        public void SetActive(bool active) {
            Myutility.SafeActive(gameobject, active);
        }
    }

    /// <summary>
    /// Sizes rankRewardList, and Init expects child rows named "1" through "6".
    /// </summary>
    private const int MAX_REWARD = 6;

    private GameObject view = null;
    private GameObject btnClose = null;

    /// <summary>
    /// Static and shared by every instance: any code can set it, and the next Update clears it and
    /// calls Hide.
    /// </summary>
    public static bool isClose = false;

    private GameObject m_parent = null;

    /// <summary>
    /// Remembers the last match so UIRefresh can rebuild the rows from it.
    /// </summary>
    private int m_matchID;

    public override void Init() {
        base.Init();

        view = GetUI("View");
        btnClose = GetUI("BtnClose");

        GameObject rewards = GetUI("RewardList");

        // Rows are looked up by 1-based child names: i = 0 finds "1" and i = 5 finds "6".
        for (int i = 0, lenght = rankRewardList.Length; i < lenght; i++) {
            rankRewardList[i] = new RankReward(Myutility.FindChildrenByPath(rewards, (i + 1).ToString()));
        }


        UIEventListener.Get(btnClose).onClick = Act;

        // Starting hidden lets the activeSelf guard in Show allow the first open.
        Myutility.SafeActive(view, false);
    }


    void Update() { 
       if (isClose) {
           isClose = false;
           Hide();
       }
    }

    #region 액션
    private void Act(GameObject g) {
        Hide();
    }

    private RankReward[] rankRewardList = new RankReward[MAX_REWARD];

    #endregion

    #region 보여주기/숨기기

    public void ShowView(GameObject g, SYSMgr_Rank.RANKTYPE type) {
        m_parent = g;
        // The rows are filled before Show so the open animation plays with the new data.
        SetData(type);
        Show();
    }

    public void ShowView(GameObject g, int matchID) {
        m_parent = g;
        SetData(matchID);
        Show();
    }

    private void SetRewardData(RewardDataClass[] rewardList) {
        RewardDataClass data;
        // Entry i goes to row i, so rewardList may hold at most MAX_REWARD entries; rows past the
        // end of the list are left as they were.
        for (int i = 0, lenght = rewardList.Length; i < lenght; i++) {
            data = rewardList[i];
            // An entry with both item codes 0 hides its whole row instead of showing empty
            // rewards.
            if (data.RewardCode_1 == 0 && data.RewardCode_2 == 0) {
                rankRewardList[i].SetActive(false);
            }
            else {
                rankRewardList[i].SetActive(true);
                BasicItemData itemData_1 = new BasicItemData(GameMgr.Instance.Database, data.RewardCode_1, 0);
                BasicItemData itemData_2 = new BasicItemData(GameMgr.Instance.Database, data.RewardCode_2, 0);

                rankRewardList[i].SetViewData(data.MinRank, data.MaxRank, itemData_1, data.RewardValue_1, itemData_2, data.RewardValue_2);
            }

        }
    }

    private void SetData(SYSMgr_Rank.RANKTYPE type) {
        SYSMgr_Rank rankInfo = GameMgr.Instance.Rank;
        SetRewardData(rankInfo.GetListReward(type));
    }

    private void SetData(int matchID) {
        // Stored before filling the rows so UIRefresh can repeat this load.
        m_matchID = matchID;
        SetRewardData(GameMgr.Instance.Championship.GetMatchGameDataByMatchGameID(matchID).GetRewardList());
    }

    public void Show() {
        // Returning early on an open view keeps a repeated Show from replaying the open animation.
        if (view.activeSelf) {
            return;
        }
        view.SetActive(true);

        ActiveAnimation.Play(view.animation, AnimationOrTween.Direction.Forward);
    }

    public void Hide() {
        if (!view.activeSelf) {
            return;
        }
        // The view stays active until the reverse animation finishes and DeActive runs, so
        // ViewActiveSelf stays true while it closes.
        ActiveAnimation.Play(view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }


    private void DeActive(ActiveAnimation anim) {
        view.SetActive(false);
    }


    #endregion


    #region UI2_Move 구현

    public override bool ViewActiveSelf {
        get { return view.activeSelf; }
    }

    public override void UIRefresh() {
        // Reloads by m_matchID, so the refresh repeats the match-based load.
        SetData(m_matchID);
    }


    /// <summary>
    /// Left empty, so a back action does not close this popup.
    /// </summary>
    public override void Back() {
    }

    #endregion
}
