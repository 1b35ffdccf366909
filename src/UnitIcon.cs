/*
 * Builds a square unit or item icon from a pooled icon object and keeps it in step with settings
 * changed at any time. Public setters only store a value and raise a matching flag. update() and
 * SetCategoryActive() apply each flagged setting to the child widgets, then clear that flag, so a
 * setting made before the icon is built is applied on an early update. _initialize() takes a clone
 * from the shared unit-frame manager and parents it. initialize() finds the child objects by
 * EUiObject index, wires tap and long-press input, and applies scale, layer and depth. release()
 * returns the clone and any use slot to the manager.
 */
using UnityEngine;

//-----------------------------------------------------
// ユニット、アイテムアイコン
//-----------------------------------------------------
public class UnitIcon : Base2DObject
{
	//-------------------------------------------------
	// ローカル定義
	//-------------------------------------------------
	private class CallbackWork
	{
		/// <summary>
		/// Holds an eMessage value boxed as object; it is handed unchanged to
		/// LongPressInputController as the message sent on input.
		/// </summary>
		public object message_;		// メッセージ
		/// <summary>
		/// Forwarded as given to the input controller together with message_.
		/// </summary>
		public object[] callbackArgs_;	// 引数
		/// <summary>
		/// Starts as Screen, the first enum value; Screen sends to object id 0 and Parent sends to
		/// getParentObjectId().
		/// </summary>
		public eCallbackType callbackType_;
		/// <summary>
		/// Copied into the controller's enable state in initialize and on each update where
		/// bSetInputCallback_ is raised.
		/// </summary>
		public bool enable_ = true;
	}

	/// <summary>
	/// Chooses the receiver id given to the input controller: Screen gives 0, Parent gives this
	/// icon's parent object id.
	/// </summary>
	public enum eCallbackType
	{
		Screen = 0,	//画面
		Parent,
	}

	/// <summary>
	/// Stored in CallbackWork.message_ to tell tap from long press.
	/// </summary>
	public enum eMessage
	{
		OnTap = 0,
		OnLongPress,
	};

	/// <summary>
	/// Built by casting unit.attackType or species4 straight to this enum, so a value outside 40–44
	/// has no named member. In SetCategoryActive such a value, or None, hides the IconAttackType
	/// sprite.
	/// </summary>
	public enum eAttackType
	{
		None = 0,
		Type1 = 40,
		Type2 = 41,
		Type3 = 42,
		Type4 = 43,
		Type5 = 44,
	}

	//ＲｗＲｗでのウインドウサイズ
	public static Vector3 sizeNormal = new Vector3(96.0f, 96.0f, 1.0f);

	//アビリティアイコンリソース生成用
	private static readonly string[] szUiObjectName =
	{
		"UI_unit_plate_ef",
		"UI_unit_000",
		"UI_unit_plate_01_bg",
		"UI_unit_plate_01",
		"UI_unit_obi/unit_obi",
		"UI_unit_rarity_icon/rarity_icon",
		"UI_unit_text/unit_text",
		"UI_item_text/item_text_02",
		"UI_lv_text/lv_text",
		"UI_item_text/item_text_01",
		"UI_new_text/text_new",
		"UI_unit_sohbi_mark",
		"UI_unit_sohbi_mark/sohbi_mark",
		"UI_unit_sohbi_mark/sohbi_mark_1",
		"UI_unit_okiniiri_mark",
		"UI_unit_tone",
		"UI_unit_bach_mark/bach_mark",
		"ranking-buff",
		"chara-card_type",
	};

	/// <summary>
	/// Each value is an index into szUiObjectName, so the two must stay in the same order. For
	/// example IconUpperText (6) is "UI_unit_text/unit_text" and IconUnderText2 (9) is
	/// "UI_item_text/item_text_01". Max equals the 19 entries of the array.
	/// </summary>
	private enum EUiObject
	{
		IconPlateEffect = 0,
		IconTexture,
		IconBg,
		IconFrame,
		IconMark,
		IconRarity,
		IconUpperText,
		IconUpperNumText,
		IconUnderText,
		IconUnderText2,
		IconNewText,
		IconEquip,
		IconEquip00,
		IconEquip01,
		IconFavorite,
		IconFilter,
		IconBadge,
		IconBoost,
		IconAttackType,
		Max,
	};

	//-------------------------------------------------
	// 変数
	//-------------------------------------------------
	private UITexture	uiTexture_;		//テクスチャ
	private UISprite	uiSpriteBg_;	//背景
	private UISprite	uiSpriteFrame_;	//フレーム
	private UISprite	uiSpriteMark_;	//マーク
	private UISprite	uiSpriteRarity_;	//レア度
	/// <summary>
	/// Sprite on the IconBadge object; its spriteName is chosen from iconAppend_.
	/// </summary>
	private UISprite	uiSpriteAppend_; //追加アイコン

	/// <summary>
	/// 0 means no texture; SetTexture returns at once when given the id already held here.
	/// </summary>
	private uint textureResourceId_ = 0;

	/// <summary>
	/// Raised only when SetEffect changes the value; update then shows or hides IconPlateEffect
	/// once.
	/// </summary>
	private bool bChangeEffect_ = false;
	private bool bSetEffect_ = false;

	/// <summary>
	/// Stays true while the texture resource is not loaded, so update retries the lookup every
	/// frame until it succeeds.
	/// </summary>
	private bool bSetTexture_ = false;
	/// <summary>
	/// Each of these flags marks one pending setting. update or SetCategoryActive clears it after
	/// applying that setting.
	/// </summary>
	private bool bSetCategory_ = false;
	private bool bSetMark_ = false;
	private bool bSetAppend_ = false;
	private bool bSetRarity_ = false;
	private bool bSetText_ = false;
	private bool bSetEquip_ = false;
	private bool bSetFavorite_ = false;
	private bool bSetFilter_ = false;
	private bool bSetBadge_ = false;
	private bool bSetBoost_ = false;
	private bool bSetTextColor_ = false;
	private bool bAttackType_ = false;

	/// <summary>
	/// When null, the clone is parented under the unit-frame manager's object 0 and a use slot is
	/// reserved; it must be set before _initialize and initialize to take effect.
	/// </summary>
	private GameObject parentObject_;
	/// <summary>
	/// For Equip, EquipSacred, Item and TicketItem this swaps which upper and under labels are
	/// shown.
	/// </summary>
	private bool isLoginBonus_ = false;

	/// <summary>
	/// Starts at _Max, which falls to the default branches: item background and frame, no rarity,
	/// and all texts hidden.
	/// </summary>
	private DataList.eCategory	iconCategory_ = DataList.eCategory._Max;
	private DataList.eMarkType	iconMark_;
	private DataList.eAppendType iconAppend_;
	private int iconRarity_;
	private string[] upperText_;
	private string[] newText_;
	private string[] underText_;
	/// <summary>
	/// Index into the matching text array; an index past the end shows an empty label instead of
	/// failing.
	/// </summary>
	private int textUpperCounter_ = 0;
	private int textNewCounter_ = 0;
	private int textUnderCounter_ = 0;
	/// <summary>
	/// Above 0 shows the equip group; 1 shows the first mark and 2 or more shows both.
	/// </summary>
	private int iconEquipCount_;
	private bool iconFavorite_;
	private bool iconBoost_ = false;
	private DataList.eFilter iconFilter_;
	/// <summary>
	/// Only read when iconFilter_ is eFilter.Color, where it becomes the overlay colour directly.
	/// </summary>
	private Color filterColor_ = Color.clear;

	/// <summary>
	/// Raised by the callback setters; initialize or the next update pushes callbacks into
	/// longPress_ and then clears it.
	/// </summary>
	private bool bSetInputCallback_ = false;
	/// <summary>
	/// Created in initialize when callbacks exist by then, otherwise created lazily by update.
	/// </summary>
	private LongPressInputController longPress_ = null;
	private CallbackWork callbackTap_ = null;
	private CallbackWork callbackLongPress_ = null;

	private eAttackType attackType_ = eAttackType.None;

	private Color textColor_ = Color.white;

	//強制デプス
	private int setDepth_ = -1;
	/// <summary>
	/// Lowest widget depth under the icon, measured in initialize and moved by each depth shift;
	/// setDepthVal uses it as the reference.
	/// </summary>
	private int backDepth_ = 0;
	/// <summary>
	/// Amount every widget depth is raised by on the next addDepthVal() pass.
	/// </summary>
	private int addDepth_ = 0;
	/// <summary>
	/// Flag for a pending absolute depth request; it is kept set until the game object exists.
	/// </summary>
	private bool bSetDepthFlg_ = false;
	private bool bAddDepthFlg_ = false;

