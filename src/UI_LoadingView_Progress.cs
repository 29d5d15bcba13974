/*
 * Shows the scene loader's progress on a slider and a percentage label every frame, after
 * resetting both to zero whenever the view is enabled.
 */
using UnityEngine;

public class UI_LoadingView_Progress : MonoBehaviour
{
    /** 로딩시에 슬라이더바 업데이트 */
    public UISlider  progressSlider;
    /** 게이지 바에 표시할 프로그레스 라벨 */
    public UILabel   progressLabel;

	public void OnEnable()
    {
        if(progressSlider != null)
            progressSlider.sliderValue = (float)0;

        if (progressLabel != null)
            progressLabel.text = string.Format("{0}%", 0);
    }

    public void Update()
    {
        if (progressSlider)
        {
            progressSlider.sliderValue = GameMgr.Instance.Sceneloader.Progress;
        }

        if (progressLabel)
        {
            //  로딩 퍼센테이지
            int progress = (int)(GameMgr.Instance.Sceneloader.Progress * 100);
            // The cast truncates: a progress of 0.437 shows 43%, and 1 shows 100%.
            progressLabel.text = string.Format("{0}%", progress.ToString());
        }
    }
}
