using UnityEngine;

// The jackpot gold of the current stage on the battle screens.
public class UI2_JackpotGold : MonoBehaviour
{
    [SerializeField]
    private UILabel m_labelGold;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
        if (active)
            Refresh();
    }

    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        if (m_labelGold != null && GameMgr.Instance != null && GameMgr.Instance.Jackpot != null)
            m_labelGold.text = GameMgr.Instance.Jackpot.StageTotalJackpotMoney.ToString("N0");
    }
}