	/// <summary>
	/// Use slot taken from the unit-frame manager in initialize when parentObject_ is null, and
	/// returned in release.
	/// </summary>
	private UnitFrameManageObject.UseWork useWork_ = null;

	/// <summary>
	/// Pooled icon clone that acts as this object's root; it is handed back to the manager in
	/// release.
	/// </summary>
	private GameObject cloneRootObject_;

	/// <summary>
	/// Remembered so initialize can apply the requested active state again after building the icon.
	/// </summary>
	private bool bActiveFlag_ = true;


	/// <summary>
	/// When set before initialize, every child widget gets a UIColorReference that points at this
	/// widget.
	/// </summary>
	private UIWidget colorRefWidget_;
	/// <summary>
	/// Original colours of the child widgets, recorded in initialize so release can put them back.
	/// </summary>
	private DefaultColor[] defaultColorList_;
	/// <summary>
	/// One entry per child widget: the widget, the UIColorReference added to it, and its colour
	/// before that.
	/// </summary>
	private struct DefaultColor
	{
		public UIWidget widget;
		public	UIColorReference colorRef;
		public	Color color;
	}

	//-------------------------------------------------
	// 攻撃タイプ
	//-------------------------------------------------
	public static eAttackType GetAttackType(INetReqMypages_getAsyncMypageData.SUnit unit)
	{
		// A null unit maps to None, which hides the attack-type sprite.
		if(unit == null) return eAttackType.None;
		return (eAttackType)unit.attackType;
	}

	public static eAttackType GetAttackType(MessageData.UnitMaster unit)
	{
		if(unit == null) return eAttackType.None;
		// Master data keeps the attack type in species4; the raw number is cast without a range
		// check.
		return (eAttackType)unit.species4;
	}

	public static eAttackType GetAttackType(INetReqQuests_decideQuest.SBattleUnit unit)
	{
		if(unit == null) return eAttackType.None;
		// Battle units use species4 in the same way as master data.
		return (eAttackType)unit.species4;
	}

	//-------------------------------------------------
	// 画像
	//-------------------------------------------------
	public void SetTexture(uint textureResourceId)
	{
		// Ends early for the same id; because the field starts at 0, SetTexture(0) on a new icon
		// does nothing at all.
		if( textureResourceId == this.textureResourceId_ )
		{
			return;
		}
		this.textureResourceId_ = textureResourceId;
		// A nonzero id is applied at once when the resource is already loaded; otherwise
		// bSetTexture_ stays raised and update retries.
		if( this.textureResourceId_ != 0 )
		{
			this.bSetTexture_ = true;
			if( this.uiTexture_ )
			{


				// Shows the texture object before any load check, so it is visible even while the
				// image is pending.
				setManageObjectVisible( (int)EUiObject.IconTexture, true);

				// 無ければ無くても良い
				if( ResourceManager.isLoaded( this.textureResourceId_ ) )
				{
					this.uiTexture_.mainTexture = ResourceManager.getTexture( this.textureResourceId_ );
					// Loaded now, so update does not need to retry.
					this.bSetTexture_ = false;
				}
			}

			// Not loaded yet: the previous image is cleared so it does not stay on screen until
			// the new one arrives.
			if( this.bSetTexture_ && this.uiTexture_)
			{
				this.uiTexture_.mainTexture = null;
			}
		}
		else if( this.uiTexture_ )
		{
			// Id 0 removes the current texture.
			this.uiTexture_.mainTexture = null;
		}
	}

	//-------------------------------------------------
	// カテゴリ
	//-------------------------------------------------
	public void SetCategory(DataList.eCategory category, bool isLoginBonus = false)
	{
		// update picks the background, frame and badge colour from this. The rarity, text, equip
		// and favourite layouts for the new category are redone only when their own setters have
		// raised their flags as well.
		this.iconCategory_ = category;
		this.isLoginBonus_ = isLoginBonus;
		this.bSetCategory_ = true;
	}

	//-------------------------------------------------
	// エフェクト有無
	//-------------------------------------------------
	public void SetEffect(bool bFlag)
	{
		// Only a real change raises bChangeEffect_. initialize resets both flags to false, so a
		// call made before initialize is dropped.
		if( bFlag != this.bSetEffect_ )
		{
			this.bSetEffect_ = bFlag;
			this.bChangeEffect_ = true;
		}
	}

	//-------------------------------------------------
	// マーク
	//-------------------------------------------------
	public void SetMark(DataList.eMarkType mark)
	{
		// initialize also raises bSetMark_, so whatever iconMark_ holds is applied on the first
		// update.
		this.iconMark_ = mark;
		this.bSetMark_ = true;
	}

	//-------------------------------------------------
	// 追加アイコン
	//-------------------------------------------------
	public void SetAppend(DataList.eAppendType append)
	{
		// Same as the mark: initialize forces one application of the stored value.
		this.iconAppend_ = append;
		this.bSetAppend_ = true;
	}

	//-------------------------------------------------
	// レアリティ
	//-------------------------------------------------
	public void SetRarity(int rarity)
	{
		// In SetCategoryActive, 1–5 select their own sprite and every other value, including 0,
		// gets "icon_rare6-7". It is shown only for character and equip categories.
		this.iconRarity_ = rarity;
		this.bSetRarity_ = true;
	}

	//-------------------------------------------------
	// 上部文字列
	//-------------------------------------------------
	public void SetUpperText(string text)
	{
		// Wraps the string into a one-element array while leaving textUpperCounter_ unchanged.
		// After SetUpperTextCount(1), SetUpperText("A") shows an empty label, since index 1 is
		// past a length of 1.
		this.upperText_ = new string[1];
		this.upperText_[0] = text;
		bSetText_ = true;
	}
	public void SetUpperText(string[] text)
	{
		// The caller's array is stored by reference, so later edits to it show on the next text
		// refresh.
		this.upperText_ = text;
		bSetText_ = true;
	}
	public void SetUpperTextCount(int counter)
	{
		// Negative counts are ignored. With {"Lv1","Lv2"} a count of 1 shows "Lv2".
		if(counter >= 0)
		{
			this.textUpperCounter_ = counter;
			bSetText_ = true;
		}
	}

	//-------------------------------------------------
	// 新着文字列
	//-------------------------------------------------
	public void SetNewText(string text)
	{
		// Same one-element wrapping as SetUpperText; textNewCounter_ is kept.
		this.newText_ = new string[1];
		this.newText_[0] = text;
		bSetText_ = true;
	}
	public void SetNewText(string[] text)
	{
		// Stored by reference, like the upper text.
		this.newText_ = text;
		bSetText_ = true;
	}
	public void SetNewTextCount(int counter)
	{
		// Negative values leave the previous index in place.
		if(counter >= 0)
		{
			this.textNewCounter_ = counter;
			bSetText_ = true;
		}
	}

	//-------------------------------------------------
	// 下部文字
	//-------------------------------------------------
	public void SetUnderText(string text)
	{
		// Same one-element wrapping; textUnderCounter_ is kept.
		this.underText_ = new string[1];
		this.underText_[0] = text;
		bSetText_ = true;
	}
	public void SetUnderText(string[] text)
	{
		// Stored by reference.
		this.underText_ = text;
		bSetText_ = true;
	}
	public void SetUnderTextCount(int counter)
	{
		// Negative values leave the previous index in place.
		if(counter >= 0)
		{
			this.textUnderCounter_ = counter;
			bSetText_ = true;
		}
	}

	//-------------------------------------------------
	// 装備
	//-------------------------------------------------
	public void SetEquip(int count)
	{
		// Shown only for character, Equip, EquipSacred and Item categories.
		this.iconEquipCount_ = count;
		this.bSetEquip_ = true;
	}

	//-------------------------------------------------
	// お気に入り
	//-------------------------------------------------
	public void SetFavorite(bool bFlag)
	{
		// Only character categories show the favourite mark.
		this.iconFavorite_ = bFlag;
		this.bSetFavorite_ = true;
	}

	//-------------------------------------------------
	// フィルター
	//-------------------------------------------------
	public void SetFilter(DataList.eFilter filter)
	{
		// Besides tinting, the filter also sets tap enable in SetCategoryActive: HalfBlack turns
		// tap off, while None, HalfWhite and HalfBlackTap turn it on.
		this.iconFilter_ = filter;
		this.bSetFilter_ = true;
	}
	public void SetFilterColor(Color color)
	{
		// Switches to Color mode, which neither enables nor disables tapping.
		this.iconFilter_ = DataList.eFilter.Color;
		this.filterColor_ = color;
		this.bSetFilter_ = true;
	}

	//-------------------------------------------------
	// バフ
	//-------------------------------------------------
	public void SetBoostFlag(bool bFlag)
	{
		// Sets the boost state directly from the caller's data instead of asking GameManager.
		this.iconBoost_ = bFlag;
		this.bSetBoost_ = true;
	}
	public void SetBoost(ulong unitId)
	{
		// Asks GameManager whether this unit currently has a boost.
		this.iconBoost_ = GameManager.isNowBoostUnit(unitId);
		this.bSetBoost_ = true;
	}

