/*
 * GamePad turns accumulated drag deltas into a stick position from -1 to 1 on each axis.
 * TouchWithNGUIScript receives NGUI OnPress and OnDrag messages, raises its events with its code,
 * and when isStick is set feeds drags into its pad.
 */
using UnityEngine;
using System.Collections;

public class GamePad
{
    Vector2 stickPos;
    Vector2 accumPos;

    float hwidth;
    float hheight;

    public GamePad( Vector2 size )
    {
        // Constructor stores size in stickPos; Awake calls Clear right after.
        this.stickPos = size;

        hwidth = size.x / 2f;
        hheight = size.y / 2f; ;
    }

    public Vector2 StickPos
    {
        get { return stickPos; }
    }

    public void Clear()
    {
        stickPos = Vector2.zero;
        accumPos = Vector2.zero;
    }

    /// <summary>
    /// Clamps the running total to half the pad size, then normalizes. E.g. size (200,100): drags
    /// totaling (150,-20) clamp to (100,-20), giving (1,-0.4).
    /// </summary>
    public void MoveStick( Vector2 deltaPos )
    {
        accumPos += deltaPos;
        accumPos.x = Mathf.Clamp( accumPos.x, -1f * hwidth, hwidth );
        accumPos.y = Mathf.Clamp( accumPos.y, -1f * hheight, hheight );

        stickPos.x = accumPos.x / hwidth;
        stickPos.y = accumPos.y / hheight;
    }
}

//NGUI OnPress 이벤트에 넣어준다.
public class TouchWithNGUIScript : MonoBehaviour
{
    public delegate void OnTouchEvent( int code );
    public delegate void DisTouchEvent( int code );
    public delegate void OnDragEvent( int code, Vector2 deltaPos );
    public delegate void CenterPositionDelegate( int code );
    public delegate void OnStationaryEvent( int code );

    public event OnTouchEvent OnTouch;
    public event OnDragEvent Drag;
    public event DisTouchEvent DisTouch;
    public event OnStationaryEvent OnStationary;

    bool touch;
    public int code;
    public bool isStick;

    public GamePad pad;
    public Vector2 size;

    public GamePad Pad { get { return pad; } }

    /// <summary>
    /// The pad exists only when isStick is set, so every pad access here checks isStick first.
    /// </summary>
    void Awake()
    {
        if( isStick )
        {
            pad = new GamePad( size );
            pad.Clear();
        }

        // Its own handlers are subscribed here, so raising these events never finds them empty.
        OnTouch += OnTouched;
        DisTouch += DisTouched;
        OnStationary += OnPressed;
        Drag += Draged;
    }

    void OnDestroy()
    {
        if( isStick )
        {
            pad = null;
        }

        OnTouch -= OnTouched;
        DisTouch -= DisTouched;
        OnStationary -= OnPressed;
        Drag -= Draged;
    }

    void OnEnable()
    {
        touch = false;

        // Awake runs before OnEnable, so the pad exists here.
        if( isStick ) pad.Clear();
    }

    /// <summary>
    /// The touch flag ignores a second press without a release, and a release without a press.
    /// </summary>
    void OnPress( bool pressed )
    {
        if( touch == false && pressed == true )
        {
            touch = true;
            OnTouch( code );

            // Started by name so StopCoroutine("Pressed") can stop it; starting a coroutine needs
            // an active object.
            if( gameObject.activeSelf )
                StartCoroutine( "Pressed" );
        }
        else if( pressed == false && touch == true )
        {
            touch = false;
            DisTouch( code );

            if( gameObject.activeSelf )
                StopCoroutine( "Pressed" );
        }
    }

    /// <summary>
    /// Raises OnStationary once per frame while the press lasts.
    /// </summary>
    IEnumerator Pressed()
    {
        while( touch )
        {
            OnStationary( code );
            yield return null;
        }
    }

    void OnDrag( Vector2 deltaPos )
    {
        Drag( code, deltaPos );
    }

    void Draged( int code, Vector2 deltaPos )
    {
        if( isStick )
        {
            pad.MoveStick( deltaPos );
        }
    }

    /// <summary>
    /// Pressing and releasing both reset the stick to centre, so each drag starts from zero.
    /// </summary>
    void OnTouched( int code )
    {
        if( isStick )
        {
            pad.Clear();
        }
    }

    void DisTouched( int code )
    {
        if( isStick )
        {
            pad.Clear();
        }
    }

    void OnPressed( int code )
    {

    }
}
