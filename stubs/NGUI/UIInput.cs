// Stand-in for NGUI's UIInput, written from the game's callers: keeps its text (shown on its label, or the default text when empty) and submits it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public OnSubmit onSubmit;

	[SerializeField] string mText = "";
	[SerializeField] string mDefaultText = "";
	UILabel mLabel;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateLabel(); }
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public bool selected
	{
		get { return UICamera.sSelected == gameObject; }
		set
		{
			if (value) UICamera.sSelected = gameObject;
			else if (UICamera.sSelected == gameObject) UICamera.sSelected = null;
		}
	}

	// What typing TEXT and pressing return does: the text is set, then submitted to onSubmit, and the input loses the selection.
	public void Submit(string value)
	{
		selected = true;
		text = value;
		if (onSubmit != null) onSubmit(mText);
		selected = false;
	}

	void UpdateLabel()
	{
		if (mLabel == null)
		{
			UILabel[] labels = GetComponentsInChildren<UILabel>(true);
			if (labels.Length == 0) return;
			mLabel = labels[0];
		}
		mLabel.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
	}
}
