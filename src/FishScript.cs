using UnityEngine;

// The fish of a fight: its model (made from the fish's resource under m_fishObjectParent), its HP
// that the notes' hits take away, and the effects in the water around it.
public class FishScript : MonoBehaviour
{
    private const string SHOW_RESULT_ANI = "Catch";

    public Transform m_fishObjectParent;
    public GameObject fishObj;

    [SerializeField]
    private GameObject m_basicEffect;       // the water ring where the fish is
    [SerializeField]
    private GameObject m_skillEffect;       // the splash of a jump
    [SerializeField]
    private GameObject m_bubbleUpEffect;    // bubbles of a fish coming up
    [SerializeField]
    private GameObject m_bubbleDownEffect;  // bubbles of a fish going down

    private FishData m_fishData;
    private int m_maxHP;
    private int m_startHP;
    private int m_currentHP;

    public FishData FishData { get { return m_fishData; } }
    public int MaxHP { get { return m_maxHP; } }
    public int StartHP { get { return m_startHP; } }
    public int currentHP { get { return m_currentHP; } }

    // The fish that took the bait: its model, its HP at the start (a raid boss may be hurt already) and its full HP.
    public void Setup(FishData fishData, short objFirst, short objSecond, int startHp, int hp, float size)
    {
        m_fishData = fishData;
        m_startHP = startHp;
        m_maxHP = hp;
        m_currentHP = startHp;

        if (fishObj != null)
            Destroy(fishObj);
        Object resource = AssetBundleMgr.LoadResource(Myutility.GetResourceName("CA", objFirst), Myutility.GetResourceName("CA", objFirst, objSecond));
        fishObj = resource != null ? Instantiate(resource) as GameObject : new GameObject("Fish");
        Transform parent = m_fishObjectParent != null ? m_fishObjectParent : transform;
        fishObj.transform.parent = parent;
        fishObj.transform.localPosition = Vector3.zero;
        fishObj.transform.localRotation = Quaternion.identity;
        fishObj.transform.localScale = Vector3.one * size;
        Myutility.SetLayerRecursively(fishObj, LayerMask.NameToLayer("Fish"));
    }

    public void SetStartHP()
    {
        m_currentHP = m_startHP;
    }

    // The HP as a part of the full HP (a tutorial sets the fish's HP as its steps need).
    public void SetCurrentHP(float rate)
    {
        m_currentHP = Mathf.Clamp((int)(m_maxHP * rate), 0, m_maxHP);
    }

    public void HitDamage(int damage)
    {
        m_currentHP = Mathf.Clamp(m_currentHP - damage, 0, m_maxHP);
    }

    public void SpawnBasicEffect(bool active)
    {
        Myutility.SafeActive(m_basicEffect, active);
    }

    public void SpawnSkillEffect(bool active)
    {
        Myutility.SafeActive(m_skillEffect, active);
    }

    // 1: the fish comes up, -1: it goes down, 0: no bubbles.
    public void SpawnBubbleEffect(int direction)
    {
        Myutility.SafeActive(m_bubbleUpEffect, direction > 0);
        Myutility.SafeActive(m_bubbleDownEffect, direction < 0);
    }

    // The caught fish shown on the result: out of the water, its effects off.
    public void ShowResult(eBattleType battleType)
    {
        SpawnBasicEffect(false);
        SpawnSkillEffect(false);
        SpawnBubbleEffect(0);
        if (fishObj == null)
            return;
        fishObj.SetActive(true);
        if (fishObj.animation != null && fishObj.animation[SHOW_RESULT_ANI] != null)
            fishObj.animation.Play(SHOW_RESULT_ANI);
    }
}
