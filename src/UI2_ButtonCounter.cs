/*
 * Steps an integer up or down between a minimum and maximum while the plus or minus button is
 * held. A press changes the count by one at once and records the time. Update then repeats the
 * step, shortening the interval each tick toward a floor. Every step clamps the count, invokes the
 * change callback and rewrites the label. Setup should run before any press so the range and
 * callback are in place.
 */
using UnityEngine;

public class UI2_ButtonCounter : MonoBehaviour
{
    private const float MAXTICKTIME = 0.5f;
    private const float MINTICKTIME = 0.05f;

    private const int STATE_STOP = 0;
    private const int STATE_PLUS = 1;
    private const int STATE_MINUS = -1;

    #region Prefab Binding
    [SerializeField] private GameObject _btnMinus;
    [SerializeField] private GameObject _btnPlus;
    [SerializeField] private UILabel _lbCount;

    #endregion

    private int _min;
    private int _max;

    private System.Action<int> _changeCallback;

    // 상태관련
    private int _countState;
    private float _lastTickTime;
    private float _countTick;

    /// <summary>
    /// Current value, kept within [_min, _max] by every step; Setup can set it outside that range
    /// without clamping.
    /// </summary>
    public int _count { get; private set; }

    private void Awake()
    {
        UIEventListener.Get(_btnMinus).onPress = Act_Press;
        UIEventListener.Get(_btnPlus).onPress = Act_Press;

        _count = 0;
        _countState = 0;
    }

    /// <summary>
    /// Sets the range, start value and callback, and shows the value without invoking the callback.
    /// </summary>
    public void Setup(int current, int min, int max, System.Action<int> callback)
    {
        _min = min;
        _max = max;
        _count = current;
        _changeCallback = callback;

        SetCountLabel();
    }

    public void Stop()
    {
    }

    private void Act_Press(GameObject g, bool state)
    {
        if (state == false)
        {
            // Releasing either button stops repetition and resets the interval to its 0.5s
            // starting value.
            _countTick = 0.5f;
            _countState = STATE_STOP;
            return;
        }

        if (g == _btnMinus)
        {
            // A press on the button that is already counting is ignored, so the repeat timer is
            // not restarted.
            if (state == true && _countState != STATE_MINUS)
            {
                ChangeState(STATE_MINUS);
            }
        }
        else if (g == _btnPlus)
        {
            if (state == true && _countState != STATE_PLUS)
            {
                ChangeState(STATE_PLUS);
            }
        }

    }

    private void ChangeState(int STATE)
    {
        _countTick = 0.5f;
        _countState = STATE;
        _lastTickTime = Time.realtimeSinceStartup;

        // The callback fires even when clamping leaves the value unchanged: at count 5 with max 5,
        // pressing plus keeps 5 and still reports 5.
        _count = Mathf.Clamp((_count + _countState), _min, _max);
        if (_changeCallback != null)
            _changeCallback(_count);

        SetCountLabel();
    }

    private void SetCountLabel()
    {
        _lbCount.text = _count.ToString();
    }

    private void Update()
    {
        if (_countState != STATE_STOP)
        {
            // Unscaled real time is used, so repeating continues even when Time.timeScale is zero.
            float current = Time.realtimeSinceStartup;

            if (_lastTickTime + _countTick <= current)
            {
                // Each tick halves the gap to MINTICKTIME: 0.5, 0.275, 0.1625, 0.106, so holding a
                // button accelerates the count.
                if (_countTick > MINTICKTIME)
                    _countTick = Mathf.Lerp(_countTick, MINTICKTIME, 0.5f);

                _lastTickTime = current;

                _count = Mathf.Clamp((_count + _countState), _min, _max);
                if (_changeCallback != null)
                    _changeCallback(_count);

                SetCountLabel();
            }
        }
    }
}
