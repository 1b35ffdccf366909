/*
 * Records the widget's colour once at Awake, then every LateUpdate writes back that colour times
 * blendColor times referencesWidget's colour, channel by channel.
 */
using UnityEngine;

/// <summary>
/// 同じ GameObject のウィジェットの色を、元の色 × blendColor × 参照ウィジェットの色 にし続ける.
/// アイコンのトーンダウンなど、1つのウィジェットの色を子のウィジェット全部に反映させるのに使う.
/// </summary>
public class UIColorReference : MonoBehaviour
{
	// 色を掛け合わせる元のウィジェット(null なら掛けない)
	public UIWidget referencesWidget = null;
	// 掛け合わせる色
	public Color blendColor = Color.white;

	private UIWidget widget_ = null;
	private Color baseColor_ = Color.white;

	void Awake()
	{
		widget_ = GetComponent<UIWidget>();
		if (widget_ != null)
		{
			// Captured only once, so later direct changes to the widget's colour are overwritten.
			baseColor_ = widget_.color;
		}
	}

	void LateUpdate()
	{
		if (widget_ == null)
		{
			return;
		}
		Color c = new Color(baseColor_.r * blendColor.r, baseColor_.g * blendColor.g, baseColor_.b * blendColor.b, baseColor_.a * blendColor.a);
		if (referencesWidget != null)
		{
			Color r = referencesWidget.color;
			// With a white base, a white blend and a reference at 0.5 grey, the result is 0.5
			// grey.
			c = new Color(c.r * r.r, c.g * r.g, c.b * r.b, c.a * r.a);
		}
		widget_.color = c;
	}
}
