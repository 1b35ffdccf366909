/*
 * Each LateUpdate compares the world rectangle of this object's UIWidget with each registered
 * object's rectangle, widened by its margin, and activates or deactivates the object to match. An
 * object's rectangle comes from its given widget or from the union of all its child widgets.
 * Entries whose object has been destroyed are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有効無効制御. 登録したオブジェクトが、このコンポーネントを付けたウィジェットの範囲(表示範囲)に
/// 重なっている間だけアクティブにする. スクロールするリストで、画面外のボタンやバナーを止めるのに使う.
/// </summary>
public class UIActiveControll : MonoBehaviour
{
	private class Entry
	{
		public GameObject obj;
		public UIWidget bounds;		// 範囲として使うウィジェット(null ならオブジェクト内の全ウィジェット)
		public float margin;		// 表示範囲を広げる量(表示範囲のピクセル)
	}

	private List<Entry> entries_ = new List<Entry>();
	private UIWidget area_ = null;

	void Awake()
	{
		area_ = GetComponent<UIWidget>();
	}

	public void AddObject(GameObject obj, UIWidget bounds = null, float margin = 0.0f)
	{
		if (obj == null)
		{
			return;
		}
		// Registering an object again replaces its earlier entry instead of adding a second one.
		SubObject(obj);
		Entry entry = new Entry();
		entry.obj = obj;
		entry.bounds = bounds;
		entry.margin = margin;
		entries_.Add(entry);
	}

	public void SubObject(GameObject obj)
	{
		entries_.RemoveAll(e => e.obj == obj);
	}

	void LateUpdate()
	{
		if (area_ == null)
		{
			return;
		}
		Vector4 area = worldRect(area_);
		Vector3 scale = transform.lossyScale;
		// The loop runs backwards so that RemoveAt does not skip the next entry.
		for (int i = entries_.Count - 1; i >= 0; i--)
		{
			Entry entry = entries_[i];
			// Unity's null check is also true for destroyed objects, so their entries are removed.
			if (entry.obj == null)
			{
				entries_.RemoveAt(i);
				continue;
			}
			Vector4 rect;
			if (!objectRect(entry, out rect))
			{
				continue;
			}
			// The margin is in this component's local units. A margin of 10 at lossyScale 0.002
			// widens the area by 0.02 world units.
			float mx = entry.margin * scale.x;
			float my = entry.margin * scale.y;
			// This is an axis-aligned overlap test; touching edges count as visible.
			bool visible = rect.x <= area.z + mx && area.x - mx <= rect.z && rect.y <= area.w + my && area.y - my <= rect.w;
			if (entry.obj.activeSelf != visible)
			{
				entry.obj.SetActive(visible);
			}
		}
	}

	// オブジェクトの範囲(ワールド座標の xMin, yMin, xMax, yMax). ウィジェットが無ければ false
	private bool objectRect(Entry entry, out Vector4 rect)
	{
		if (entry.bounds != null)
		{
			rect = worldRect(entry.bounds);
			return true;
		}
		rect = Vector4.zero;
		// Inactive children are included, because the object may be the one this code turned off.
		UIWidget[] widgets = entry.obj.GetComponentsInChildren<UIWidget>(true);
		if (widgets.Length == 0)
		{
			return false;
		}
		rect = worldRect(widgets[0]);
		for (int i = 1; i < widgets.Length; i++)
		{
			Vector4 r = worldRect(widgets[i]);
			rect = new Vector4(Mathf.Min(rect.x, r.x), Mathf.Min(rect.y, r.y), Mathf.Max(rect.z, r.z), Mathf.Max(rect.w, r.w));
		}
		return true;
	}

	// ウィジェットのワールド座標の範囲 (xMin, yMin, xMax, yMax)
	private static Vector4 worldRect(UIWidget widget)
	{
		Vector3[] corners = widget.localCorners;
		Vector3 pos = widget.transform.position;
		Vector3 scale = widget.transform.lossyScale;
		// Corner 0 is bottom-left and corner 2 is top-right; rotation is not taken into account.
		float xMin = pos.x + corners[0].x * scale.x;
		float yMin = pos.y + corners[0].y * scale.y;
		float xMax = pos.x + corners[2].x * scale.x;
		float yMax = pos.y + corners[2].y * scale.y;
		// Min and max keep the rectangle ordered when the scale is negative.
		return new Vector4(Mathf.Min(xMin, xMax), Mathf.Min(yMin, yMax), Mathf.Max(xMin, xMax), Mathf.Max(yMin, yMax));
	}
}
