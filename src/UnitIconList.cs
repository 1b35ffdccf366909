/*
 * Keeps one UnitIcon for each DataList entry the list reports as visible. Each update or UpdateNow
 * first advances the DataList and then calls refresh. When a setting has changed or the DataList's
 * update count differs from the last one seen, refresh discards every icon. In the same pass,
 * refresh creates icons for visible entries that have none and kills icons whose entries are no
 * longer visible. The icons are held in icons_ by data index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイコンリスト(DataList)の表示. DataList が見えていると判断した範囲だけ UnitIcon を作り、
/// 見えなくなったものは消す. DataList の中身が変わったら作り直す.
/// タップと長押しは、アイコンの番号(uint)を付けた UnitIcon.eMessage としてスクリーンに送る.
/// </summary>
public class UnitIconList : BaseObject
{
	private DataList	dataList_		= null;
	private Vector2		iconSize_		= Vector2.zero;
	private GameObject	parent_			= null;		// アイコンを置く親
	private bool		tapEnable_		= false;
	private bool		longPressEnable_= false;
	/// <summary>
	/// Starts at -1, but bRebuild_ starting true already forces the first rebuild.
	/// </summary>
	private int			updateCount_	= -1;		// 表示している DataList の更新回数
	private bool		bRebuild_		= true;
	private Dictionary<uint, UnitIcon>	icons_	= new Dictionary<uint, UnitIcon>();

	//-------------------------------------------------
	// 設定
	//-------------------------------------------------
	public void setParent(GameObject parent)
	{
		parent_ = parent;
		// The parent, size and input flags are read only in createIcon, so any setting change
		// marks existing icons for rebuild.
		bRebuild_ = true;
	}

	public void Setup(DataList dataList, Vector2 iconSize)
	{
		dataList_ = dataList;
		iconSize_ = iconSize;
		bRebuild_ = true;
	}

	// タップ、長押しを受け付けるか
	public void SetupInput(bool tap, bool longPress)
	{
		tapEnable_ = tap;
		longPressEnable_ = longPress;
		bRebuild_ = true;
	}

	// すぐに見えている範囲を反映する
	public void UpdateNow()
	{
		if (dataList_ != null)
		{
			dataList_.UpdateNow();
		}
		refresh();
	}

	//-------------------------------------------------
	// 更新
	//-------------------------------------------------
	public override void update()
	{
		if (dataList_ != null)
		{
			dataList_.Update();
		}
		refresh();
	}

	public override void release()
	{
		clearIcons();
		base.release();
	}

	private void refresh()
	{
		if (dataList_ == null)
		{
			return;
		}
		// After the clear, the loop below recreates the visible icons in this same call, so no
		// frame shows an empty list.
		if (bRebuild_ || updateCount_ != dataList_.GetUpdateCount())
		{
			clearIcons();
			bRebuild_ = false;
			updateCount_ = dataList_.GetUpdateCount();
		}

		uint count = dataList_.GetDataCount();
		for (uint i = 0; i < count; i++)
		{
			UnitIcon icon;
			bool shown = icons_.TryGetValue(i, out icon);
			// SetTexture runs for every visible icon on every refresh, not only for new ones.
			if (dataList_.IsVisible(i))
			{
				if (!shown)
				{
					icon = createIcon(i);
					icons_.Add(i, icon);
				}
				// 読み込みが終われば UnitIcon が画像を貼る
				icon.SetTexture(dataList_.GetResourceUniqueId(i));
			}
			else if (shown)
			{
				// Dropping the entry means the index gets a fresh icon if it becomes visible
				// again.
				icon.requestDead();
				icons_.Remove(i);
			}
		}
	}

	private UnitIcon createIcon(uint index)
	{
		DataListTemp data = dataList_.GetData(index);
		UnitIcon icon = new UnitIcon();
		icon.parentObject = parent_;
		if (tapEnable_)
		{
			icon.SetTapCallback(index);
		}
		if (longPressEnable_)
		{
			icon.SetLongPressCallback(index);
		}
		addObject(icon);

		Vector2 pos = dataList_.GetPos(index);
		icon.setPos(new Vector3(pos.x, pos.y, 0.0f));
		icon.setScale(new Vector3(iconSize_.x, iconSize_.y, 1.0f));
		icon.setDepthVal(dataList_.GetDepth(index));

		// With no data, the icon keeps only its position, scale and depth.
		if (data != null)
		{
			icon.SetCategory(data.category_, dataList_.IsLoginBonus());
			icon.SetRarity(data.rarity_);
			icon.SetMark(data.mark_);
			icon.SetAppend(data.append_);
			icon.SetEquip(data.equip_);
			icon.SetFavorite(data.favorite_);
			icon.SetFilter(data.filter_);
			if (data.upperText_ != null)
			{
				icon.SetUpperText(data.upperText_);
			}
			if (data.underText_ != null)
			{
				icon.SetUnderText(data.underText_);
			}
			icon.SetAttackType(data.attackType_);
			icon.SetBoostFlag(data.boost_);
		}
		return icon;
	}

	private void clearIcons()
	{
		foreach (UnitIcon icon in icons_.Values)
		{
			icon.requestDead();
		}
		icons_.Clear();
	}
}
