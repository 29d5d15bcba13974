/*
 * Drives an on-screen joystick knob. Init caches the knob transform, hooks pressing on the knob,
 * and works out how screen pixels map onto a 1280x720 reference space. It also places the pad
 * under a left or right anchor from the game settings, and does so again whenever the settings are
 * saved. While the knob is pressed, LateUpdate moves it to follow the tracked finger, clamped to
 * ±50 on each axis; once released, it eases back to the centre. Every frame the arrow sprites are
 * lit from the knob's offset and the velocity value is written to two labels. Init must run before
 * LateUpdate or the property setters, because only Init assigns the knob transform.
 */
using UnityEngine;

namespace JoyPad
{
    public class UI_Joypad : MonoBehaviour, IJoyPad
    {
        /// <summary>
        /// Largest knob offset on each axis, in reference units. It is also the divisor for horizon
        /// and vertical, so an offset of ±50 reads as ±1.
        /// </summary>
        const float MaxRange = 50f;
        /// <summary>
        /// Dead zone: an offset within ±1 counts as centred when lighting arrows, and snaps to 0
        /// while returning.
        /// </summary>
        const float MINRange_X = 1f;
        const float MINRange_Y = 1f;

        public Transform _transLeft;
        public Transform _transRight;

        public UILabel m_labelVelocityLeft;
        public UILabel m_labelVelocityRight;

        /// <summary>
        /// -1 when not pressed, or when no newly began touch was found at press time.
        /// </summary>
        int m_fingerId;
        bool m_pressed;

        /// <summary>
        /// Return speed toward centre, in reference units per second, applied per axis.
        /// </summary>
        float m_moveSmooth_Vertical  = 120;
        float m_moveSmooth_Horizon = 120;
        
        [SerializeField]
        GameObject m_pad;
        [SerializeField]
        public UISprite[] m_arrowSpriteList;

        bool[] _arrowState;

        /// <summary>
        /// Values are used as indices into m_arrowSpriteList, so that list must hold at least four
        /// sprites in this order.
        /// </summary>
        private enum Arrow
        {
            UP,
            DOWN,
            LEFT,
            RIGHT,
        }

        Transform m_padTrans;

        /// <summary>
        /// Last applied arrow states; SetLight only toggles sprites when the newly computed state
        /// differs from these.
        /// </summary>
        GearState m_gearState;
        DirState m_dirState;

        int m_velocity;
        
        public void Init()
        {
            m_padTrans = m_pad.transform;

            UIEventListener listener = UIEventListener.Get(m_pad);
            
            // UI이벤트
            listener.onPress = Press;

            CalculateScreenRate(1280, 720);

            // Centre of the reference space; finger positions are measured from it.
            pivot = new Vector2(640f, 360f);
            SYSMgr_GameSetting.OnChangeSave += this.OnChangeGameSettings;

            // Called once here so the current side is applied without waiting for a save.
            OnChangeGameSettings();
        }

        /// <summary>
        /// Local position of the chosen anchor. It is subtracted in UpdatePosition so the knob
        /// offset is measured from where the pad sits.
        /// </summary>
        Vector2 originPos;

        /// <summary>
        /// Fits the reference size into the screen, keeping its aspect ratio centred. Example on
        /// 2400x1080: 720*2400 is more than 1280*1080, so realWidth is 1280/720*1080 = 1920 and
        /// rate.x is 1280/1920 ≈ 0.667. screenPivot.x is 1200-960 = 240, the width of the side bar.
        /// rate.y stays 720/1080 ≈ 0.667.
        /// </summary>
        private void CalculateScreenRate(float widht, float height)
        {
            Vector2 rate = new Vector2(widht / Screen.width, height / Screen.height);

            Vector2 position = Vector2.zero;
            float maxWidth = height * Screen.width;
            float maxHeight = widht * Screen.height;

            // Comparing these cross products compares the aspect ratios without dividing: the
            // screen is wider than the reference when the first product is larger.
            if (maxWidth > maxHeight)
            {
                float realWidth = widht / height * Screen.height;
                rate.x = widht / realWidth;
                position.x = (Screen.width / 2) - (realWidth / 2);
            }
            else
            {
                float realheight = height / widht * Screen.width;
                rate.y = height / realheight;
                position.y = (Screen.height / 2) - (realheight / 2);
            }

            screenRate = rate;
            screenPivot = position;
        }
        
