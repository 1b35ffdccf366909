// Stand-in for NGUI's UIPanel and UIDrawCall.Clipping: a panel keeps alpha, depth, clipping, clip
// region and clip offset; IsVisible tests a widget against the clip region (hierarchy offsets only).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipOffset;
	// Centre x, y and size z (width), w (height).
	public Vector4 baseClipRegion;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp(value, 0f, 1f); } }

	// Centre (x, y) and size of the clip region.
	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x, y, width, height);
	}

	public void Invalidate(bool includeChildren) { }

	public Vector2 GetViewSize()
	{
		if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		return new Vector2(Screen.width, Screen.height);
	}

	public bool IsVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy) return false;
		if (clipping == UIDrawCall.Clipping.None || baseClipRegion.z <= 0f || baseClipRegion.w <= 0f) return true;
		Vector3 p = NGUITools.OffsetIn(w.transform, transform);
		Vector3[] c = w.localCorners;
		float cx = baseClipRegion.x + clipOffset.x, cy = baseClipRegion.y + clipOffset.y;
		float hw = baseClipRegion.z * 0.5f, hh = baseClipRegion.w * 0.5f;
		return p.x + c[2].x > cx - hw && p.x + c[0].x < cx + hw && p.y + c[2].y > cy - hh && p.y + c[0].y < cy + hh;
	}
}
