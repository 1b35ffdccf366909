// Stand-in for NGUI's UIScrollView and UIDragScrollView: the scroll view keeps its settings and its
// scrolled position. Scrolling moves the object and shifts the panel's clip offset the other way;
// ResetPosition / ResetScroll go back to the position the view started at (the top).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public bool disableDragIfFits;
	public bool forceScrollStop;
	public UIProgressBar verticalScrollBar;

	Vector3 mStart;
	bool mStarted;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake()
	{
		Remember();
		// A scene's scroll view has its bar wired in; on a placeholder a made-up bar (a child) stands in for it.
		if (verticalScrollBar == null && gameObject.isPlaceholder) verticalScrollBar = transform.Find("Scroll Bar").gameObject.AddComponent<UIScrollBar>();
	}

	void Remember()
	{
		if (mStarted) return;
		mStarted = true;
		mStart = transform.localPosition;
	}

	public void ResetPosition()
	{
		Remember();
		Vector3 d = transform.localPosition - mStart;
		transform.localPosition = mStart;
		UIPanel p = panel;
		if (p != null) p.clipOffset = p.clipOffset + new Vector2(d.x, d.y);
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}

	// Back to the top, with any motion stopped.
	public void ResetScroll() { ResetPosition(); }

	// Contents are not measured here, so the position is left as it is.
	public void UpdatePosition() { }

	// Contents are not measured here, so the bar keeps its value.
	public void UpdateScrollbars() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
