// Stand-in for NGUI's NGUIMath, written from the game's callers: widget bounds relative to a transform, fitting a rectangle in an area, spring easing.
using UnityEngine;

public static class NGUIMath
{
	// The bounds, in root's space, of the widgets under first and last (shown or not: list templates are hidden);
	// a transform with no widget counts as the point where it stands.
	public static Bounds CalculateRelativeWidgetBounds2(Transform root, Transform first, Transform last)
	{
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = -min;
		bool any = false;
		foreach (Transform t in new Transform[] { first, last })
		{
			if (t == null) continue;
			UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>(true);
			if (widgets.Length == 0) { Add(root.InverseTransformPoint(t.position), ref min, ref max); any = true; }
			foreach (UIWidget w in widgets) { AddWidget(root, w, ref min, ref max); any = true; }
		}
		return any ? MakeBounds(min, max) : new Bounds(Vector3.zero, Vector3.zero);
	}

	// The bounds, in root's space, of the shown widgets under content.
	internal static Bounds CalculateRelativeWidgetBounds(Transform root, Transform content)
	{
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = -min;
		foreach (UIWidget w in widgets) AddWidget(root, w, ref min, ref max);
		return MakeBounds(min, max);
	}

	// A widget covers its relative size around its position (centre pivot), scaled by its transform.
	static void AddWidget(Transform root, UIWidget w, ref Vector3 min, ref Vector3 max)
	{
		// NGUI shifts the corners by the widget's pivot offset, while here every widget is
		// centred.
		Vector2 size = w.relativeSize;
		Transform t = w.transform;
		for (int i = 0; i < 4; i++)
		{
			Vector3 corner = new Vector3(((i & 1) - 0.5f) * size.x, (((i >> 1) & 1) - 0.5f) * size.y, 0f);
			Add(root.InverseTransformPoint(t.TransformPoint(corner)), ref min, ref max);
		}
	}

	static void Add(Vector3 v, ref Vector3 min, ref Vector3 max)
	{
		min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
		max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
	}

	static Bounds MakeBounds(Vector3 min, Vector3 max) { return new Bounds((min + max) * 0.5f, max - min); }

	// How far the rectangle (minRect, maxRect) must move to lie inside the area (or to cover it, when larger).
	internal static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;
		if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
		if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	// The share of the way a spring of this strength covers in deltaTime (NGUI steps it by the millisecond).
	internal static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = Mathf.Clamp(0.001f * strength, 0f, 1f);
		return 1f - (float)System.Math.Pow(1f - step, ms);
	}
}
