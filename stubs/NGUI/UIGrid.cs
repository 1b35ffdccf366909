// Stand-in for NGUI's UIGrid and UIWrapContent. The grid lays its (active) children out in cells of
// cellWidth x cellHeight, left to right / top to bottom, maxPerLine to a line (0 = one line), sorted
// by name if sorted; it does so at Start and on the next Update after repositionNow is set, then
// calls onReposition. UIWrapContent keeps itemSize and re-spaces its children along the scroll axis.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;
	public OnReposition onReposition;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) Reposition();
	}

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, pos.z)
				: new Vector3(cellWidth * y, -cellHeight * x, pos.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (onReposition != null) onReposition();
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	// Children ordered by their place along the scroll axis, then spaced itemSize apart.
	public void SortBasedOnScrollMovement()
	{
		UIScrollView sv = null;
		for (Transform p = transform; p != null && sv == null; p = p.parent) sv = NGUITools.Find<UIScrollView>(p.gameObject);
		bool horizontal = sv == null || sv.movement == UIScrollView.Movement.Horizontal;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) list.Add(transform.GetChild(i));
		if (horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < list.Count; ++i)
			list[i].localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
	}

	// Items are not recycled here: every child stays where it is.
	public void WrapContent() { }
}