	//-------------------------------------------------
	// 文字色
	//-------------------------------------------------
	public void SetTextColor(Color color)
	{
		this.textColor_ = color;
		this.bSetTextColor_ = true;
	}

	//-------------------------------------------------
	// アイコン暗色設定
	//-------------------------------------------------
	public void SetToneDown( float grayscale )
	{
		// Darkness is the inverse of grayscale. With grayscale 0.25 the overlay is black at alpha
		// 0.75 and the text is rgb 0.25 at full alpha; with 1.0 the overlay is fully clear and the
		// text is white.
		SetFilterColor(new Color(0,0,0, 1.0f - grayscale));
		SetTextColor(new Color( grayscale, grayscale, grayscale));
	}

	//-------------------------------------------------
	// 攻撃タイプ
	//-------------------------------------------------
	public void SetAttackType(eAttackType attackType)
	{
		// Applied in SetCategoryActive, where values outside Type1–Type5 hide the sprite.
		this.bAttackType_ = true;
		this.attackType_ = attackType;
	}

	//-------------------------------------------------
	// ユニットアイコンの簡単設定
	//-------------------------------------------------
	public void SetUnitData(INetReqMypages_getAsyncMypageData.SUnit unit, string textUpper, string textUnder, bool lv = true)
	{
		// With lv set and no textUnder given, the level text from GameManager fills the under
		// label. With lv false and no textUnder, the earlier underText_ stays in use.
		if(lv && string.IsNullOrEmpty(textUnder) == true)
		{
			this.underText_ = new string[1];
			this.underText_[0] = GameManager.getLvText(unit);
		}

		// An empty textUpper leaves upperText_ as it was, which may still be null; it is set again
		// either way so the text refresh runs.
		if(string.IsNullOrEmpty(textUpper) == false)
		{
			this.upperText_ = new string[1];
			this.upperText_[0] = textUpper;
		}
		SetUpperText(this.upperText_);

		if(string.IsNullOrEmpty(textUnder) == false)
		{
			this.underText_ = new string[1];
			this.underText_[0] = textUnder;
		}

		SetUnderText(this.underText_);
		// The unit's attribute number is cast straight to a category, which selects the frame and
		// the layout.
		SetCategory((DataList.eCategory)unit.attribute );
		SetRarity(unit.rarity);
		bSetText_ = true;
		// Boost comes from GameManager's lookup by unit id, not from the unit data.
		SetBoost(unit.unit_id);
		SetAttackType(GetAttackType(unit));
	}

	public void SetUnitData(MessageData.UnitMaster unit)
	{
		// Master data has no text, so the upper and under arrays from earlier calls are kept and
		// only flagged again.
		SetUpperText(this.upperText_);
		SetUnderText(this.underText_);
		SetCategory((DataList.eCategory)unit.attribute );
		SetRarity(unit.rarity);
		bSetText_ = true;
		SetBoost(unit.unit_id);
		SetAttackType(GetAttackType(unit));
	}

	public void SetUnitData(ulong unitId)
	{
		// Looks up master data by id and hands it to the overload above.
		MessageData.UnitMaster data = GameManager.getUnitMaster(unitId);
		SetUnitData(data);
	}

	public void SetUnitData(INetReqMypages_getAsyncMypageData.SUnit unit, string[] textUpper, string[] textUnder)
	{
		// A null under array means the level text is shown; a non-null one replaces it below.
		if(textUnder == null)
		{
			this.underText_ = new string[1];
			this.underText_[0] = GameManager.getLvText(unit);
		}

		if(textUpper != null)
		{
			// Stored by reference; a null textUpper keeps the previous upper text.
			this.upperText_ = textUpper;
		}
		SetUpperText(this.upperText_);

		if(textUnder != null)
		{
			this.underText_ = textUnder;
		}

		SetUnderText(this.underText_);
		SetCategory((DataList.eCategory)unit.attribute );
		SetRarity(unit.rarity);
		bSetText_ = true;
		SetBoost(unit.unit_id);
		SetAttackType(GetAttackType(unit));
	}

	public void SetUnitData(INetReqQuests_decideQuest.SPartyUnit unit, string textUpper, string textUnder)
	{
		// Unlike the SUnit overload there is no lv switch here: an empty textUnder always gives
		// the level text.
		if(string.IsNullOrEmpty(textUnder) == true)
		{
			this.underText_ = new string[1];
			this.underText_[0] = GameManager.getLvText(unit);
		}

		if(string.IsNullOrEmpty(textUpper) == false)
		{
			this.upperText_ = new string[1];
			this.upperText_[0] = textUpper;
		}
		SetUpperText(this.upperText_);

		if(string.IsNullOrEmpty(textUnder) == false)
		{
			this.underText_ = new string[1];
			this.underText_[0] = textUnder;
		}

		SetUnderText(this.underText_);
		// Category, rarity and attack type come from the nested unit record, not from the party
		// entry itself.
		SetCategory((DataList.eCategory)unit.unit.attribute );
		SetRarity(unit.unit.rarity);
		bSetText_ = true;
		// Uses the boost flag carried in the party data rather than a GameManager lookup.
		SetBoostFlag(unit.unit.boost_flag);
		SetAttackType(GetAttackType(unit.unit));
	}

	public void SetUnitData(INetReqQuests_decideQuest.SPartyUnit unit, string[] textUpper, string[] textUnder)
	{
		// Array variant for party units; null under text falls back to the level text.
		if(textUnder == null)
		{
			this.underText_ = new string[1];
			this.underText_[0] = GameManager.getLvText(unit);
		}

		if(textUpper != null)
		{
			this.upperText_ = textUpper;
		}
		SetUpperText(this.upperText_);

		if(textUnder != null)
		{
			this.underText_ = textUnder;
		}

		SetUnderText(this.underText_);
		SetCategory((DataList.eCategory)unit.unit.attribute );
		SetRarity(unit.unit.rarity);
		bSetText_ = true;
		SetBoostFlag(unit.unit.boost_flag);
		SetAttackType(GetAttackType(unit.unit));
	}

	//-------------------------------------------------
	// 自分を管理しているゲームオブジェクト
	//-------------------------------------------------
	public GameObject parentObject
	{
		// Read by _initialize to choose the clone's parent and by initialize to decide whether to
		// take a use slot.
		get { return this.parentObject_; }
		set { this.parentObject_ = value; }
	}

	//-------------------------------------------------
	// タップしたときのコールバック設定
	//-------------------------------------------------
	public void SetTapCallback(params object[] callbackArgs)
	{
		// Replaces any earlier tap callback, which resets the type to Screen and enable to true.
		// initialize or the next update passes it to the input controller.
		CallbackWork callbackInfo = new CallbackWork();
		callbackInfo.message_ = eMessage.OnTap;
		callbackInfo.callbackArgs_ = callbackArgs;
		this.callbackTap_ = callbackInfo;
		bSetInputCallback_ = true;
	}
	public void SetTapCallbackType(eCallbackType type)
	{
		// Requires SetTapCallback first, since callbackTap_ is used without a null check. It does
		// not raise bSetInputCallback_, so the new type reaches the controller only on the next
		// flagged refresh.
		this.callbackTap_.callbackType_ = type;
	}
	public void SetTapEnable(bool enable)
	{
		// Without a tap callback there is nothing to enable or disable, so the call is ignored.
		if(this.callbackTap_ == null)
			return;

		this.callbackTap_.enable_ = enable;
		// Raises the flag so update pushes the new enable state to longPress_.
		this.bSetInputCallback_ = true;
	}

	//-------------------------------------------------
	// ロングタップ用コールバック設定
	//-------------------------------------------------
	public void SetLongPressCallback(params object[] callbackArgs)
	{
		// Replaces any earlier long-press callback, which resets the type to Screen and enable to
		// true.
		CallbackWork callbackInfo = new CallbackWork();
		callbackInfo.message_ = eMessage.OnLongPress;
		callbackInfo.callbackArgs_ = callbackArgs;;
		this.callbackLongPress_ = callbackInfo;
		bSetInputCallback_ = true;
	}
	public void SetLongPressCallbackType(eCallbackType type)
	{
		// Requires SetLongPressCallback first. Like SetTapCallbackType, it does not raise the
		// refresh flag itself.
		this.callbackLongPress_.callbackType_ = type;
	}
	public void SetLongPressEnable(bool enable)
	{
		// Ignored when no long-press callback has been set.
		if(this.callbackLongPress_ == null)
			return;

		this.callbackLongPress_.enable_ = enable;
		this.bSetInputCallback_ = true;
	}


