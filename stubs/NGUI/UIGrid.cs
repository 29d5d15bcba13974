// Stand-in for NGUI's UIGrid, written from the game's callers: lays out its active children in cells (sorted by name if asked), at Start and when repositionNow is set.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool repositionNow = false;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf) list.Add(t);
		if (sorted) list.Sort((a, b) => string.Compare(a.name, b.name, StringComparison.Ordinal));
		// Always one line, because NGUI's maxPerLine, which wraps cells into rows, is missing.
		int x = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3(cellWidth * x, 0f, depth) : new Vector3(0f, -cellHeight * x, depth);
			x++;
		}
		UIDraggablePanel drag = NGUITools.FindInParentsOnly<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}
