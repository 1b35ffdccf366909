// Stand-in for NGUI's UICenterOnChild and SpringPosition. CenterOn moves the scroll view (the panel
// above this object) so the child sits at the panel's centre, springing there over Time.deltaTime at
// springStrength (the panel's clip offset moves the other way), then calls onFinished. Recenter
// centres on the child nearest the centre; it runs each time the component is enabled. SpringPosition
// springs its transform to target, then switches itself off and calls onFinished.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public float springStrength = 8f;
	public OnFinished onFinished;

	UIPanel mPanel;
	Vector3 mTarget;
	bool mMoving;

	void OnEnable() { Recenter(); }

	public void Recenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(transform.parent);
		if (panel == null) return;
		Transform best = null;
		float bestDist = float.MaxValue;
		Vector3 centre = PanelCentre(panel);
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (NGUITools.OffsetIn(t, panel.transform) - centre).magnitude;
			if (d < bestDist) { bestDist = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		mPanel = NGUITools.FindInParents<UIPanel>(transform.parent);
		if (mPanel == null || target == null) return;
		Vector3 offset = NGUITools.OffsetIn(target, mPanel.transform) - PanelCentre(mPanel);
		UIScrollView sv = NGUITools.Find<UIScrollView>(mPanel.gameObject);
		if (sv != null && sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		if (sv != null && sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		offset.z = 0f;
		mTarget = mPanel.transform.localPosition - offset;
		mMoving = true;
	}

	static Vector3 PanelCentre(UIPanel p)
	{
		return new Vector3(p.baseClipRegion.x + p.clipOffset.x, p.baseClipRegion.y + p.clipOffset.y, 0f);
	}

	void Update()
	{
		if (!mMoving || mPanel == null) return;
		Transform t = mPanel.transform;
		Vector3 before = t.localPosition;
		Vector3 after = Spring.Step(before, mTarget, springStrength);
		t.localPosition = after;
		Vector3 d = after - before;
		mPanel.clipOffset = mPanel.clipOffset - new Vector2(d.x, d.y);
		if (after == mTarget)
		{
			mMoving = false;
			if (onFinished != null) onFinished();
		}
	}
}

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		transform.localPosition = Spring.Step(transform.localPosition, target, strength);
		if (transform.localPosition == target)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}

// Exponential approach used by the springs above; snaps when within a hundredth of a unit.
static class Spring
{
	internal static Vector3 Step(Vector3 from, Vector3 to, float strength)
	{
		float f = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 next = Vector3.Lerp(from, to, f);
		return (next - to).magnitude < 0.01f ? to : next;
	}
}