	/// <summary>
	/// Read in initialize to attach colour references and in release to undo them.
	/// </summary>
	public	UIWidget colorRefWidget
	{
		get
		{
			return colorRefWidget_;
		}
		set
		{
			colorRefWidget_ = value;
		}
	}

	//-------------------------------------------------
	// アクティブフラグ
	//-------------------------------------------------
	public override void setActiveFlag(bool bFlag)
	{
		// Kept so the final step of initialize can apply the same state again after building the
		// icon.
		bActiveFlag_ = bFlag;
		base.setActiveFlag(bFlag);
	}


	//-------------------------------------------------
	// 初期化
	//-------------------------------------------------
	public override void initialize()
	{
		//UIオブジェクト生成
		setupManageObjectsWithPath(szUiObjectName);
		// The icon root takes its layer from its parent, so it renders with the same camera.
		getGameObject().layer = getGameObject().transform.parent.gameObject.layer;

		// The pooled object may have a leftover transform, so it is reset to the parent's origin,
		// no rotation and unit scale.
		Transform trans = pUsedObject_.transform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;

		UnitFrameManageObject uf = GameManager.getScreenResident().getUnitFrame();

		// Only icons under the manager's default parent reserve a use slot; release gives it back.
		if( this.parentObject_ == null )
		{
			useWork_ = uf.UseStart();
		}


		GameObject runtimeObject;
		runtimeObject = getManageGameObject((int)EUiObject.IconPlateEffect);
		// Building the icon discards any pending effect change, so the plate effect is not shown
		// until SetEffect(true) is called afterwards.
		this.bSetEffect_ = false;
		this.bChangeEffect_ = false;
		runtimeObject = getManageGameObject((int)EUiObject.IconTexture);
		this.uiTexture_ = runtimeObject.GetComponent<UITexture>();
		runtimeObject = getManageGameObject((int)EUiObject.IconBg);
		this.uiSpriteBg_ = runtimeObject.GetComponent<UISprite>();
		// Callbacks set before initialize get an input controller on the background object now.
		// Without them, the else branch shrinks and disables the collider so the icon does not
		// catch touches.
		if(this.bSetInputCallback_)
		{
			//タップ範囲を追加
			this.longPress_ = new LongPressInputController();
			if(this.callbackTap_ != null)
			{
				this.longPress_.SetTapCallback(this.callbackTap_.message_, this.callbackTap_.callbackArgs_);
				// Screen routes input to object id 0 and Parent to this icon's parent object id.
				this.longPress_.SetTapCallbackObject(this.callbackTap_.callbackType_ == eCallbackType.Screen ?
					0 : this.getParentObjectId());
			}
			if(this.callbackLongPress_ != null)
			{
				this.longPress_.SetLongPressCallback(this.callbackLongPress_.message_, this.callbackLongPress_.callbackArgs_);
				this.longPress_.SetLongPressCallbackObject(this.callbackLongPress_.callbackType_ == eCallbackType.Screen ?
					0 : this.getParentObjectId());
			}

			uint key = addObject(this.longPress_, runtimeObject);
			// The controller is added on IconBg and initialized at once, and only then are the
			// stored enable states applied to it.
			SystemManager.getCurrentScreen().initializeImmediate(key);
			if(this.callbackTap_ != null)
			{
				this.longPress_.SetTapEnable(this.callbackTap_.enable_);
			}
			if(this.callbackLongPress_ != null)
			{
				this.longPress_.SetLongPressEnable(this.callbackLongPress_.enable_);
			}
			// Cleared so the next update does not push the same callbacks again.
			this.bSetInputCallback_ = false;
		}
		else
		{
			GameObject collider = getManageGameObject((int)EUiObject.IconBg);
			BoxCollider bc = collider.GetComponent<BoxCollider>();

			if(bc != null)
			{
				// A zero-size, disabled collider stops the background from receiving taps.
				bc.size = Vector3.zero;
				bc.enabled = false;
			}
		}


		runtimeObject = getManageGameObject((int)EUiObject.IconFrame);
		this.uiSpriteFrame_ = runtimeObject.GetComponent<UISprite>();
		runtimeObject = getManageGameObject((int)EUiObject.IconMark);
		this.uiSpriteMark_ = runtimeObject.GetComponent<UISprite>();
		// Forces the first update to apply the stored mark, even if SetMark was never called.
		this.bSetMark_ = true;
		runtimeObject = getManageGameObject((int)EUiObject.IconRarity);
		this.uiSpriteRarity_ = runtimeObject.GetComponent<UISprite>();
		// Forces SetCategoryActive to apply rarity on the first update.
		this.bSetRarity_ = true;

		runtimeObject = getManageGameObject((int)EUiObject.IconUpperText);

		runtimeObject = getManageGameObject((int)EUiObject.IconUpperNumText);
		runtimeObject = getManageGameObject((int)EUiObject.IconUnderText);
		runtimeObject = getManageGameObject((int)EUiObject.IconUnderText2);
		runtimeObject = getManageGameObject((int)EUiObject.IconNewText);

		runtimeObject = getManageGameObject((int)EUiObject.IconEquip);

		runtimeObject = getManageGameObject((int)EUiObject.IconFavorite);

		runtimeObject = getManageGameObject((int)EUiObject.IconFilter);
		// The filter starts hidden; its "tone_updown" widget is preset to white with alpha 180 of
		// 255, roughly 70% opaque.
		setManageObjectVisible((int)EUiObject.IconFilter, false);
		GameObject filterObject_ = Utility.getGameObject( getManageGameObject((int)EUiObject.IconFilter), "tone_updown" );
		filterObject_.GetComponent<UIWidget>().color = new Color32(255, 255, 255,180);

		runtimeObject = getManageGameObject((int)EUiObject.IconBadge);
		this.uiSpriteAppend_ = runtimeObject.GetComponent<UISprite>();
		// Forces the first update to apply the stored badge type.
		this.bSetAppend_ = true;

		runtimeObject = getManageGameObject((int)EUiObject.IconBoost);
		// The overload without an index is called with false before IconBg alone is made visible
		// again; the other parts are shown as update applies each setting.
		setManageObjectVisible(false);

		setManageObjectVisible((int)EUiObject.IconBg, true);


		// The manager's default icon scale is used only when the caller has not already set a
		// scale.
		if( bSetScale_ == false )
		{
			//スケール設定
			setScale(uf.defaultIconScale);
		}

		base.initialize();

		// Runs after base.initialize so every child, including any added during it, takes the
		// parent's layer.
		Utility.changeLayer( getGameObject(), getGameObject().transform.parent.gameObject.layer );

		UIWidget[] widgets = getGameObject().GetComponentsInChildren<UIWidget>(true);
		// Start value high enough that any real depth wins. With widget depths 3, 5 and 8,
		// backDepth_ becomes 3; with no widgets it stays 10000000.
		int minDepth = 10000000;
		for (int i = 0; i < widgets.Length; i++) {
			minDepth = Mathf.Min(minDepth, widgets[i].depth);
		}
		this.backDepth_ = minDepth;

		// Depth requests made before the object existed are applied here; absolute depth goes
		// first, since it works through the add path.
		if( this.bSetDepthFlg_ == true )
		{
			this.setDepthVal();
		}
		if( this.bAddDepthFlg_ == true )
		{
			this.addDepthVal();
		}

		if( colorRefWidget_ != null )
		{
			// Every child widget, including inactive ones, is tied to colorRefWidget_, and its own
			// colour is recorded first so release can restore it.
			UIWidget[] widgetList = getGameObject().GetComponentsInChildren<UIWidget>(true);
			defaultColorList_ = new DefaultColor[widgetList.Length];
			for( int i = 0; i < widgetList.Length; i++ )
			{
				defaultColorList_[i].widget = widgetList[i];
				defaultColorList_[i].color = widgetList[i].color;
				defaultColorList_[i].colorRef = Utility.getOrAddComponent<UIColorReference>( widgetList[i].gameObject );
				defaultColorList_[i].colorRef.referencesWidget = colorRefWidget_;
			}
		}

		// Applies the requested active state after building, so changes made during initialize do
		// not override it.
		base.setActiveFlag(bActiveFlag_);
	}

	public override void _initialize()
	{
		// Without an explicit parent the clone goes under the manager's first managed object.
		UnitFrameManageObject uf = GameManager.getScreenResident().getUnitFrame();

		GameObject parentObject;
		if( this.parentObject_ == null )
		{
			parentObject = uf.getManageGameObject(0);
		}
		else
		{
			parentObject = this.parentObject_;
		}

		// The icon hierarchy is a pooled clone from the unit-frame manager, made the root before
		// base._initialize runs.
		cloneRootObject_ = uf.CreateIconObject();
		Utility.setGameObjectHierarchyParent( cloneRootObject_, parentObject );
		setRootGameObject( cloneRootObject_ );

		base._initialize();

	}

