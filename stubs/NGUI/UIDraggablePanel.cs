// Stand-in for NGUI's UIDraggablePanel, written from the game's callers (and UIDraggablePanel2, which extends it): content bounds, drag amount, moves and springs back into the clipped area.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	// The bounds of the widgets under the panel, in the panel's space.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				Transform t = mTrans != null ? mTrans : transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(t, t);
			}
			return mBounds;
		}
	}

	public virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public virtual void Start()
	{
		UpdateScrollbars(true);
	}

	public virtual bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (constraint.magnitude > 0.001f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				SpringPanel.Begin(panel.gameObject, mTrans.localPosition + constraint, 13f, null);
			}
			else
			{
				MoveRelative(constraint);
				mMomentum = Vector3.zero;
				mScroll = 0f;
			}
			return true;
		}
		return false;
	}

	// A finger on the content: the content follows its drags (a spring begun while it is held, as a list's lines made again begin
	// one, stops at the drag); let go, it springs back into the clipped area.
	public void Press(bool pressed)
	{
		if (pressed) DisableSpring();
		else RestrictWithinBounds(false);
	}

	public void Drag(Vector2 delta)
	{
		DisableSpring();
		MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}

	// The panel has no scroll bars here: this only asks for the bounds to be measured again.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds) mCalculatedBounds = false;
	}

	// Shows the part of the content at (x, y): 0 is the left / top edge, 1 the right / bottom edge; along an axis where the content
	// is flat (a row of lines is, in height) the panel stays as it is.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		DisableSpring();
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;
		float ox = b.min.x == b.max.x ? cr.x : Mathf.Lerp(left, right, x);
		float oy = b.min.y == b.max.y ? cr.y : Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Transform t = mTrans != null ? mTrans : transform;
			Vector3 pos = t.localPosition;
			pos.x += cr.x - ox;
			pos.y += cr.y - oy;
			t.localPosition = pos;
		}
		cr.x = ox;
		cr.y = oy;
		panel.clipRange = cr;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		Transform t = mTrans != null ? mTrans : transform;
		t.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
		UpdateScrollbars(false);
	}

	void DisableSpring()
	{
		foreach (SpringPanel sp in GetComponents<SpringPanel>()) sp.enabled = false;
	}
}
