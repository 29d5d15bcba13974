// Stand-in for NGUI's UISlider, written from the game's callers: keeps its value and scales its foreground to it.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform foreground;

	float rawValue = 1f;
	bool mInitDone;
	Vector3 mSize = Vector3.zero;

	public float sliderValue { get { return rawValue; } set { Set(value, false); } }

	void Init()
	{
		mInitDone = true;
		if (foreground != null && mSize == Vector3.zero) mSize = foreground.localScale;
	}

	void Start()
	{
		Init();
		Set(rawValue, true);
	}

	public void Set(float input, bool force)
	{
		if (!mInitDone) Init();
		float val = Mathf.Clamp(input, 0f, 1f);
		if (val < 0.001f) val = 0f;
		float prev = rawValue;
		rawValue = val;
		if (force || prev != val)
		{
			if (foreground != null)
			{
				Vector3 scale = mSize;
				scale.x *= val;
				foreground.localScale = scale;
			}
		}
	}
}