	//-------------------------------------------------
	// アイコン色設定
	//-------------------------------------------------
	private void SetIconColor()
	{
		// カテゴリによる色分け
		Color col = Color.white;
		// The badge colour and depth are set relative to the filter overlay's widget.
		GameObject filterObject_ = Utility.getGameObject( getManageGameObject((int)EUiObject.IconFilter), "tone_updown" );
		UIWidget filterWidget_ = filterObject_.GetComponent<UIWidget>();

		int depth = filterWidget_.depth;
		// By default the attack-type sprite sits one depth below the overlay, so the overlay draws
		// over it.
		int bgdepth = depth - 1;

		switch( this.iconCategory_ )
		{
			// Only the five character categories get a tint; every other category leaves the
			// colour white.
			case DataList.eCategory.CharacterRed:		col = new Color32(240,  0,  0,255); break;
			case DataList.eCategory.CharacterBlue:		col = new Color32(  0,200,255,255); break;
			case DataList.eCategory.CharacterGreen:		col = new Color32(  0,200, 50,255); break;
			case DataList.eCategory.CharacterPurple:	col = new Color32(230,  0,255,255); break;
			case DataList.eCategory.CharacterYellow:	col = new Color32(255,230,  0,255); break;
		}

		// フィルター
		switch( this.iconFilter_ )
		{
			case DataList.eFilter.None:
			break;
			case DataList.eFilter.HalfWhite:
				// Lightens toward white: blue (0, 0.78, 1) plus 0.9, clamped at 1, becomes (0.9,
				// 1, 1).
				float color = 0.9f;
				col.r = Mathf.Min( col.r + color, 1.0f );
				col.g = Mathf.Min( col.g + color, 1.0f );
				col.b = Mathf.Min( col.b + color, 1.0f );
				break;
			case DataList.eFilter.HalfBlack:
				float dark = 0.3f;
				// Darkens to 30%: red at 240/255, about 0.94, becomes about 0.28. The sprite then
				// moves one depth above the overlay.
				col.r = Mathf.Min( col.r * dark, 1.0f );
				col.g = Mathf.Min( col.g * dark, 1.0f );
				col.b = Mathf.Min( col.b * dark, 1.0f );
				bgdepth = depth + 1;
				break;
			case DataList.eFilter.HalfBlackTap:
				float halfDark = 0.5f;
				// Darkens to 50% and, like HalfBlack, moves the sprite above the overlay.
				col.r = Mathf.Min( col.r * halfDark, 1.0f );
				col.g = Mathf.Min( col.g * halfDark, 1.0f );
				col.b = Mathf.Min( col.b * halfDark, 1.0f );
				bgdepth = depth + 1;
				break;
			// Color mode leaves the category tint as it is and keeps the sprite below the overlay.
			case DataList.eFilter.Color:
				break;
			default:;
				break;
		}

		// Colour and depth are written to the IconAttackType sprite only.
		getManageGameObject((int)EUiObject.IconAttackType).GetComponent<UISprite>().color = col;
		getManageGameObject((int)EUiObject.IconAttackType).GetComponent<UISprite>().depth = bgdepth;
	}

	//-------------------------------------------------
	// 更新
	//-------------------------------------------------
	public override void update()
	{
		// Base update runs first; each block below applies one pending setting and clears its
		// flag.
		base.update();

		// Depth requests are retried every frame until the game object exists; absolute depth
		// comes before relative depth.
		if( this.bSetDepthFlg_ == true )
		{
			this.setDepthVal();
		}
		if( this.bAddDepthFlg_ == true )
		{
			this.addDepthVal();
		}

		// Runs only when SetEffect changed the value, so visibility is not set again every frame.
		if( this.bChangeEffect_ )
		{
			if( this.bSetEffect_ )
			{
				setManageObjectVisible((int)EUiObject.IconPlateEffect, true);
			}
			else
			{
				setManageObjectVisible((int)EUiObject.IconPlateEffect, false);
			}
			this.bChangeEffect_ = false;
		}

		// Retry for a texture that was not loaded when SetTexture was called; uiTexture_ is set by
		// initialize before this runs.
		if( this.bSetTexture_ )
		{
			setManageObjectVisible( (int)EUiObject.IconTexture, true);

			// 無ければ無くても良い
			if( ResourceManager.isLoaded( this.textureResourceId_ ) )
			{
				this.uiTexture_.mainTexture = ResourceManager.getTexture( this.textureResourceId_ );
				this.bSetTexture_ = false;
			}
		}

		if( this.bSetCategory_ )
		{
			// The frame is shown first; only Remove hides it again below.
			setManageObjectVisible((int)EUiObject.IconFrame, true);
			switch( this.iconCategory_ )
			{
				case DataList.eCategory.CharacterRed:
					this.uiSpriteBg_.spriteName = "icon-unit_bg";
					this.uiSpriteFrame_.spriteName = "icon-unit_red";
					break;
				case DataList.eCategory.CharacterBlue:
					this.uiSpriteBg_.spriteName = "icon-unit_bg";
					this.uiSpriteFrame_.spriteName = "icon-unit_blue";
					break;
				case DataList.eCategory.CharacterGreen:
					this.uiSpriteBg_.spriteName = "icon-unit_bg";
					this.uiSpriteFrame_.spriteName = "icon-unit_green";
					break;
				case DataList.eCategory.CharacterPurple:
					this.uiSpriteBg_.spriteName = "icon-unit_bg";
					this.uiSpriteFrame_.spriteName = "icon-unit_purple";
					break;
				case DataList.eCategory.CharacterYellow:
					this.uiSpriteBg_.spriteName = "icon-unit_bg";
					this.uiSpriteFrame_.spriteName = "icon-unit_yellow";
					break;
				case DataList.eCategory.Item:
					this.uiSpriteBg_.spriteName = "icon-item_bg";
					this.uiSpriteFrame_.spriteName = "icon-item_fr";
					break;
				case DataList.eCategory.Equip:
					this.uiSpriteBg_.spriteName = "icon-equip_bg";
					this.uiSpriteFrame_.spriteName = "icon-equip_fr";
					break;
				case DataList.eCategory.EquipSacred:
					this.uiSpriteBg_.spriteName = "icon-equip_bg-jingi";
					this.uiSpriteFrame_.spriteName = "icon-equip_fr";
					break;
				case DataList.eCategory.UnitRarity:
				case DataList.eCategory.Money:
				case DataList.eCategory.Hawk:
				case DataList.eCategory.Diamond:
				case DataList.eCategory.Friend:
				case DataList.eCategory.Key:
					this.uiSpriteBg_.spriteName = "icon-item_bg";
					this.uiSpriteFrame_.spriteName = "icon-item_fr";
					break;
				case DataList.eCategory.QuestionUnit:
					this.uiSpriteBg_.spriteName = "icon-unit_bg";
					this.uiSpriteFrame_.spriteName = "icon-unit_empty";
					break;
				case DataList.eCategory.QuestionEquip:
					this.uiSpriteBg_.spriteName = "icon-equip_bg";
					this.uiSpriteFrame_.spriteName = "icon-equip_fr";
					break;
				case DataList.eCategory.QuestionItem:
					this.uiSpriteBg_.spriteName = "icon-item_bg";
					this.uiSpriteFrame_.spriteName = "icon-item_fr";
					break;
				case DataList.eCategory.Empty:
					this.uiSpriteBg_.spriteName = "icon-item_bg";
					this.uiSpriteFrame_.spriteName = "icon-unit_empty";
					break;
				// Remove hides the frame and leaves the background sprite as it was.
				case DataList.eCategory.Remove:
					setManageObjectVisible((int)EUiObject.IconFrame, false);
					break;
				case DataList.eCategory.Medal:
					this.uiSpriteBg_.spriteName = "icon-item_bg";
					this.uiSpriteFrame_.spriteName = "icon-item_fr";
					break;
				default:
					this.uiSpriteBg_.spriteName = "icon-item_bg";
					this.uiSpriteFrame_.spriteName = "icon-item_fr";
					break;
			}

			// The badge colour depends on the category, so it is recomputed together with it.
			SetIconColor();

			this.bSetCategory_ = false;
		}

		// Unknown mark values fall to default and hide the mark, like None.
		if( this.bSetMark_ )
		{
			switch( this.iconMark_ )
			{
				case DataList.eMarkType.None:
					setManageObjectVisible((int)EUiObject.IconMark, false);
					break;
				case DataList.eMarkType.Leader:
					this.uiSpriteMark_.spriteName = "tag-dancho";
					setManageObjectVisible((int)EUiObject.IconMark, true);
					break;
				case DataList.eMarkType.Friend:
					this.uiSpriteMark_.spriteName = "tag-friend";
					setManageObjectVisible((int)EUiObject.IconMark, true);
					break;
				case DataList.eMarkType.Sub1:
					this.uiSpriteMark_.spriteName = "tag-sub";
					setManageObjectVisible((int)EUiObject.IconMark, true);
					break;
				case DataList.eMarkType.Sub2:
					this.uiSpriteMark_.spriteName = "tag-sub2";
					setManageObjectVisible((int)EUiObject.IconMark, true);
					break;
				case DataList.eMarkType.Equip:
					this.uiSpriteMark_.spriteName = "tag-equip";
					setManageObjectVisible((int)EUiObject.IconMark, true);
					break;
				case DataList.eMarkType.Manager:
					this.uiSpriteMark_.spriteName = "tag-tencho";
					setManageObjectVisible((int)EUiObject.IconMark, true);
					break;
				case DataList.eMarkType.Helper:
					this.uiSpriteMark_.spriteName = "tag-helper";
					setManageObjectVisible((int)EUiObject.IconMark, true);
					break;
				default:
					setManageObjectVisible((int)EUiObject.IconMark, false);
					break;
			}
			this.bSetMark_ = false;
		}

		if( this.bSetAppend_ )
		{
			// None and any value not listed hide the badge; all others show it with their own
			// sprite.
			switch( this.iconAppend_ )
			{
				case DataList.eAppendType.None:
					setManageObjectVisible((int)EUiObject.IconBadge, false);
					break;
				case DataList.eAppendType.Base:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "base_mark";
					break;
				case DataList.eAppendType.Main1:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "member_mark_main_01";
					break;
				case DataList.eAppendType.Main2:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "member_mark_main_02";
					break;
				case DataList.eAppendType.Main3:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "member_mark_main_03";
					break;
				case DataList.eAppendType.Main4:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "member_mark_main_04";
					break;
				case DataList.eAppendType.Sub1:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "member_mark_sub_01";
					break;
				case DataList.eAppendType.Sub2:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "member_mark_sub_02";
					break;
				case DataList.eAppendType.Count01:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_01";
					break;
				case DataList.eAppendType.Count02:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_02";
					break;
				case DataList.eAppendType.Count03:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_03";
					break;
				case DataList.eAppendType.Count04:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_04";
					break;
				case DataList.eAppendType.Count05:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_05";
					break;
				case DataList.eAppendType.Count06:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_06";
					break;
				case DataList.eAppendType.Count07:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_07";
					break;
				case DataList.eAppendType.Count08:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_08";
					break;
				case DataList.eAppendType.Count09:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_09";
					break;
				case DataList.eAppendType.Count10:
					setManageObjectVisible((int)EUiObject.IconBadge, true);
					this.uiSpriteAppend_.spriteName = "push_number_10";
					break;
				default:
					setManageObjectVisible((int)EUiObject.IconBadge, false);
					break;
			}
			this.bSetAppend_ = false;
		}

		// This block handles callbacks added after initialize, or enable changes. If initialize
		// made no controller, one is created on IconBg here.
		if(this.bSetInputCallback_)
		{
			//タップ範囲を追加
			if(this.longPress_ == null)
			{
				this.longPress_ = new LongPressInputController();
				SystemManager.getCurrentScreen().initializeImmediate(this.addObject(this.longPress_, this.getManageGameObject((int)EUiObject.IconBg)));
			}
			if(this.callbackTap_ != null)
			{
				this.longPress_.SetTapCallback(this.callbackTap_.message_, this.callbackTap_.callbackArgs_);
				this.longPress_.SetTapCallbackObject(this.callbackTap_.callbackType_ == eCallbackType.Screen ?
					0 : this.getParentObjectId());
				this.longPress_.SetTapEnable(this.callbackTap_.enable_);
			}
			else
			{
				// With no tap callback the controller's tap is switched off.
				this.longPress_.SetTapEnable(false);
			}
			if(this.callbackLongPress_ != null)
			{
				this.longPress_.SetLongPressCallback(this.callbackLongPress_.message_, this.callbackLongPress_.callbackArgs_);
				this.longPress_.SetLongPressCallbackObject(this.callbackLongPress_.callbackType_ == eCallbackType.Screen ?
					0 : this.getParentObjectId());
				this.longPress_.SetLongPressEnable(this.callbackLongPress_.enable_);
			}
			else
			{
				this.longPress_.SetLongPressEnable(false);
			}

			this.bSetInputCallback_ = false;
		}

		// Runs every frame, but each of its sections does work only while its own flag is raised.
		SetCategoryActive();
	}

