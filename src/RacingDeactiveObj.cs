using UnityEngine;

public class RacingDeactiveObj : MonoBehaviour {
    /// <summary>
    /// 개별 설정 됨 , 게임 오브젝트 활성화 되고 사라지기 까지의 시간.
    /// </summary>
    public float deactiveTime = 1f;
    /// <summary>
    /// 지속 시간.
    /// </summary>
    private float cTime = 0;
    /// <summary>
    /// 지속 시간 업데이트 및 정해진 시간 넘을 경우, 비활성화 시킴.
    /// </summary>
    private void Update()
    {
        cTime += Time.smoothDeltaTime;
        // The object turns itself off once it has stayed enabled for deactiveTime seconds.
        if (cTime >= deactiveTime)
        {
            cTime = 0f;
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Resetting here gives every activation a full deactiveTime, even if it was disabled
        // mid-count.
        cTime = 0f;
    }
}
