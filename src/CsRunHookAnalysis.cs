/*
 * Shows the hooked fish's rank and name with intro animations, then counts down on real time and
 * closes. The waits are 0.5 s, then 1.5 s, then 0.2 s after hiding the panels. After that it calls
 * EndHookAnalysis on the note manager and deactivates. A click sets _isSkip, which ends every
 * remaining wait at once.
 */
using System.Collections;
using UnityEngine;

public class CsRunHookAnalysis : MonoBehaviour
{
	public UILabel _labelRank;

	public UILabel _labelName;

	public GameObject _Info;

	public GameObject _backGround;

	private BoxCollider _collider;

	private CsNoteManager _noteMgr;

	private bool _isSkip;

	public CsRunHookAnalysis()
	{
	}

	private void OnClick()
	{
		this._isSkip = true;
	}

	private void OnEnable()
	{
		this._collider = base.GetComponent<BoxCollider>();
	}

	private void SetValue(int value)
	{
		if (this._noteMgr == null)
		{
			this._noteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		}
		this._labelRank.text = string.Format("Lv. {0}", this._noteMgr.FishRank.ToString());
		this._labelName.text = this._noteMgr.FishName;
		this._isSkip = false;
		// The collider starts off and is only enabled after the first 0.5 s, which blocks early
		// clicks from skipping.
		this._collider.enabled = false;
		this._Info.SetActive(false);
		this._backGround.SetActive(false);
		base.StartCoroutine(this.UpdateRoutine());
	}

	private void PlayAnalysis()
	{
		Animation[] componentsInChildren = this._Info.GetComponentsInChildren<Animation>();
		for (int i = 0; i < (int)componentsInChildren.Length; i++)
		{
			ActiveAnimation.Play(componentsInChildren[i], AnimationOrTween.Direction.Forward);
		}
		componentsInChildren = this._backGround.GetComponentsInChildren<Animation>();
		for (int j = 0; j < (int)componentsInChildren.Length; j++)
		{
			ActiveAnimation.Play(componentsInChildren[j], AnimationOrTween.Direction.Forward);
		}
	}

	private IEnumerator UpdateRoutine()
	{
		this._Info.SetActive(true);
		this._backGround.SetActive(true);
		this.PlayAnalysis();
		// realtimeSinceStartup ignores Time.timeScale, so these waits still end when game time is
		// slowed or paused.
		float waitTime = Time.realtimeSinceStartup + 0.5f;
		while (!this._isSkip && waitTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		this._collider.enabled = true;
		waitTime = Time.realtimeSinceStartup + 1.5f;
		while (!this._isSkip && waitTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		this._Info.SetActive(false);
		this._backGround.SetActive(false);
		waitTime = Time.realtimeSinceStartup + 0.2f;
		while (!this._isSkip && waitTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		this.EndRoutine();
	}

	private void EndRoutine()
	{
		this._noteMgr.EndHookAnalysis();
		base.gameObject.SetActive(false);
	}
}