	//-------------------------------------------------
	// 解放
	//-------------------------------------------------
	public override void release()
	{
		UnitFrameManageObject uf = GameManager.getScreenResident().getUnitFrame();

		// Removes the colour references added in initialize and puts back each widget's original
		// colour; entries whose widget is already gone are skipped.
		if( colorRefWidget_ != null )
		{
			for( int i = 0; i < defaultColorList_.Length; i++ )
			{
				if( defaultColorList_[i].widget != null )
				{
					GameObject.Destroy( defaultColorList_[i].colorRef );
					defaultColorList_[i].widget.color = defaultColorList_[i].color;
				}
			}
		}

		if( null != cloneRootObject_ )
		{
			// Returns the clone to the manager's pool and drops the reference so a second release
			// skips it.
			uf.ReleaseIconObject(cloneRootObject_);
			cloneRootObject_ = null;
		}

		if( useWork_ != null )
		{
			// Gives back the use slot taken in initialize when no parent was set.
			uf.UseEnd(useWork_);
			useWork_ = null;
		}

		// Base release runs last, after this class has undone its own links.
		base.release();
	}

	//-------------------------------------------------
	// 内部処理
	//-------------------------------------------------
	private void SetCategoryActive()
	{
		if( this.bSetRarity_ )
		{
			// The rarity icon is shown only for character, Equip and EquipSacred categories; every
			// other category hides it.
			switch( this.iconCategory_ )
			{
				case DataList.eCategory.CharacterRed:
				case DataList.eCategory.CharacterBlue:
				case DataList.eCategory.CharacterGreen:
				case DataList.eCategory.CharacterYellow:
				case DataList.eCategory.CharacterPurple:
				case DataList.eCategory.Equip:
				case DataList.eCategory.EquipSacred:
					setManageObjectVisible((int)EUiObject.IconRarity, true);
					// The inner switch also shows the icon on every branch; rarity 6, 0 or any
					// other value uses "icon_rare6-7".
					switch( this.iconRarity_ )
					{
					case 1:
						setManageObjectVisible((int)EUiObject.IconRarity, true);
						this.uiSpriteRarity_.spriteName = "icon_rare1";
						break;
					case 2:
						setManageObjectVisible((int)EUiObject.IconRarity, true);
						this.uiSpriteRarity_.spriteName = "icon_rare2";
						break;
					case 3:
						setManageObjectVisible((int)EUiObject.IconRarity, true);
						this.uiSpriteRarity_.spriteName = "icon_rare3";
						break;
					case 4:
						setManageObjectVisible((int)EUiObject.IconRarity, true);
						this.uiSpriteRarity_.spriteName = "icon_rare4";
						break;
					case 5:
						setManageObjectVisible((int)EUiObject.IconRarity, true);
						this.uiSpriteRarity_.spriteName = "icon_rare5";
						break;
					default:
						setManageObjectVisible((int)EUiObject.IconRarity, true);
						this.uiSpriteRarity_.spriteName = "icon_rare6-7";
						break;
					}
					break;

				case DataList.eCategory.Item:

				case DataList.eCategory.UnitRarity:
				case DataList.eCategory.Money:
				case DataList.eCategory.Hawk:
				case DataList.eCategory.Diamond:
				case DataList.eCategory.Friend:
				case DataList.eCategory.Key:
				case DataList.eCategory.Medal:
				case DataList.eCategory.TicketItem:
				case DataList.eCategory.Remove:
				case DataList.eCategory.QuestionUnit:
				case DataList.eCategory.QuestionEquip:
				case DataList.eCategory.QuestionItem:
				case DataList.eCategory.Empty:
					setManageObjectVisible((int)EUiObject.IconRarity, false);
					break;
				default:
					setManageObjectVisible((int)EUiObject.IconRarity, false);
					break;
			}
			this.bSetRarity_ = false;
		}

		if( this.bSetText_ )
		{

			UILabel label = null;

			// The category picks which labels are visible and which text array fills each one;
			// out-of-range counters give empty labels.
			switch( this.iconCategory_ )
			{
				case DataList.eCategory.CharacterRed:
				case DataList.eCategory.CharacterBlue:
				case DataList.eCategory.CharacterGreen:
				case DataList.eCategory.CharacterYellow:
				case DataList.eCategory.CharacterPurple:
					// Characters show the upper, new and under labels and hide both numeric
					// variants.
					setManageObjectVisible((int)EUiObject.IconUpperText, true);
					setManageObjectVisible((int)EUiObject.IconUpperNumText, false);
					setManageObjectVisible((int)EUiObject.IconNewText, true);

					setManageObjectVisible((int)EUiObject.IconUnderText, true);
					setManageObjectVisible((int)EUiObject.IconUnderText2, false);

					label = getManageGameObject((int)EUiObject.IconUpperText).GetComponent<UILabel>();
					if(label)
					{
						if(upperText_ != null && this.textUpperCounter_ < upperText_.Length)
						{
							label.text = upperText_[this.textUpperCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}

					label = getManageGameObject((int)EUiObject.IconNewText).GetComponent<UILabel>();
					if(label)
					{
						if(newText_ != null && this.textNewCounter_ < newText_.Length)
						{
							label.text = newText_[this.textNewCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}

					label = getManageGameObject((int)EUiObject.IconUnderText).GetComponent<UILabel>();
					if(label)
					{
						if(underText_ != null && this.textUnderCounter_ < underText_.Length)
						{
							label.text = underText_[this.textUnderCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}
					break;
				case DataList.eCategory.Equip:
				case DataList.eCategory.EquipSacred:
					// キャラと共通
					setManageObjectVisible((int)EUiObject.IconUpperText, this.isLoginBonus_);
					setManageObjectVisible((int)EUiObject.IconUpperNumText, !this.isLoginBonus_);
					setManageObjectVisible((int)EUiObject.IconNewText, true);

					// 個別
					// 装備(入手状態と個数状態)
					setManageObjectVisible((int)EUiObject.IconUnderText, this.isLoginBonus_);
					setManageObjectVisible((int)EUiObject.IconUnderText2, !this.isLoginBonus_);

					// Both upper labels get the same text, so the swap needs no further refresh.
					label = getManageGameObject((int)EUiObject.IconUpperText).GetComponent<UILabel>();
					if(label)
					{
						if(upperText_ != null && this.textUpperCounter_ < upperText_.Length)
						{
							label.text = upperText_[this.textUpperCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}

					label = getManageGameObject((int)EUiObject.IconUpperNumText).GetComponent<UILabel>();
					if(label)
					{
						if(upperText_ != null && this.textUpperCounter_ < upperText_.Length)
						{
							label.text = upperText_[this.textUpperCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}

					label = getManageGameObject((int)EUiObject.IconNewText).GetComponent<UILabel>();
					if(label)
					{
						if(newText_ != null && this.textNewCounter_ < newText_.Length)
						{
							label.text = newText_[this.textNewCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}

					// Only the under label that is visible is filled; the hidden one keeps its old
					// text.
					if(this.isLoginBonus_)
					{
						label = getManageGameObject((int)EUiObject.IconUnderText).GetComponent<UILabel>();
					}
					else
					{
						label = getManageGameObject((int)EUiObject.IconUnderText2).GetComponent<UILabel>();
					}
					
					if(label)
					{
						if(underText_ != null && this.textUnderCounter_ < underText_.Length)
						{
							label.text = underText_[this.textUnderCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}
					break;
				case DataList.eCategory.Item:
				case DataList.eCategory.TicketItem: //チケット
					setManageObjectVisible((int)EUiObject.IconUpperText, false);
					setManageObjectVisible((int)EUiObject.IconUpperNumText, true);
					setManageObjectVisible((int)EUiObject.IconNewText, true);
					
					// 個別
					// 装備(入手状態と個数状態)
					setManageObjectVisible((int)EUiObject.IconUnderText, this.isLoginBonus_);
					setManageObjectVisible((int)EUiObject.IconUnderText2, !this.isLoginBonus_);

					label = getManageGameObject((int)EUiObject.IconUpperNumText).GetComponent<UILabel>();
					if(label)
					{
						// Item counts use the numeric label, moved to x 0.45 and right-aligned so
						// the number is anchored on its right side.
						Utility.setPosXGameObject(getManageGameObject((int)EUiObject.IconUpperNumText), 0.45f);
						label.rawPivot = UIWidget.Pivot.Right;
						
						if(upperText_ != null && this.textUpperCounter_ < upperText_.Length)
						{
							label.text = upperText_[this.textUpperCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}
					
					label = getManageGameObject((int)EUiObject.IconNewText).GetComponent<UILabel>();
					if(label)
					{
						if(newText_ != null && this.textNewCounter_ < newText_.Length)
						{
							label.text = newText_[this.textNewCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}

					if(this.isLoginBonus_)
					{
						label = getManageGameObject((int)EUiObject.IconUnderText).GetComponent<UILabel>();
					}
					else
					{
						label = getManageGameObject((int)EUiObject.IconUnderText2).GetComponent<UILabel>();
					}
					
					if(label)
					{
						if(underText_ != null && this.textUnderCounter_ < underText_.Length)
						{
							label.text = underText_[this.textUnderCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}
					break;
				// Upper number and under text are shown; there is no new-text label for these
				// categories.
				case DataList.eCategory.Diamond:
				case DataList.eCategory.Key:
				case DataList.eCategory.Medal:
					setManageObjectVisible((int)EUiObject.IconUpperText, false);
					setManageObjectVisible((int)EUiObject.IconUpperNumText, true);
					setManageObjectVisible((int)EUiObject.IconNewText, false);

					setManageObjectVisible((int)EUiObject.IconUnderText, true);
					setManageObjectVisible((int)EUiObject.IconUnderText2, false);

					label = getManageGameObject((int)EUiObject.IconUpperNumText).GetComponent<UILabel>();
					if(label)
					{
						if(upperText_ != null && this.textUpperCounter_ < upperText_.Length)
						{
							label.text = upperText_[this.textUpperCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}

					label = getManageGameObject((int)EUiObject.IconUnderText).GetComponent<UILabel>();
					if(label)
					{
						if(underText_ != null && this.textUnderCounter_ < underText_.Length)
						{
							label.text = underText_[this.textUnderCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}
					break;
				case DataList.eCategory.UnitRarity:
				case DataList.eCategory.Money:
				case DataList.eCategory.Hawk:
				case DataList.eCategory.Friend:
				case DataList.eCategory.QuestionUnit:
				case DataList.eCategory.QuestionEquip:
				case DataList.eCategory.QuestionItem:

					// These categories show only the under label.
					setManageObjectVisible((int)EUiObject.IconUpperText, false);
					setManageObjectVisible((int)EUiObject.IconUpperNumText, false);
					setManageObjectVisible((int)EUiObject.IconNewText, false);

					setManageObjectVisible((int)EUiObject.IconUnderText, true);
					setManageObjectVisible((int)EUiObject.IconUnderText2, false);

					label = getManageGameObject((int)EUiObject.IconUnderText).GetComponent<UILabel>();
					if(label)
					{
						if(underText_ != null && this.textUnderCounter_ < underText_.Length)
						{
							label.text = underText_[this.textUnderCounter_];
						}
						else
						{
							label.text = string.Empty;
						}
					}
					break;
				case DataList.eCategory.Remove:
				case DataList.eCategory.Empty:
					// Remove, Empty and unknown categories hide all labels without changing their
					// text.
					setManageObjectVisible((int)EUiObject.IconUpperText, false);
					setManageObjectVisible((int)EUiObject.IconUpperNumText, false);
					setManageObjectVisible((int)EUiObject.IconNewText, false);

					setManageObjectVisible((int)EUiObject.IconUnderText, false);
					setManageObjectVisible((int)EUiObject.IconUnderText2, false);
					break;
				default:
					setManageObjectVisible((int)EUiObject.IconUpperText, false);
					setManageObjectVisible((int)EUiObject.IconUpperNumText, false);
					setManageObjectVisible((int)EUiObject.IconNewText, false);

					setManageObjectVisible((int)EUiObject.IconUnderText, false);
					setManageObjectVisible((int)EUiObject.IconUnderText2, false);
					break;
			}

			this.bSetText_ = false;
		}

		if( this.bSetEquip_ )
		{
			switch( this.iconCategory_ )
			{
				case DataList.eCategory.CharacterRed:
				case DataList.eCategory.CharacterBlue:
				case DataList.eCategory.CharacterGreen:
				case DataList.eCategory.CharacterYellow:
				case DataList.eCategory.CharacterPurple:
				case DataList.eCategory.Equip:
				case DataList.eCategory.EquipSacred:
				case DataList.eCategory.Item:
					// Count 1 shows only IconEquip00 and count 2 or more shows IconEquip01 too;
					// inside this branch the check for at least 1 is always true.
					if( iconEquipCount_ > 0 )
					{
						Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconEquip), true);
						Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconEquip00), (iconEquipCount_ >= 1));
						Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconEquip01), (iconEquipCount_ >= 2));
					}
					else
					{
						Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconEquip), false);
					}
					break;

				case DataList.eCategory.UnitRarity:
				case DataList.eCategory.Money:
				case DataList.eCategory.Hawk:
				case DataList.eCategory.Diamond:
				case DataList.eCategory.Friend:
				case DataList.eCategory.Key:
				case DataList.eCategory.Medal:
				case DataList.eCategory.TicketItem:
				case DataList.eCategory.Remove:
				case DataList.eCategory.QuestionUnit:
				case DataList.eCategory.QuestionEquip:
				case DataList.eCategory.QuestionItem:
				case DataList.eCategory.Empty:
					Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconEquip), false);
					break;
				default:
					Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconEquip), false);
					break;
			}

			bSetEquip_ = false;
		}

		if( this.bSetFavorite_ )
		{
			// The favourite mark can appear only on character categories.
			switch( this.iconCategory_ )
			{
				case DataList.eCategory.CharacterRed:
				case DataList.eCategory.CharacterBlue:
				case DataList.eCategory.CharacterGreen:
				case DataList.eCategory.CharacterYellow:
				case DataList.eCategory.CharacterPurple:
					if( iconFavorite_ )
						Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconFavorite), true);
					else
						Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconFavorite), false);
					break;
				case DataList.eCategory.Equip:
				case DataList.eCategory.EquipSacred:
				case DataList.eCategory.Item:

				case DataList.eCategory.UnitRarity:
				case DataList.eCategory.Money:
				case DataList.eCategory.Hawk:
				case DataList.eCategory.Diamond:
				case DataList.eCategory.Friend:
				case DataList.eCategory.Key:
				case DataList.eCategory.Medal:
				case DataList.eCategory.TicketItem:
				case DataList.eCategory.Remove:
				case DataList.eCategory.QuestionUnit:
				case DataList.eCategory.QuestionEquip:
				case DataList.eCategory.QuestionItem:
				case DataList.eCategory.Empty:

					Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconFavorite), false);
					break;
				default:
					Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconFavorite), false);
					break;
			}
			bSetFavorite_ = false;
		}

		if( this.bSetFilter_ )
		{
			GameObject toneObject_ = null;
			switch( this.iconFilter_ )
			{
			// Filter changes also set tap enable through SetTapEnable, which raises
			// bSetInputCallback_. The input block of update has already run this frame, so
			// longPress_ picks the change up on the next update.
			case DataList.eFilter.None:
				setManageObjectVisible((int)EUiObject.IconFilter, false);
				SetTapEnable(true);
				break;
			case DataList.eFilter.HalfWhite:
				setManageObjectVisible((int)EUiObject.IconFilter, true);
				toneObject_ = Utility.getGameObject(getManageGameObject((int)EUiObject.IconFilter), "tone_updown");
				Utility.setActiveFlagGameObject( toneObject_, true);
				Utility.setRgbGameObject(toneObject_, 1.0f, 1.0f, 1.0f);
				SetTapEnable(true);
				break;
			case DataList.eFilter.HalfBlack:
				setManageObjectVisible((int)EUiObject.IconFilter, true);
				toneObject_ = Utility.getGameObject(getManageGameObject((int)EUiObject.IconFilter), "tone_updown");
				Utility.setActiveFlagGameObject( toneObject_, true);
				Utility.setRgbGameObject(toneObject_, 0.0f, 0.0f, 0.0f);
				// HalfBlack is the only filter that turns tapping off; HalfBlackTap looks the same
				// but keeps tap enabled.
				SetTapEnable(false);
				break;
			case DataList.eFilter.HalfBlackTap:
				setManageObjectVisible((int)EUiObject.IconFilter, true);
				toneObject_ = Utility.getGameObject(getManageGameObject((int)EUiObject.IconFilter), "tone_updown");
				Utility.setActiveFlagGameObject( toneObject_, true);
				Utility.setRgbGameObject(toneObject_, 0.0f, 0.0f, 0.0f);
				SetTapEnable(true);
				break;
			case DataList.eFilter.Color:
				setManageObjectVisible((int)EUiObject.IconFilter, true);
				toneObject_ = Utility.getGameObject(getManageGameObject((int)EUiObject.IconFilter), "tone_updown");
				Utility.setActiveFlagGameObject( toneObject_, true);
				// Color mode uses filterColor_ as given, including its alpha, and leaves tap
				// enable untouched.
				toneObject_.GetComponent<UIWidget>().color = filterColor_;
				break;
			default:
				setManageObjectVisible((int)EUiObject.IconFilter, false);
				break;
			}

			// カテゴリによって色変化
			SetIconColor();

			this.bSetFilter_ = false;
		}

		if( bSetBoost_ )
		{
			// The boost object is shown or hidden with its children, and its animation plays only
			// when it is turned on.
			Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.IconBoost), iconBoost_);
			if( iconBoost_ )
			{
				getManageGameObject((int)EUiObject.IconBoost).GetComponent<Animation>().Play();
			}
			bSetBoost_ = false;
		}

		if(bSetTextColor_)
		{
			// The same colour goes to all five text labels, visible or not, so a later layout swap
			// keeps it.
			getManageGameObject((int)EUiObject.IconUpperText).GetComponent<UIWidget>().color = textColor_;
			getManageGameObject((int)EUiObject.IconUpperNumText).GetComponent<UIWidget>().color = textColor_;
			getManageGameObject((int)EUiObject.IconNewText).GetComponent<UIWidget>().color = textColor_;
			getManageGameObject((int)EUiObject.IconUnderText).GetComponent<UIWidget>().color = textColor_;
			getManageGameObject((int)EUiObject.IconUnderText2).GetComponent<UIWidget>().color = textColor_;
			bSetTextColor_ = false;
		}

		if(bAttackType_)
		{
			string spriteName;
			switch(attackType_)
			{
			// Any value outside Type1–Type5, including None, leaves spriteName null, which hides
			// the sprite.
			default: spriteName = null; break;
			case eAttackType.Type1: spriteName = "slash_type"; break;
			case eAttackType.Type2: spriteName = "strike_type"; break;
			case eAttackType.Type3: spriteName = "punch_type"; break;
			case eAttackType.Type4: spriteName = "shot_type"; break;
			case eAttackType.Type5: spriteName = "magic_type"; break;
			}

			if(spriteName == null)
			{
				getManageGameObject((int)EUiObject.IconAttackType).SetActive(false);
			}
			else
			{
				getManageGameObject((int)EUiObject.IconAttackType).SetActive(true);
				getManageGameObject((int)EUiObject.IconAttackType).GetComponent<UISprite>().spriteName = spriteName;
			}
			bAttackType_ = false;
		}
	}

	//-------------------------------------------------
	// デプス上げる量
	//-------------------------------------------------
	public void addDepthVal( int depth )
	{
		// Only stores the amount; a second call before the next update replaces the first instead
		// of adding to it.
		this.addDepth_ = depth;
		this.bAddDepthFlg_ = true;
	}

	private void addDepthVal()
	{
		// While the game object is missing the flag stays raised, so initialize or a later update
		// applies the shift.
		if( null == getGameObject() )
			return;

		if( !this.bAddDepthFlg_ )
			return;

		UIWidget[] widgets = getGameObject().GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++) {
			// Shifts every widget, inactive ones too, by the same amount so their order is kept.
			widgets[i].depth += this.addDepth_;
		}

		// Keeps backDepth_ equal to the lowest depth. With backDepth_ 3 and an add of 10, the
		// widgets move up by 10 and backDepth_ becomes 13.
		this.backDepth_ += this.addDepth_;

		this.bAddDepthFlg_ = false;
	}

	//-------------------------------------------------
	// デプス設定
	//-------------------------------------------------
	public void setDepthVal(int depth)
	{
		// Requests that the lowest widget be placed at this depth; it is applied on the next
		// update or in initialize.
		this.setDepth_ = depth;
		this.bSetDepthFlg_ = true;
	}

	private void setDepthVal()
	{
		if( null == getGameObject() )
			return;

		if( !this.bSetDepthFlg_ )
			return;

		// Turned into a relative shift: a target of 20 with backDepth_ 3 adds 17. This overwrites
		// any pending addDepthVal amount, and the shift runs right after in the same pass.
		addDepthVal(this.setDepth_ - this.backDepth_);

		this.bSetDepthFlg_ = false;
	}

	public bool ResizeBGCollider()
	{
		// Returns false when the background object or its widget is missing; otherwise it resizes
		// the widget's collider.
		if( null == getManageGameObject((int)EUiObject.IconBg) )
			return false;

		UIWidget widget = getManageGameObject((int)EUiObject.IconBg).GetComponent<UIWidget>();

		if( null == widget )
			return false;

		widget.ResizeCollider();
		return true;
	}
}
