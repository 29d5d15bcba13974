/*
 * Runs the racing play HUD. Init wires the stop button and left and right press handlers, then
 * hides everything and disables the component. The steering handlers keep GTouch on the most
 * recently pressed direction. While the component is enabled, Update redraws speed, time and
 * distance from the scene controller, and LateUpdate eases the fuel needle toward the HP ratio.
 * Show plays a timed countdown before enabling the HUD, and Hide reverses it.
 */
using UnityEngine;

using System;
using System.Collections;

public class UI2_RacingPlayViewController : MonoUI2, UI2_Move
{
    [SerializeField]
    private UI2_RacingPlayView m_view;

    [SerializeField]
    private GameObject m_readyObj;

    /// <summary>
    /// Taken from RacingSceneController.Instance in Init; Set replaces it and Release clears it.
    /// Update reads it every frame, so it must be set while the component is enabled.
    /// </summary>
    private RacingSceneController s_Controller;
    /// <summary>
    /// The current steering direction, or NULL when no direction is held.
    /// </summary>
    private GetTouchRacing gTouch = GetTouchRacing.NULL;

    public GetTouchRacing GTouch { get { return gTouch; } set { gTouch = value; } }
    

    public override void Init()
    {
        this.ViewCode = UI2_ViewCode.RacingPlay;
        s_Controller = RacingSceneController.Instance;
        UIEventListener.Get(m_view.BtnStop).onClick = Act_Stop;
        UIEventListener.Get(m_view.BtnRight).onPress = Act_Right;
        UIEventListener.Get(m_view.BtnLeft).onPress = Act_Left;


        // Disabled so that Update and LateUpdate stay idle until ShowRoutine enables them.
        this.enabled = false;
        m_view.gameObject.SetActive(false);
        m_view.Control.SetActive(false);
        m_readyObj.SetActive(false);

    }

    public override bool ViewActiveSelf
    {
        get
        {
            return m_view.gameObject.activeSelf;
        }
    }

    public void Set(RacingSceneController sceneController)
    {
        s_Controller = sceneController;
    }

    public void Release()
    {
        s_Controller = null;
    }

    private void Act_Stop(GameObject g)
    {
        s_Controller.PauseGame();
    }

    /// <summary>
    /// A release clears the direction only if it is still RIGHT. So pressing left while holding
    /// right, then letting go of right, keeps LEFT.
    /// </summary>
    private void Act_Right(GameObject g, bool isPress)
    {
        if (isPress)
        {
            this.GTouch = GetTouchRacing.RIGHT;
        }
        else
        {
            if (this.GTouch == GetTouchRacing.RIGHT)
                this.GTouch = GetTouchRacing.NULL;
        }
    }



    private void Act_Left(GameObject g, bool isPress)
    {
        if (isPress)
        {
            this.GTouch = GetTouchRacing.LEFT;
        }
        else
        {
            if (this.GTouch == GetTouchRacing.LEFT)
                this.GTouch = GetTouchRacing.NULL;
        }
    }

    /// <summary>
    /// The control group appears once the race state is RACING; Hide is what turns it off again.
    /// </summary>
    private void Update()
    {
        PlayUI_VIew();

        // 게임이 시작했으면 게임 UI표시
        if (s_Controller.r_State == RacingState.RACING)
        {
            if (!m_view.Control.activeSelf)
                m_view.Control.SetActive(true);
        }
    }

