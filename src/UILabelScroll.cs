/*
 * SetText sets the text and decides whether it scrolls. While scrolling, Update moves the label
 * left from the view's right edge at 100 pixels a second. Once the label has fully passed out, it
 * is reset and the callbacks run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ラベルを右から左へ流す(ヘルプのテロップなど).
/// SetText の scroll が true で、文字が表示幅に入りきらないか forceScroll のときに流れる.
/// 1回流れきるたびに AddCallback で登録した関数を呼び、また右端から流す.
/// 流さないときは元の位置に止めて表示する.
/// </summary>
public class UILabelScroll : MonoBehaviour
{
	private const float SCROLL_SPEED = 100.0f;		// 1秒に流れるピクセル数

	// 入りきる文字でも流す
	public bool forceScroll = false;

	private UILabel label_ = null;
	private Vector3 basePos_ = Vector3.zero;
	private bool scroll_ = false;
	private float offset_ = 0.0f;
	private List<Action> callbackList_ = new List<Action>();

	void Awake()
	{
		label_ = GetComponent<UILabel>();
		basePos_ = transform.localPosition;
	}

	// 流しきったときに呼ぶ関数を登録
	public void AddCallback(Action callback)
	{
		callbackList_.Add(callback);
	}

	public void SetText(string text, bool scroll)
	{
		if (label_ == null)
		{
			label_ = GetComponent<UILabel>();
		}
		label_.text = text;
		// The offset starts at the view width, which places the label's origin one view width to
		// the right.
		offset_ = getViewWidth();
		// Scrolling needs non-empty text and either forceScroll or a printed width wider than the
		// view.
		scroll_ = scroll && !string.IsNullOrEmpty(text) && (forceScroll || label_.printedSize.x > getViewWidth());
		transform.localPosition = scroll_ ? new Vector3(basePos_.x + offset_, basePos_.y, basePos_.z) : basePos_;
	}

	void Update()
	{
		if (!scroll_ || label_ == null)
		{
			return;
		}
		offset_ -= SCROLL_SPEED * Time.deltaTime;
		// With a 400-pixel view and 600-pixel text, the offset runs from +400 to -600, 1000
		// pixels, which takes 10 seconds.
		if (offset_ < -label_.printedSize.x)
		{
			// 流しきった. 先頭に戻してから通知する(通知先で次の文字が設定されることがある)
			offset_ = getViewWidth();
			transform.localPosition = new Vector3(basePos_.x + offset_, basePos_.y, basePos_.z);
			// A copy is iterated, so a callback may add callbacks without breaking the loop.
			foreach (Action callback in callbackList_.ToArray())
			{
				callback();
			}
			return;
		}
		transform.localPosition = new Vector3(basePos_.x + offset_, basePos_.y, basePos_.z);
	}

	// 表示幅. 親パネルのクリップ幅、なければラベルの幅
	private float getViewWidth()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		// A panel without a clip width falls back to the label's own width.
		if (panel != null && panel.baseClipRegion.z > 0.0f)
		{
			return panel.baseClipRegion.z;
		}
		return label_.width;
	}
}
