/*
 * Snaps a horizontally scrolled panel to whole pages. Each Update compares the panel's x with the
 * previous frame's. Movement counts as a drag. The first still frame after movement starts an
 * interpolation to the page nearest the position projected by the last delta times
 * m_MomentumAmount. A still panel resting off a page boundary is pulled back to its page. While
 * interpolating, this component moves the panel itself and skips drag tracking.
 */
using UnityEngine;

/// <summary>
/// 横並びのページ(パーティなど)をスクロールビューで1ページずつ止める.
/// ページ幅はグリッドの間隔(なければパネルのクリップ幅). ドラッグを離すと慣性を足した位置に一番近いページへ戻り、
/// WarpPrev / WarpNext で隣のページへ補間移動する(端からは反対の端へ回る).
/// </summary>
public class UIScrollStop : MonoBehaviour
{
	// ページ数(0 ならグリッドの子の数)
	public int m_NumScrollObject = 0;
	// 補間で止まる速さ
	public float m_StopSpeed = 8.0f;

	private float m_SpringStrength = 8.0f;		// ドラッグを離した後ページへ戻る力
	private float m_MomentumAmount = 35.0f;		// ドラッグを離した時の慣性

	private UIPanel m_Panel = null;
	private bool m_Interpolation = false;
	/// <summary>
	/// Target panel x of the interpolation, always minus the page index times the page width.
	/// </summary>
	private float m_TargetX = 0.0f;
	private float m_Speed = 0.0f;
	private float m_LastX = 0.0f;
	private float m_LastDelta = 0.0f;

	void Awake()
	{
		UIScrollView scrollView = GetComponent<UIScrollView>();
		// With neither a scroll view nor a panel, getX returns 0 and setX does nothing, so the
		// component stays inert.
		m_Panel = (scrollView != null) ? scrollView.panel : GetComponent<UIPanel>();
		m_LastX = getX();
	}

	public void SetSpringStrength(int strength)
	{
		m_SpringStrength = strength;
	}

	public void SetMomentumAmount(float amount)
	{
		m_MomentumAmount = amount;
	}

	// 補間移動中
	public bool isInterpolation()
	{
		return m_Interpolation;
	}

	// 今表示しているページ番号
	public int GetNowObjectIdCalc()
	{
		return calcId(getX());
	}

	// 補間なしでページへ移動
	public void WarpNoInterpolation(int id)
	{
		m_Interpolation = false;
		setX(-id * getPageWidth());
		// Resetting the last position and delta keeps the next Update from reading the jump as a
		// drag and flinging to another page.
		m_LastX = getX();
		m_LastDelta = 0.0f;
	}

	public void WarpPrev()
	{
		int num = getNum();
		// Adding num before the modulo keeps the result non-negative: from page 0 of 4, (0 + 4 -
		// 1) % 4 = 3, the last page.
		startInterpolation((GetNowObjectIdCalc() + num - 1) % num, m_StopSpeed);
	}

	public void WarpNext()
	{
		startInterpolation((GetNowObjectIdCalc() + 1) % getNum(), m_StopSpeed);
	}

	void Update()
	{
		float x = getX();
		if (m_Interpolation)
		{
			// Moves a fraction speed × deltaTime of the remaining gap, capped at 1 so a long frame
			// cannot overshoot; speed 8 at 0.016 s closes 12.8% per frame.
			x += (m_TargetX - x) * Mathf.Min(1.0f, m_Speed * Time.deltaTime);
			// The approach is exponential and would never land exactly, so within half a unit it
			// snaps and ends.
			if (Mathf.Abs(m_TargetX - x) < 0.5f)
			{
				x = m_TargetX;
				m_Interpolation = false;
			}
			setX(x);
		}
		else
		{
			float delta = x - m_LastX;
			if (delta != 0.0f)
			{
				// ドラッグ中
				m_LastDelta = delta;
			}
			else if (m_LastDelta != 0.0f)
			{
				// 離した. 慣性の分だけ先のページへ
				startInterpolation(calcId(x + m_LastDelta * m_MomentumAmount), m_SpringStrength);
				m_LastDelta = 0.0f;
			}
			else if (x != -GetNowObjectIdCalc() * getPageWidth())
			{
				startInterpolation(GetNowObjectIdCalc(), m_SpringStrength);
			}
		}
		// Read after any setX, so the next frame's delta excludes this component's own movement.
		m_LastX = getX();
	}

	private void startInterpolation(int id, float speed)
	{
		m_TargetX = -id * getPageWidth();
		m_Speed = speed;
		m_Interpolation = true;
	}

	private int calcId(float x)
	{
		float width = getPageWidth();
		if (width <= 0.0f)
		{
			return 0;
		}
		// Example: x = -1000 with width 640 gives 1.5625, which rounds to page 2 and is then
		// clamped to 0..num-1.
		return Mathf.Clamp((int)Mathf.Round(-x / width), 0, getNum() - 1);
	}

	private int getNum()
	{
		if (m_NumScrollObject > 0)
		{
			return m_NumScrollObject;
		}
		UIGrid grid = getGrid();
		// Never below 1, so the modulo in WarpPrev and WarpNext cannot divide by zero and the
		// clamp range stays valid.
		return (grid != null && grid.transform.childCount > 0) ? grid.transform.childCount : 1;
	}

	// ページを並べるグリッド. 子になければ同じ親の下から探す
	private UIGrid getGrid()
	{
		UIGrid[] grids = GetComponentsInChildren<UIGrid>(true);
		if (grids.Length == 0 && transform.parent != null) grids = transform.parent.GetComponentsInChildren<UIGrid>(true);
		return (grids.Length > 0) ? grids[0] : null;
	}

	// ページ幅. ページを並べるグリッドがあればその間隔、なければパネルのクリップ幅
	private float getPageWidth()
	{
		UIGrid grid = getGrid();
		if (grid != null && grid.cellWidth > 0.0f)
		{
			return grid.cellWidth;
		}
		return (m_Panel != null) ? m_Panel.baseClipRegion.z : 0.0f;
	}

	private float getX()
	{
		return (m_Panel != null) ? m_Panel.transform.localPosition.x : 0.0f;
	}

	// スクロールビューと同じく、パネルを動かした分だけクリップ位置を逆にずらす
	private void setX(float x)
	{
		if (m_Panel == null)
		{
			return;
		}
		Vector3 pos = m_Panel.transform.localPosition;
		m_Panel.transform.localPosition = new Vector3(x, pos.y, pos.z);
		Vector2 offset = m_Panel.clipOffset;
		m_Panel.clipOffset = new Vector2(-x, offset.y);
	}
}