        /** 소멸자 */
        public void OnDestroy()
        {
            SYSMgr_GameSetting.OnChangeSave -= this.OnChangeGameSettings;
        }

        // 조이스틱 활성화될때 호출
        private void OnEnable()
        {
            // Resets to the centred states and hides every arrow, so that SetLight later lights
            // only the arrows the knob actually leaves the dead zone toward.
            m_gearState = GearState.Stop;
            m_dirState = DirState.MIDDLE;
            for (int i = 0, count = m_arrowSpriteList.Length; i < count; i++)
            {
                m_arrowSpriteList[i].enabled = false;
            }
        }
        
        void OnChangeGameSettings()
        {
            // True places the pad under the left anchor, false under the right one.
            bool state = GameMgr.Instance.GameSetting.Controller;
            if (state == true)
            {
                Myutility.SetTransformByParent(this.transform, _transLeft, false);
                originPos = _transLeft.localPosition;
            }
            else
            {
                Myutility.SetTransformByParent(this.transform, _transRight, false);
                originPos = _transRight.localPosition;
            }
        }

        void Press(GameObject g, bool state)
        {
            // On press, the finger that just touched down nearest the press point is tracked; on
            // release, tracking stops.
            if (state == true)
                m_fingerId = GetPressFingerId((UICamera.lastTouchPosition - screenPivot));
            else
                m_fingerId = -1;
            m_pressed = state;
        }