    /// <summary>
    /// Maps arrow key presses and releases onto the same steering handlers, with no button object.
    /// </summary>
    void EditorInput()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Act_Left(null, true);
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Act_Left(null, false);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Act_Right(null, true);
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Act_Right(null, false);
        }
    }

    /// <summary>
    /// The needle turns up to -140 degrees at maximum speed. For example, speed 100 with maximum
    /// 100 gives exactly -140. Speed 200 with maximum 100 and AddMaxSpeed 100 gives -280, which is
    /// then remapped to -140 + 100/100*-40 = -180.
    /// </summary>
    void PlayUI_VIew()
    {
        m_view.LabelSpeed.text = string.Format("{0}", s_Controller.PlayerSpeed);
		
		float zAxis = (s_Controller.PlayerSpeed / s_Controller.MaxSpeed) * -140f;
		if(zAxis< -140f)
		{
			zAxis = -140f + (s_Controller.PlayerSpeed - s_Controller.MaxSpeed ) /s_Controller.AddMaxSpeed*-40f;
		}
		m_view._speedNeedle.localEulerAngles = new Vector3(0,0,zAxis);
		
		
        float currentTimePlay = s_Controller.GamePlayTime;

        // A play time of 75.25 seconds gives 1, 15 and 25, shown as "01:15:25"; the third field is
        // hundredths of a second.
        int minutes = (int)(s_Controller.GamePlayTime / 60);
        int seconds = (int)(s_Controller.GamePlayTime % 60);
        int miliseconds = (int)((s_Controller.GamePlayTime - (int)(s_Controller.GamePlayTime)) * 100);


		m_view.LabelTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", minutes, seconds, miliseconds);
        m_view.LabelRecord.text = string.Format("{0}m", s_Controller.RunDistance);

        float rate = s_Controller.Player_HP / s_Controller.Player_MaxHp;
        SetHPChangeAnim(rate);
    }

    /// <summary>
    /// Easing state: currentRate is what the needle shows, targetRate is the goal, and smooth is
    /// the gap taken as a per-second rate. So each change takes about one second to reach its
    /// target.
    /// </summary>
    float currentRate = 0.0f;
    float targetRate = 0.0f;
    float smooth = 0f;

    bool bHpUpdate = false;

    /// <summary>
    /// A repeat of the same target is ignored. A new target recomputes smooth from the current
    /// position, so a change in mid-ease starts a fresh one-second ease.
    /// </summary>
    public void SetHPChangeAnim(float rate)
    {
        if (targetRate == rate)
            return;

        targetRate = rate;

        smooth = this.targetRate - this.currentRate;
        bHpUpdate = true;
        
    }
    /// <summary>
    /// Steps toward the target each frame and clamps on overshoot. For example, going from 1.0 to
    /// 0.5 with 0.02-second frames moves 0.01 per frame and finishes after about 50 frames.
    /// </summary>
    private void LateUpdate()
    {
        if (!bHpUpdate)
            return;

        float tn = Mathf.Abs(targetRate - currentRate);

        currentRate += smooth * Time.deltaTime;
        if (smooth > 0 && currentRate > targetRate)
        {
            currentRate = targetRate;
            bHpUpdate = false;
        }
        else if (smooth < 0 && currentRate < targetRate)
        {
            currentRate = targetRate;
            bHpUpdate = false;


        }

        // Full HP (rate 1) puts the needle at -180 degrees, and empty HP puts it at 0.
        m_view._fuelNeedle.localEulerAngles = new Vector3(0, 0, -180.0f * currentRate);
    }

    public void SpeedUp(bool isPlay)
    {
        m_view.SetSpeedUpAnim(isPlay);
    }

    public void ChangeShark(int furyLevel)
    {
        m_view.SetSharkFury(furyLevel);
    }

    /// <summary>
    /// Converts HP to a 0–100 percentage for the view's hook.
    /// </summary>
    public void ChangHp(bool isUp)
    {
        float percent = s_Controller.Player_HP / s_Controller.Player_MaxHp * 100;

        m_view.SetHPChangeAnim(isUp, percent);
    }

    public void SetCombo(int comboNum)
    {
        m_view.SetCombo(comboNum);
    }

    public void SetJudge(string judge)
    {
        m_view.SetJudge(judge);
    }




    public void Show()
    {
        if (m_view.gameObject.activeSelf)
        {
            return;
        }

        StartCoroutine(ShowRoutine());
    }


    /// <summary>
    /// The ready object appears at once. The count sound plays at 4 seconds. At 7 seconds the HUD
    /// activates, updates begin and the go sound plays, and at 8 seconds the ready object is
    /// hidden.
    /// </summary>
    private IEnumerator ShowRoutine()
    {
        m_readyObj.SetActive(true);
        yield return new WaitForSeconds(4f);

        SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_COUNT), this.gameObject.GetInstanceID());
        yield return new WaitForSeconds(3f);
        m_view.gameObject.SetActive(true);

        base.enabled = true;

        ActiveAnimation.Play (m_view.animation, AnimationOrTween.Direction.Forward);
        SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_GO), this.gameObject.GetInstanceID());
        yield return new WaitForSeconds(1f);
        m_readyObj.SetActive(false);
    }
    
    /// <summary>
    /// Unlike Show, there is no active check. Updates stop and the controls hide at once, and the
    /// view itself is deactivated in DeActive after the reverse animation.
    /// </summary>
    public void Hide()
    {
        base.enabled = false;
        ActiveAnimation.Play (m_view.animation,AnimationOrTween.Direction.Reverse, DeActive);

        m_view.Control.SetActive(false);
    }

    private void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete (this.ViewCode);
    }

    public override void UIRefresh()
    {
        
    }

    /// <summary>
    /// Back acts like the stop button and pauses the race.
    /// </summary>
    public override void Back()
    {
        s_Controller.PauseGame();
    }
}
