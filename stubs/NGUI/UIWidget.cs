// Stand-in for NGUI's UIWidget: keeps colour, alpha, depth, size and pivot as set, and reports
// its corners from them. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public bool autoResizeBoxCollider;

	int mDepth;
	int mWidth = 100;
	int mHeight = 100;
	Pivot mPivot = Pivot.Center;

	// A bare widget made up for a placeholder stands for an area the scene sizes (a list's view, a hit area): it spans the
	// screen, as an unclipped panel's view does, so what the game lays out on screen lies in it.
	public UIWidget()
	{
		if (GetType() == typeof(UIWidget) && gameObject != null && gameObject.isPlaceholder) { mWidth = Screen.width; mHeight = Screen.height; }
	}

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value < 2 ? 2 : value; } }
	public int height { get { return mHeight; } set { mHeight = value < 2 ? 2 : value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	// Same as pivot here: the real one changes the pivot without moving the widget.
	public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }

	// (0,0) = bottom left, (1,1) = top right.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	// Bottom left, top left, top right, bottom right, in local space.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
		if (autoResizeBoxCollider) ResizeCollider();
	}

	// Fits a box collider on the same object to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = NGUITools.Find<BoxCollider>(gameObject);
		if (box == null) return;
		Vector2 po = pivotOffset;
		box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	public virtual void MarkAsChanged() { }
}
