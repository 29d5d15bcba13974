/*
 * Shows up to 7 active jewels as label and sprite slots, and hides any unused slots. StartNoteDraw
 * places and resets the object, fills the slots from the note manager, and restarts the animation.
 * LateUpdate then deactivates the object once that animation stops. OnEnable must run first
 * because it resolves the slot components.
 */
using UnityEngine;

public class CsRunJewelActive : MonoBehaviour
{
	private const string FORMAT_NAMEPATH = "JEWEL_ACTIVE/{0}/GameObject/Label";

	private const string FORMAT_SPRITEPATH = "JEWEL_ACTIVE/{0}/GameObject/Sprite (016.psd)";

	private const int MAX = 7;

	private UILabel[] _lbJewelName;

	private UISprite[] _spJewelImg;

	private bool mOnStart;

	private UnityEngine.Animation mAni;

	private CsNoteManager Cs_NoteMgr;

	public CsRunJewelActive()
	{
	}

	private void OnEnable()
	{
		this.mOnStart = false;
		this.Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		this.SetGameObject();
	}

	private void SetData()
	{
		JewelSimpleInfo[] activeJewelInfo = this.Cs_NoteMgr.GetActiveJewelInfo();
		for (int i = 0; i < Mathf.Min((int)activeJewelInfo.Length, 7); i++)
		{
			this._lbJewelName[i].text = activeJewelInfo[i]._name;
			this._lbJewelName[i].enabled = true;
			// The colour is used 1-based and the grade 0-based when indexing the sprite-name
			// table.
			this._spJewelImg[i].spriteName = UIDefine.JEWEL_SPRITENAME[activeJewelInfo[i]._color - 1, activeJewelInfo[i]._grade];
			this._spJewelImg[i].enabled = true;
		}
		// The loop starts at the jewel count, so only the unused slots are hidden. With 7 or more
		// jewels it does not run, and jewels past the seventh are not shown.
		for (int j = (int)activeJewelInfo.Length; j < 7; j++)
		{
			this._lbJewelName[j].enabled = false;
			this._spJewelImg[j].enabled = false;
		}
	}

	public void SetGameObject()
	{
		this._lbJewelName = new UILabel[7];
		this._spJewelImg = new UISprite[7];
		for (int i = 0; i < 7; i++)
		{
			// Child slots are numbered 1 to 7 in the hierarchy while the arrays are 0-based.
			this._lbJewelName[i] = Myutility.FindChildrenByPath<UILabel>(base.gameObject, string.Format("JEWEL_ACTIVE/{0}/GameObject/Label", (i + 1).ToString()));
			this._spJewelImg[i] = Myutility.FindChildrenByPath<UISprite>(base.gameObject, string.Format("JEWEL_ACTIVE/{0}/GameObject/Sprite (016.psd)", (i + 1).ToString()));
		}
		this.mAni = Myutility.FindChildrenByPath<UnityEngine.Animation>(base.gameObject, "JEWEL_ACTIVE");
	}

	public virtual void LateUpdate()
	{
		if (!this.mOnStart)
		{
			return;
		}
		if (!this.mAni.isPlaying)
		{
			base.transform.gameObject.SetActive(false);
		}
	}

	public void StartNoteDraw(Vector3 pos)
	{
		base.transform.localPosition = pos;
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		this.SetData();
		this.mAni.Stop();
		this.mAni.Play();
		this.mOnStart = true;
	}
}
