// Stand-in for NGUI's UIRect and UIWidgetContainer: base of widgets and panels, keeping the four
// anchor points the game sets (target, relative, absolute). Layout is not computed from anchors.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	// Anchors are kept as set; nothing is laid out from them here.
	public void UpdateAnchors() { }
	public void ResetAnchors() { }
}
