/*
 * A multi-tap note that counts remaining taps in m_nCount and shows the count as a sprite. A press
 * while ready or in keep state spends one tap. Any other press event counts as a miss. LateUpdate
 * handles the keep state: with taps left it replays the note clip and reports 2. With none left it
 * bursts, reports 2 and frees the slot through Object_Disabled.
 */
using UnityEngine;

public class CsRunNoteDouble : CsRunNoteNormal
{
	private bool m_bKeep;

	private int m_nCount;

	private float m_fJudgeTime;

	public GameObject mCount;

	public CsRunNoteDouble()
	{
	}

	public void CountSet()
	{
		// Counts 0 to 9 map to sprites, and reaching 0 also hides the counter. Other values leave
		// the sprite unchanged.
		if (this.m_nCount == 9)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_9";
			return;
		}
		if (this.m_nCount == 8)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_8";
			return;
		}
		if (this.m_nCount == 7)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_7";
			return;
		}
		if (this.m_nCount == 6)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_6";
			return;
		}
		if (this.m_nCount == 5)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_5";
			return;
		}
		if (this.m_nCount == 4)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_4";
			return;
		}
		if (this.m_nCount == 3)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_3";
			return;
		}
		if (this.m_nCount == 2)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_2";
			return;
		}
		if (this.m_nCount == 1)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_1";
			return;
		}
		if (this.m_nCount == 0)
		{
			this.mCount.GetComponent<UISprite>().spriteName = "Sp_0";
			this.mCount.SetActive(false);
		}
	}

	public override void LateUpdate()
	{
		if (!this.m_nOnStart)
		{
			return;
		}
		this.CountSet();
		if (this.mNoteState == 0)
		{
			if (!this.mNote.animation.isPlaying)
			{
				this.ChangeAnimation("miss", 2);
				this.SendJudge(0);
				return;
			}
		}
		else if (this.mNoteState == 3 && this.m_nCount != 0)
		{
			this.m_bKeep = true;
			this.ChangeAnimation("note", 0);
			this.SendJudge(2);
			return;
		}
		else if (this.mNoteState == 2)
		{
			if (!this.mNote.animation.isPlaying)
			{
				this.m_bKeep = false;
				base.transform.gameObject.SetActive(false);
				this.Cs_NoteMgr.Object_Disabled(0, 14);
				return;
			}
		}
		else if (this.mNoteState == 3 && this.m_nCount == 0)
		{
			this.ChangeAnimation("burst", 2);
			this.SendJudge(2);
			this.Cs_NoteMgr.Object_Disabled(0, 14);
		}
	}

	public override void OnPress(bool isDown)
	{
		if (this.mNoteState == 0 && isDown || this.mNoteState == 3 && isDown)
		{
			// ChangeAnimation with the burst clip deactivates the object at once, without changing
			// mNoteState.
			this.m_nCount--;
			this.ChangeAnimation("burst", 2);
			this.Cs_NoteMgr.Fx_PlayLanding();
			this.Cs_NoteMgr.GenerateEffect(18, base.transform.localPosition);
			return;
		}
		// A release, or a press in any other state, is a miss.
		this.ChangeAnimation("miss", 2);
		this.Cs_NoteMgr.Object_Disabled(0, 18);
		this.SendJudge(0);
	}

	public int LeftnRightNote()
	{
		// Returns 0 for x at or left of centre and 1 for the right side.
		if (base.transform.localPosition.x <= 0f)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Assigns no sound ids for this note type.
	/// </summary>
	protected override void SoundInit()
	{
	}

	public override void SetAnimation()
	{
		this.mNote.animation["note"].normalizedTime = 0f;
		this.mNote.animation["burst"].normalizedTime = 0f;
		this.mNote.animation["miss"].normalizedTime = 0f;
	}
}