        /// <summary>
        /// Picks, from the touches in their Began phase this frame, the one closest to touchPos.
        /// The fingerId == -1 test accepts the first candidate whatever minDist holds. Returns -1
        /// when there is none; UpdatePosition then finds no touch and leaves the knob where it is.
        /// </summary>
        int GetPressFingerId(Vector2 touchPos)
        {
            int fingerId = -1;
            float minDist = 0;

            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    float dist = Vector2.Distance(touchPos, Input.GetTouch(i).position);
                    if (fingerId == -1 || dist < minDist)
                    {
                        fingerId = Input.GetTouch(i).fingerId;
                        minDist = dist;
                    }
                }
            }
            return fingerId;
        }

        void UpdatePosition()
        {
            // Looks the finger up by id each frame, because a finger's index in the touch list can
            // change while its id stays the same.
            int touchIndex = -1;
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).fingerId == m_fingerId)
                {
                    touchIndex = i;
                    break;
                }
            }
            if (touchIndex == -1)
                return;

            // Example on 2400x1080 with the left anchor at (100,0): a finger at (1440,540) gives
            // (1200,540), which scales to (800,360). Subtracting pivot gives (160,0), subtracting
            // originPos gives (60,0), and the clamp gives (50,0), so horizon reads 1.
            Vector2 posfinger = Input.GetTouch(touchIndex).position - screenPivot;

            Vector2 posReal = new Vector2(posfinger.x * screenRate.x, posfinger.y * screenRate.y);

            Vector2 pos = posReal - pivot - originPos;

            // Each axis is clamped on its own, so the reachable area is a square rather than a
            // circle.
            float x = Mathf.Clamp(pos.x, -MaxRange, MaxRange);
            float y = Mathf.Clamp(pos.y, -MaxRange, MaxRange);

            m_padTrans.localPosition = new Vector3(x, y, 0f);
        }

        Vector2 screenPivot;
        Vector2 pivot;
        Vector2 screenRate;

        void LateUpdate()
        {
            if (m_pressed == true)
            {
                UpdatePosition();
            }

            if (m_pressed == false)
            {
                Vector2 pos = m_padTrans.localPosition;
                // At 60 fps each step is 2 units, so from x=50 the knob reaches the dead zone in
                // about 25 frames. A step can overshoot to the other side, for example from 1.5 to
                // -0.5; that value is inside the dead zone and snaps to 0 on the next frame.
                float y = Time.deltaTime * m_moveSmooth_Vertical;
                float x = Time.deltaTime * m_moveSmooth_Horizon;


                if (-MINRange_X > pos.x)
                {
                    pos.x += x;
                }
                else if (MINRange_X < pos.x)
                {
                    pos.x -= x;
                }
                else 
                {
                    pos.x = 0;
                }

                
                if (-MINRange_Y > pos.y)
                {
                    pos.y += y;
                }
                else if (MINRange_Y < pos.y)
                {
                    pos.y -= y;
                }
                else 
                {
                    pos.y = 0f;
                }

                m_padTrans.localPosition = pos;
            }

            // Runs whether pressed or not, so the arrows track the knob while it returns as well.
            SetLight();

            // Both labels show m_velocity, which changes only through the velocity setter.
            m_labelVelocityLeft.text = m_velocity.ToString();
            m_labelVelocityRight.text = m_velocity.ToString();
            
        }

        void UpdateKeyboard()
        {
            float x = 0;
            float y = 0;

            if (Input.GetKey(KeyCode.A))
            {
                x = -MaxRange;
            }
            if (Input.GetKey(KeyCode.D))
            {
                x = MaxRange;
            }
            if (Input.GetKey(KeyCode.S))
            {
                y = -MaxRange;
            }   
            if (Input.GetKey(KeyCode.W))
            {
                y = MaxRange;
            }

            m_padTrans.localPosition = new Vector3(x, y, 0f);
        }

        /// <summary>
        /// Sorts x into left, right or middle and y into back, go or stop, using the ±1 dead zone.
        /// It writes the sprites only when a state changes.
        /// </summary>
        void SetLight()
        {
            float x = m_padTrans.localPosition.x;
            float y = m_padTrans.localPosition.y;

            DirState currDirState;
            if (-MINRange_X > x)
            {
                currDirState = DirState.LEFT;
            }
            else if(MINRange_X < x)
            {
                currDirState = DirState.RIGHT;
            }
            else
            {
                currDirState = DirState.MIDDLE;
            }

            if (currDirState != m_dirState)
            {
                bool stateLeft = currDirState == DirState.LEFT ? true : false;
                bool stateRight = currDirState == DirState.RIGHT ? true : false;
                
                m_arrowSpriteList[(int)Arrow.LEFT].enabled = stateLeft;
                m_arrowSpriteList[(int)Arrow.RIGHT].enabled = stateRight;

                m_dirState = currDirState;
            }

            GearState currGearState;
            if (-MINRange_Y  > y )
            {
                currGearState = GearState.Back;
            }
            else if(MINRange_Y < y)
            {
                currGearState = GearState.GO;
            }
            else
            {
                currGearState = GearState.Stop;
            }

            if (currGearState != m_gearState)
            {
                bool stateUp = currGearState == GearState.GO ? true : false;
                bool stateDown = currGearState == GearState.Back ? true : false;
                m_arrowSpriteList[(int)Arrow.UP].enabled = stateUp;
                m_arrowSpriteList[(int)Arrow.DOWN].enabled = stateDown;
                m_gearState = currGearState;
            }

        }
    
        /// <summary>
        /// Example: a knob at x=25 reads 0.5. Reads 0 before Init. The setter puts the knob on the
        /// x axis and zeroes y, and does not clamp, so 2 gives x=100. While released, LateUpdate
        /// starts pulling the knob back on the next frame.
        /// </summary>
        public float horizon
        {
            get
            {
                if (m_padTrans == null)
                {
                    return 0;
                }
                return m_padTrans.localPosition.x / MaxRange;
            }
            set
            {
                m_padTrans.localPosition = new Vector3(MaxRange * value, 0);
            }
        }

        /// <summary>
        /// Mirror of horizon for the y axis; setting it zeroes x.
        /// </summary>
        public float vertical
        {
            get
            {
                if (m_padTrans == null)
                {
                    return 0;
                }
                return m_padTrans.localPosition.y / MaxRange;
            }
            set
            {
                m_padTrans.localPosition = new Vector3(0, MaxRange * value);
            }
        }

        /// <summary>
        /// Write-only; the value shows on the labels at the next LateUpdate.
        /// </summary>
        public int velocity
        {
            set
            {
                m_velocity = value;
            }
        }
    }
}
