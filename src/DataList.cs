/*
 * Holds parallel arrays, data_ for the entries and resId_ for their texture IDs, and places each
 * entry on a grid or at a per-index override. Every change goes through Refresh, which bumps
 * updateCount_ and recomputes the visible index window. Texture loads are requested only inside
 * that window, and an entry keeps its ID until it is released. The window is narrowed to nearby
 * rows only when scrolling is on and no position overrides exist; otherwise every entry counts as
 * visible and is loaded. Releasing is by reference count through ResourceManager.release, either
 * for one slot or for all.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------
// アイコンリスト
// DataListTemp の並びを格子状に配置し、スクロールで見えている範囲の画像を読み込む.
// 表示は UnitIconList が行う:
//   GetDataCount / GetData(i)      データ
//   GetPos(i) / GetDepth(i)        配置とデプス
//   IsVisible(i)                   見えている範囲か
//   GetResourceUniqueId(i)         画像のリソースID (読み込み要求前は0)
//   IsLoginBonus / GetButtonType   表示の種類
//   GetUpdateCount                 データが変わるたびに増える
//   Update()                       毎フレーム呼ぶ(見えている範囲の更新と画像の読み込み)
//-----------------------------------------------------
public class DataList
{
	//-------------------------------------------------
	// 定義
	//-------------------------------------------------
	// アイコンの種類 ( キャラの5色はユニットの属性と同じ番号 )
	public enum eCategory
	{
		/// <summary>
		/// The five character values equal the unit attribute numbers, so GetCategory casts an
		/// attribute in 0..4 straight to a category.
		/// </summary>
		CharacterRed = 0,
		CharacterBlue,
		CharacterGreen,
		CharacterYellow,
		CharacterPurple,
		Item,
		Equip,
		EquipSacred,		// 聖装
		Money,
		Hawk,
		Diamond,
		Friend,
		Key,
		Medal,
		TicketItem,
		UnitRarity,			// レアリティだけのユニット
		QuestionUnit,		// 未入手 ( ？ )
		QuestionEquip,
		QuestionItem,
		Empty,				// 空き枠
		Remove,				// はずす
		_Max,
	}

	// 左上のマーク
	public enum eMarkType
	{
		None = 0,
		Leader,
		Friend,
		Sub1,
		Sub2,
		Equip,
		Manager,
		Helper,
	}

	// 追加アイコン ( Count01 から Count10 は番号 )
	// 番号付けは Max, Rank1, SaleSetId1, s_num00 に 0 からの順番を足して Count01～ を指す
	public enum eAppendType
	{
		None = 0,
		Base,
		Main1,
		Main2,
		Main3,
		Main4,
		Sub1,
		Sub2,
		/// <summary>
		/// Count01 is 8, so adding 0 to 9 to it reaches Count01 through Count10 (17).
		/// </summary>
		Count01,
		Count02,
		Count03,
		Count04,
		Count05,
		Count06,
		Count07,
		Count08,
		Count09,
		Count10,
		Max			= Count01,
		Rank1		= Count01,
		SaleSetId1	= Count01,
		s_num00		= Count01,
	}

	// 装備品の状態 ( DataListTemp.equip_ )
	public enum eEquip
	{
		Set = 0,		// 装備していない
		Use,			// 装備中
	}

	// フィルター
	public enum eFilter
	{
		None = 0,
		HalfWhite,			// 白く
		HalfBlack,			// 暗く(押せない)
		HalfBlackTap,		// 暗く(押せる)
		Color,				// 色指定
		Dark,				// 暗く
		Blackout,			// 真っ黒
	}

	// サマリー画面の並び
	private const uint	SUMMARY_COLUMNS		= 5;
	/// <summary>
	/// Each cell is 111 units apart.
	/// </summary>
	private const float	SUMMARY_INTERVAL	= 96.0f + 15.0f;
	private const int	DEFAULT_ICON_DEPTH	= 10;

	//-------------------------------------------------
	// ワーク
	//-------------------------------------------------
	private DataListTemp[]	data_		= new DataListTemp[0];
	private uint[]			resId_		= new uint[0];
	/// <summary>
	/// Keyed by entry index; while any position override exists, UpdateVisible skips windowing and
	/// treats every entry as visible.
	/// </summary>
	private Dictionary<uint, Vector2>	posOverride_	= new Dictionary<uint, Vector2>();
	private Dictionary<uint, int>		depthOverride_	= new Dictionary<uint, int>();

	private uint		columns_	= SUMMARY_COLUMNS;
	/// <summary>
	/// The negative y steps each row downward from startPos_.
	/// </summary>
	private Vector2		interval_	= new Vector2(SUMMARY_INTERVAL, -SUMMARY_INTERVAL);
	private Vector2		startPos_	= Vector2.zero;
	private Rect		useRect_	= new Rect();
	private bool		bScroll_	= false;

	private GameObject	scrollView_		= null;
	private GameObject	hitObject_		= null;
	private Vector2		scrollViewPos_	= Vector2.zero;
	private Vector2		scrollPos_		= Vector2.zero;

	private int			iconDepth_		= DEFAULT_ICON_DEPTH;
	private DataListTemp.eButtonType	buttonType_	= DataListTemp.eButtonType.None;
	private bool		bLoginBonus_	= false;
	private int			updateCount_	= 0;

	private uint		visibleBegin_	= 0;
	/// <summary>
	/// The window is half-open, begin inclusive and end exclusive, so equal values mean nothing is
	/// visible.
	/// </summary>
	private uint		visibleEnd_		= 0;	// この番号の手前まで

	//-------------------------------------------------
	// 設定
	//-------------------------------------------------
	// 並びを指定 ( 横の数, 間隔, 先頭の位置, 表示する範囲 )
	public void SetupInfo(uint columns, Vector2 interval, Vector2 startPos, Rect useRect)
	{
		// A column count of 0 becomes 1, so the divisions by columns_ in GetPos and UpdateVisible
		// never divide by zero.
		columns_ = (columns > 0) ? columns : 1;
		interval_ = interval;
		startPos_ = startPos;
		useRect_ = useRect;
		// With scrolling off, UpdateVisible marks every entry visible, so all their textures are
		// requested.
		bScroll_ = false;
		Refresh();
	}

	// サマリー画面の並び ( 横5個, スクロールビューの左上からのY, 表示する範囲 )
	public void SetupInfoSummary(GameObject scrollView, float startOffsetY, Rect useRect, bool bScroll)
	{
		columns_ = SUMMARY_COLUMNS;
		interval_ = new Vector2(SUMMARY_INTERVAL, -SUMMARY_INTERVAL);
		// Centers the five columns: -111 × 4 × 0.5 = -222, so x runs -222, -111, 0, 111, 222.
		startPos_ = new Vector2(-SUMMARY_INTERVAL * (SUMMARY_COLUMNS - 1) * 0.5f, startOffsetY);
		useRect_ = useRect;
		bScroll_ = bScroll;
		scrollView_ = scrollView;
		Refresh();
	}

	public void SetLoginBonus(bool flag)
	{
		bLoginBonus_ = flag;
		Refresh();
	}

	// データを入れ替える
	public void SetDataList(DataListTemp[] data, int iconDepth)
	{
		// Old texture IDs belong to the old entries, so they are released before the arrays are
		// replaced, and the overrides are cleared for the same reason.
		ReleaseResources();
		data_ = (data != null) ? data : new DataListTemp[0];
		resId_ = new uint[data_.Length];
		posOverride_.Clear();
		depthOverride_.Clear();
		iconDepth_ = iconDepth;
		Refresh();
	}

	/// <summary>
	/// This overload sets buttonType_ first and uses the default depth; the int overload leaves
	/// buttonType_ as it was.
	/// </summary>
	public void SetDataList(DataListTemp[] data, DataListTemp.eButtonType buttonType)
	{
		buttonType_ = buttonType;
		SetDataList(data, DEFAULT_ICON_DEPTH);
	}

	// 1件だけ入れ替える ( 範囲外は無視 )
	public void SetDataListOverwrite(DataListTemp data, int index)
	{
		if (index < 0 || index >= data_.Length)
		{
			return;
		}
		// Clearing the slot's ID lets the Refresh below request the new entry's texture, because
		// RequestResources skips slots that already hold an ID.
		ReleaseResource((uint)index);
		data_[index] = data;
		Refresh();
	}

	// スクロールビューと当たり ( 当たりはアイコン全体を覆い、ドラッグでスクロールする )
	public void SetScrollViewAndCollider(GameObject scrollView, GameObject hitObject, Vector2 scrollViewPos, int hitDepth)
	{
		scrollView_ = scrollView;
		hitObject_ = hitObject;
		scrollViewPos_ = scrollViewPos;
		bScroll_ = true;
		if (hitObject_ != null)
		{
			// The drag area is computed from the data present now; SetDataList does not recompute
			// it later.
			Game.Utility.setupDragScrollObject(hitObject_, GetContentRect());
			UIWidget widget = hitObject_.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.depth = hitDepth;
			}
		}
		// Reapplies the stored scroll position so the new view and panel offset agree with it at
		// once.
		SetScrollPos(scrollPos_);
	}

	// スクロール位置 ( 0,0 が先頭 )
	public void SetScrollPos(Vector2 pos)
	{
		scrollPos_ = pos;
		if (scrollView_ != null)
		{
			// The view moves by pos while clipOffset is set to -pos, which keeps the panel's clip
			// region in place as the contents shift.
			scrollView_.transform.localPosition = new Vector3(scrollViewPos_.x + pos.x, scrollViewPos_.y + pos.y, scrollView_.transform.localPosition.z);
			UIPanel panel = scrollView_.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.clipOffset = -pos;
			}
		}
		UpdateNow();
	}

	// スクロールを先頭に戻す
	public void ResetScrollView()
	{
		SetScrollPos(Vector2.zero);
		UIScrollView scroll = (scrollView_ != null) ? scrollView_.GetComponent<UIScrollView>() : null;
		if (scroll != null)
		{
			// UIScrollView.ResetPosition also resets the NGUI scroll view's own state after the
			// position is zeroed.
			scroll.ResetPosition();
		}
	}

	// 位置を個別に指定
	public void SetPos(uint index, Vector2 pos)
	{
		// Indices past the data length are stored but never read.
		posOverride_[index] = pos;
		Refresh();
	}

	// デプスを個別に指定
	public void SetDepth(uint index, int depth)
	{
		depthOverride_[index] = depth;
		Refresh();
	}

	public void ChangeFilter(int index, eFilter filter)
	{
		if (0 <= index && index < data_.Length && data_[index] != null)
		{
			data_[index].filter_ = filter;
			Refresh();
		}
	}

	public void ChangeFavorite(int index, bool favorite)
	{
		if (0 <= index && index < data_.Length && data_[index] != null)
		{
			data_[index].favorite_ = favorite;
			Refresh();
		}
	}

	//-------------------------------------------------
	// 取得
	//-------------------------------------------------
	public uint GetDataCount()							{ return (uint)data_.Length; }
	/// <summary>
	/// An out-of-range index returns null instead of throwing.
	/// </summary>
	public DataListTemp GetData(uint index)				{ return (index < data_.Length) ? data_[index] : null; }
	public bool IsLoginBonus()							{ return bLoginBonus_; }
	public DataListTemp.eButtonType GetButtonType()		{ return buttonType_; }
	public int GetUpdateCount()							{ return updateCount_; }
	public GameObject GetScrollView()					{ return scrollView_; }

	public bool GetFavorite(uint index)
	{
		return (index < data_.Length && data_[index] != null) && data_[index].favorite_;
	}

	// 位置 ( スクロールビューの中の座標 )
	public Vector2 GetPos(uint index)
	{
		Vector2 pos;
		if (posOverride_.TryGetValue(index, out pos))
		{
			return pos;
		}
		// Index 7 with 5 columns is column 2, row 1; in the summary layout that gives x = -222 + 2
		// × 111 = 0 and y = startOffsetY - 111.
		return new Vector2(startPos_.x + interval_.x * (index % columns_), startPos_.y + interval_.y * (index / columns_));
	}

	public int GetDepth(uint index)
	{
		int depth;
		// Overrides win; otherwise the depth from the last SetDataList call is used.
		return depthOverride_.TryGetValue(index, out depth) ? depth : iconDepth_;
	}

	public uint GetResourceUniqueId(long index)
	{
		return (0 <= index && index < resId_.Length) ? resId_[index] : ResourceManager.INVALID_UID;
	}

	// 見えている範囲か
	public bool IsVisible(uint index)
	{
		return visibleBegin_ <= index && index < visibleEnd_;
	}

	// 見えている範囲のページ番号 ( capacity 件で1ページ )
	public void GetPage(ref List<uint> pageList, int capacity)
	{
		// A null list is replaced by a new one, and existing entries are never cleared, so pages
		// from earlier calls remain.
		if (pageList == null)
		{
			pageList = new List<uint>();
		}
		if (capacity <= 0)
		{
			return;
		}
		for (uint i = visibleBegin_; i < visibleEnd_; i++)
		{
			// With visible range 8 to 17 and capacity 10, pages 0 and 1 are added once each.
			uint page = i / (uint)capacity;
			if (!pageList.Contains(page))
			{
				pageList.Add(page);
			}
		}
	}

	// 見えている範囲の画像がすべて読み込み済みか
	public bool IsResourceLoaded()
	{
		for (uint i = visibleBegin_; i < visibleEnd_ && i < resId_.Length; i++)
		{
			// Slots that were never requested (null data or no path) stay INVALID_UID and count as
			// loaded.
			if (resId_[i] != ResourceManager.INVALID_UID && !ResourceManager.isLoaded(resId_[i]))
			{
				return false;
			}
		}
		return true;
	}

	//-------------------------------------------------
	// 更新
	//-------------------------------------------------
	public void Update()
	{
		// Neither Update nor UpdateNow bumps updateCount_; only the data and setting changes do,
		// through Refresh.
		UpdateVisible();
	}

	// すぐに見えている範囲を計算して画像を要求する
	public void UpdateNow()
	{
		UpdateVisible();
	}

	// 画像をすべて解放 ( データは残るので、見えれば読み直す )
	public void AllRelease(bool bForce = false)
	{
		ReleaseResources();
	}

	private void Refresh()
	{
		// Incremented on every change, including login bonus and filter changes, so the display
		// can compare counts to notice an update.
		updateCount_++;
		UpdateVisible();
	}

	// 現在のスクロール量
	private Vector2 GetScrollOffset()
	{
		// While scrolling is live, the real transform position is read, which reflects a drag;
		// otherwise the last value passed to SetScrollPos is used.
		if (scrollView_ != null && bScroll_)
		{
			Vector3 p = scrollView_.transform.localPosition;
			return new Vector2(p.x - scrollViewPos_.x, p.y - scrollViewPos_.y);
		}
		return scrollPos_;
	}

	// 見えている行の範囲 ( 上下1行ずつ余分に読む )
	private void UpdateVisible()
	{
		uint count = (uint)data_.Length;
		visibleBegin_ = 0;
		visibleEnd_ = count;
		// Windowing needs scrolling on, data present, a row step, a usable rect height and no
		// position overrides; if any of these fails, the full range is kept.
		if (bScroll_ && count > 0 && interval_.y != 0.0f && useRect_.height > 0.0f && posOverride_.Count == 0)
		{
			float offsetY = GetScrollOffset().y;
			float step = Mathf.Abs(interval_.y);
			// This rounds up: 12 entries in 5 columns make 3 rows.
			uint rows = (count + columns_ - 1) / columns_;
			int first = int.MaxValue, last = -1;
			for (uint row = 0; row < rows; row++)
			{
				float y = startPos_.y + interval_.y * row + offsetY;
				// A row counts if it lies within one row step of the rect, so rows just off its
				// edge are included.
				if (y + step >= useRect_.yMin && y - step <= useRect_.yMax)
				{
					first = Mathf.Min(first, (int)row);
					last = Mathf.Max(last, (int)row);
				}
			}
			if (last < 0)
			{
				// No row is near the rect, so the range becomes empty and nothing is requested.
				visibleEnd_ = 0;
			}
			else
			{
				// Adds one extra row on each side: with rows 2 to 4 visible, 5 columns and 23
				// entries, begin is 5 and end is min(30, 23) = 23.
				visibleBegin_ = (uint)Mathf.Max(first - 1, 0) * columns_;
				visibleEnd_ = (uint)Mathf.Min((last + 2) * (int)columns_, (int)count);
			}
		}
		RequestResources();
	}

	// 見えている範囲の画像を要求
	private void RequestResources()
	{
		for (uint i = visibleBegin_; i < visibleEnd_; i++)
		{
			// Skips slots that already hold an ID, so repeated updates do not request a texture
			// twice.
			if (resId_[i] != ResourceManager.INVALID_UID || data_[i] == null)
			{
				continue;
			}
			string path = GetResourcePath(data_[i].iconNo_, data_[i].category_);
			// Categories with no image return an empty path and stay INVALID_UID.
			if (!string.IsNullOrEmpty(path))
			{
				resId_[i] = ResourceManager.requestLoad(path, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
			}
		}
	}

	private void ReleaseResource(uint index)
	{
		if (index >= resId_.Length || resId_[index] == ResourceManager.INVALID_UID)
		{
			return;
		}
		ResourceManager.release(resId_[index]);	// by count even when forced: another (a screen's cache) may hold the same texture
		// Marking the slot INVALID_UID again lets a later visible pass reload it.
		resId_[index] = ResourceManager.INVALID_UID;
	}

	private void ReleaseResources()
	{
		for (uint i = 0; i < resId_.Length; i++)
		{
			ReleaseResource(i);
		}
	}

	// アイコン全体を囲む矩形 ( スクロールビューの中の座標 )
	private Rect GetContentRect()
	{
		if (data_.Length == 0)
		{
			// With no data, the display rect is used as the content rect.
			return useRect_;
		}
		// Each cell extends half an interval from its center, and the bounds start from entry 0
		// before growing over every entry.
		float halfX = Mathf.Abs(interval_.x) * 0.5f, halfY = Mathf.Abs(interval_.y) * 0.5f;
		Vector2 first = GetPos(0);
		float xMin = first.x - halfX, xMax = first.x + halfX, yMin = first.y - halfY, yMax = first.y + halfY;
		for (uint i = 0; i < data_.Length; i++)
		{
			Vector2 p = GetPos(i);
			xMin = Mathf.Min(xMin, p.x - halfX);
			xMax = Mathf.Max(xMax, p.x + halfX);
			yMin = Mathf.Min(yMin, p.y - halfY);
			yMax = Mathf.Max(yMax, p.y + halfY);
		}
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}

	//-------------------------------------------------
	// カテゴリと画像
	//-------------------------------------------------
	// ユニークIDからアイコンの種類 ( ユニットは属性の色 )
	public static eCategory GetCategory(ulong uid, int attribute)
	{
		switch (Common.GlobalWork.GetMasterTblUniqueID(uid))
		{
		case Common.GlobalWork.MasterTblUniqueID.Unit:
			// Only attributes 0 to 4 become a colored character; anything else, including -1,
			// becomes QuestionUnit.
			return (0 <= attribute && attribute <= (int)eCategory.CharacterPurple) ? (eCategory)attribute : eCategory.QuestionUnit;
		case Common.GlobalWork.MasterTblUniqueID.Item:		return eCategory.Item;
		case Common.GlobalWork.MasterTblUniqueID.Equip:		return eCategory.Equip;
		case Common.GlobalWork.MasterTblUniqueID.Money:		return eCategory.Money;
		case Common.GlobalWork.MasterTblUniqueID.Hawk:		return eCategory.Hawk;
		case Common.GlobalWork.MasterTblUniqueID.Diamond:	return eCategory.Diamond;
		case Common.GlobalWork.MasterTblUniqueID.Friend:	return eCategory.Friend;
		case Common.GlobalWork.MasterTblUniqueID.Key:		return eCategory.Key;
		}
		// Tables not listed, such as Crystal, Story and Exp, fall through to QuestionItem; Medal
		// and TicketItem are never produced here.
		return eCategory.QuestionItem;
	}

	public static eCategory GetCategory(long uid, int attribute)
	{
		return GetCategory((ulong)uid, attribute);
	}

	// 画像のパス ( 画像がないものは空 )
	public static string GetResourcePath(int iconNo, eCategory category)
	{
		switch (category)
		{
		case eCategory.CharacterRed:
		case eCategory.CharacterBlue:
		case eCategory.CharacterGreen:
		case eCategory.CharacterYellow:
		case eCategory.CharacterPurple:
			// All five colors use the same character image type, so the color has no effect on the
			// path.
			return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, iconNo);
		case eCategory.Item:			return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_ItemPng, iconNo);
		case eCategory.TicketItem:		return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_TicketItemPng, iconNo);
		case eCategory.Equip:
		case eCategory.EquipSacred:		return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, iconNo);
		case eCategory.Money:			return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_MoneyPng, iconNo);
		case eCategory.Hawk:			return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_HawkPng, iconNo);
		case eCategory.Diamond:			return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_DiamondPng, iconNo);
		case eCategory.Friend:			return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_FriendPng, iconNo);
		case eCategory.Key:				return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_KeyPng, iconNo);
		case eCategory.Medal:			return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_MedalPng, iconNo);
		case eCategory.UnitRarity:		return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_UnitRarityPng, iconNo);
		case eCategory.QuestionUnit:
		case eCategory.QuestionEquip:
		// The question categories ignore iconNo and always use image 0.
		case eCategory.QuestionItem:	return GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_QuestionPng, 0);
		}
		// Empty, Remove and _Max have no image, so they get an empty path and no texture is
		// requested.
		return string.Empty;
	}
}
