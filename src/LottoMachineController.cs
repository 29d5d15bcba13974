/*
 * Runs a lottery-machine presentation with two machines sharing one camera rig. SetActive(true)
 * caches the rig's starting pose once, initializes the machines, aims the main camera at the rig
 * with a 30 degree field of view, readies the balls and switches to the lotto BGM;
 * SetActive(false) restores the earlier BGM and field of view. SetType plays the camera move
 * toward a machine, ActMachineAnimation runs that machine's ball and zoom animations with timed
 * sounds, and StopMachineAnimation rushes them to their ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LottoMachineController : MonoBehaviour
{
    /// <summary>
    /// NORMAL and PREMIUM index both m_machine and cameraAni; END equals 2, their length.
    /// </summary>
    public enum eMACHINE : int 
    {
        NORMAL,
        PREMIUM,
        END
    }

    /// <summary>
    /// Set after the first activation, so the camera's original local pose is captured only once
    /// and each later SetCamera returns to that same pose.
    /// </summary>
    private bool bInit;
    private Vector3 originPos;
    private Quaternion originRot;

    public Camera m_mainCamera;
    public LottoMachine[] m_machine = new LottoMachine[2];
    public GameObject m_camera;
    public Transform m_cameraT;
    public Animation m_zoomAni;
    private float m_preFov;
    private eMACHINE m_current;

    private int previousSoundID;
    private readonly string[] cameraAni = new string[2] { "Move_to_Blue", "Move_to_Red" };
    private readonly string zoomAniName = "Camera_Active";

    public void SetCamera()
    {
        m_camera.transform.localPosition = originPos;
        m_camera.transform.localRotation = originRot;

        m_mainCamera.GetComponent<ThirdPersonCamera_Mode>().ChangeTarget(m_cameraT, -1f);
        // The field of view is saved before it is narrowed, so SetActive(false) can put it back.
        m_preFov = m_mainCamera.fieldOfView;
        m_mainCamera.fieldOfView = 30f;
    }

    public void ActMachineAnimation( int grade )
    {
        ActMachineAnimation( m_current, grade );
    }

    public void StopMachineAnimation( int grade )
    {
        StopMachineAnimation( m_current, grade );
    }

    public void ActMachineAnimation( eMACHINE type, int grade )
    {
        LottoMachine machine = m_machine[(int)type];
        string ani = cameraAni[(int)type];
        AnimationState state = m_camera.animation[ani];

        // Rewinds the camera move clip for this machine without playing it.
        state.time = 0f;
        machine.Reset( grade );
        machine.Play();
        // Speed goes back to 1 because StopMachineAnimation leaves the zoom clip at 1000.
        m_zoomAni[zoomAniName].speed = 1f;
        m_zoomAni.Play();


        StartCoroutine( SoundPlay() );
    }

    public void StopMachineAnimation( eMACHINE type, int grade )
    {
        LottoMachine machine = m_machine[(int)type];
        string ani = cameraAni[(int)type];
        AnimationState state = m_camera.animation[ani];

        // A normalized time of 1000 lies far past the clip's end, so the camera jumps to its final
        // pose; the speeds of 1000 here and in LottoMachine.Stop make the other clips finish
        // almost at once.
        state.normalizedTime = 1000;
        machine.Stop();
        m_zoomAni[zoomAniName].speed = 1000f;
    }

    IEnumerator SoundPlay()
    {
        SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.LOTTO_COIN ), gameObject.GetInstanceID() );
        // The four effects are 2.5 seconds apart, so the last plays 7.5 seconds after the first.
        yield return new WaitForSeconds( 2.5f );
        SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.LOTTO_SHUFFLE ), gameObject.GetInstanceID() );
        yield return new WaitForSeconds( 2.5f );
        SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.LOTTO_LEVER ), gameObject.GetInstanceID() );
        yield return new WaitForSeconds( 2.5f );
        SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.LOTTO_SHOWITEM ), gameObject.GetInstanceID() );
    }

    public void SetType( eMACHINE type )
    {
        // SetActive(true) sets m_current to PREMIUM, so a SetType(PREMIUM) right after activation
        // plays no camera move.
        if( type == m_current ) return;

        m_current = type;
        string ani = cameraAni[(int)type];
        AnimationState state = m_camera.animation[ani];

        state.normalizedTime = 0f;
        state.speed = 1f;

        m_camera.animation.Play( ani );
    }

    public void OnDisable()
    {
    }

    public void SetActive( bool state )
    {
        gameObject.SetActive( state );

        if( state ) 
        {
            if( bInit == false )
            {
                originPos = m_camera.transform.localPosition;
                originRot = m_camera.transform.localRotation;

                for( int i = 0, count = m_machine.Length; i < count; i++ )
                    m_machine[i].Init();

                bInit = true;
            }

            SetCamera();

            m_current = eMACHINE.PREMIUM;

            for( int i = 0, count = m_machine.Length; i < count; i++ )
                m_machine[i].Ready();

            // The BGM playing before the lotto BGM is stored so SetActive(false) can resume it.
            previousSoundID = SYSMgr_Audio.Instance.CurrentBGMID();
            SYSMgr_Audio.Instance.PlayBGMSound( AudioConstants.GetSoundID( AudioConstants.eBGM.LOTTO ), gameObject.GetInstanceID() );
        }
        else 
        {
            SYSMgr_Audio.Instance.PlayBGMSound( previousSoundID, gameObject.GetInstanceID() );

            m_mainCamera.fieldOfView = m_preFov;
        }
    }
}

/// <summary>
/// Serializable, so each machine's root object can be assigned in the Unity inspector; everything
/// else is found under that root by Init, which must run before the other methods.
/// </summary>
[System.Serializable]
public class LottoMachine
{
    private const string MACHINEANINAME = "Ball_Active";
    private const string MACHINEEFFECTANINAME = "on";
    
    public GameObject _machine;

    private GameObject[] m_gradeBall;
    private Animation m_machineAni;
    private Rigidbody[] _balls;
    /// <summary>
    /// Position in this array is the grade passed to Reset: grade 0 shows the first ball, grade 3
    /// the fourth.
    /// </summary>
    private static readonly string[] BALLNAME = new string[] { "Blue", "Blue_1", "Green", "White", "Yellow", "Yellow_1" };

    public void Init()
    {
        // The true argument includes inactive children, so balls hidden at Init still have their
        // kinematic flag switched.
        _balls = _machine.GetComponentsInChildren<Rigidbody>( true );
        m_gradeBall = new GameObject[BALLNAME.Length];

        for( int i = 0, count = m_gradeBall.Length; i < count; i++ )
            m_gradeBall[i] = Myutility.FindChildrenByPath( _machine, string.Format("Ball/1_Result/{0}", BALLNAME[i]) );

        m_machineAni = Myutility.FindChildrenByPath<Animation>( _machine, "Ball" );
    }

    public void Reset( int grade )
    {
        AnimationState state = m_machineAni[MACHINEANINAME];

        state.normalizedTime = 0f;
        state.speed = 1f;

        for( int i = 0, count = m_gradeBall.Length; i < count; i++ ) 
            m_gradeBall[i].SetActive( (grade == i) ? true : false );
    }

    public void Stop()
    {
        AnimationState state = m_machineAni[MACHINEANINAME];
        state.speed = 1000f;
    }

    public void Play()
    {
        // Balls turn kinematic while the animation plays, so physics does not move them; Ready
        // makes them physics-driven again.
        SetRigidKinematic( true );
        m_machineAni.Play();
    }

    public void Ready()
    {
        SetRigidKinematic( false );
    }

    private void SetRigidKinematic( bool state )
    {
        for( int i = 0, count = _balls.Length; i < count; i++ )
            _balls[i].isKinematic = state;
    }
}
