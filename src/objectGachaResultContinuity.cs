/*
 * Shows the results of a multi-unit gacha pull through a per-frame step machine in update. The
 * steps load textures, play the drop movie, reveal up to eleven icons one by one with an effect,
 * open a character detail view for first-time units, and then leave directly or after a dialog.
 * initialize gets the unit list, gacha info, unit count and promoted level from the owning screen
 * with sendMessageScreen, and creates one empty BaseIcon per shown result. requestLoadTexture
 * fills in the texture ids, setBaseIcon builds UnitIcons that show the rarity texture, and
 * setCharaIcon swaps in the character texture as each icon is revealed. messageCallback moves the
 * machine on when the detail view reports its end. release resets the fade colour and frees every
 * texture held in mResourceIdContainer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitType = INetReqMypages_getAsyncMypageData.CUnit;
using AbilityType = INetReqMypages_getAsyncMypageData.CUnitAbility;
using ItemType = INetReqMypages_getAsyncMypageData.CItem;

/// <summary>
/// 結果オブジェクト(連続ガチャ用)
/// </summary>
public class objectGachaResultContinuity : Base2DObject
{
	/// <summary>
	/// Threshold in seconds on the effect animation's clock. IconEffect waits until
	/// AnimationState.time reaches it before swapping the character texture in, so the texture
	/// appears partway through the effect.
	/// </summary>
	private const float	effectIconHalfTime = 0.0834f;	//!< アイコンエフェクト開始から生成までの時間(半分)

	/// <summary>
	/// Non-null entries from the screen's unit list, kept in the order received; entry i belongs to
	/// icon slot i.
	/// </summary>
	private List<SUnit_gacha>	mResultData;	//!< 取得したユニット情報
	/// <summary>
	/// Count capped at 11 because the layout has only BaseIcon01..11 and EffectIcon01..11; for
	/// example, 12 results show 11 icons.
	/// </summary>
	private int					mResultNum;	//!< 取得したユニットの数

	/**
	 * ベースアイコンクラス
	 */
	private class BaseIcon
	{
		public UnitIcon unitIcon;
		/// <summary>
		/// Set by requestLoadTexture from mResourceIdContainer.Add and polled by isLoadedTexture;
		/// applied to the icon by setCharaIcon when it is revealed.
		/// </summary>
		public uint unitTexId;	//!< キャラクターアイコンテクスチャID
		/// <summary>
		/// Rarity texture id shown by setBaseIcon before the reveal; for the promoted slot it is
		/// the rarity before promotion.
		/// </summary>
		public uint rareTexId;	//!< レアリティテクスチャID
	}
	/// <summary>
	/// Holds mResultNum entries, created in initialize; each UnitIcon is filled in only at InInit,
	/// so code that reads unitIcon must run after setBaseIcon.
	/// </summary>
	private List<BaseIcon>	mBaseIconList;
	/// <summary>
	/// Position shared by the reveal steps; reset to 0 in DispMovieWait, advanced in IconNext, and
	/// used to choose the unit for the effect, icon swap, detail view and promotion check.
	/// </summary>
	private int mIconProcessIndex;	//!< 再生中エフェクト番号
	/// <summary>
	/// Countdown in seconds before the current icon's effect plays; set to 0.5 in IconEffectInit
	/// and reduced by Time.deltaTime each frame.
	/// </summary>
	private float mIconEffectTime;	//!< エフェクトアイコン生成までの時間
	/// <summary>
	/// Countdown for the 0.5 second pause before the promotion drop movie, set in IconNext.
	/// </summary>
	private float mTime;			//! < 汎用タイマー
	private uint mCharaInfoObjectId;	//!< キャラクター詳細オブジェクトID
	private objectResultRewardCharaInfo mCharaInfoObject;	//!< キャラクター詳細
	private ResourceIdContainer mResourceIdContainer;	//!< リソースコンテナ

	//! UI名
	static readonly string[] szUiObjectName = new string[]
	{
		"Result",
		"result-title",
		"kakutoku_chara_obj",
		"kakutoku_chara_obj_01",
		"kakutoku_chara_obj_02",
		"kakutoku_chara_obj_03",
		"kakutoku_chara_obj_04",
		"kakutoku_chara_obj_05",
		"kakutoku_chara_obj_06",
		"kakutoku_chara_obj_07",
		"kakutoku_chara_obj_08",
		"kakutoku_chara_obj_09",
		"kakutoku_chara_obj_10",
		"kakutoku_chara_obj_11",
		"kakutoku_chara_effect01",
		"kakutoku_chara_effect02",
		"kakutoku_chara_effect03",
		"kakutoku_chara_effect04",
		"kakutoku_chara_effect05",
		"kakutoku_chara_effect06",
		"kakutoku_chara_effect07",
		"kakutoku_chara_effect08",
		"kakutoku_chara_effect09",
		"kakutoku_chara_effect10",
		"kakutoku_chara_effect11",
		"frame",
	};

	//! UIオブジェクトの並び
	private enum EUiObject
	{
		/// <summary>
		/// Indexes into szUiObjectName in the order passed to setupManageObjects, so the two lists
		/// must stay aligned; BaseIcon01 + i and EffectIcon01 + i address slot i.
		/// </summary>
		Root = 0,
		TitlePlate,
		IconRoot,
		BaseIcon01,
		BaseIcon02,
		BaseIcon03,
		BaseIcon04,
		BaseIcon05,
		BaseIcon06,
		BaseIcon07,
		BaseIcon08,
		BaseIcon09,
		BaseIcon10,
		BaseIcon11,
		EffectIcon01,
		EffectIcon02,
		EffectIcon03,
		EffectIcon04,
		EffectIcon05,
		EffectIcon06,
		EffectIcon07,
		EffectIcon08,
		EffectIcon09,
		EffectIcon10,
		EffectIcon11,
		Frame,

		/// <summary>
		/// Max is 26, the number of names in szUiObjectName.
		/// </summary>
		Max,
	};

	//! アニメーション名
	static readonly string[] effectAnimationNamaTbl = new string[]
	{
		"kakutoku_chara_effect",
	};

	/// <summary>
	/// Values index effectAnimationNamaTbl.
	/// </summary>
	enum EEffectAnimationName
	{
		Effect,	//!< エフェクト
	}

	/**
	 * ステップ
	 */
	private enum eStep
	{
		/// <summary>
		/// LoadInit..DispMovieWait run once; IconEffectInit..IconNext loop once per icon;
		/// CharaInfo* is the detour for first-time units, DropMovie* is the detour before the
		/// promoted icon, and Wait..End close the screen.
		/// </summary>
		LoadInit = 0,
		Load,
		InInit,
		In,
		DispMovie,
		DispMovieWait,
		StartFadeWait,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End,
		IconEffectInit,
		IconEffectWait,
		IconEffect,
		CharaInfoFadeOut,
		CharaInfoInit,
		CharaInfo,
		CharaInfoEnd,
		IconNext,
		DropMovieBeforeWait,
		DropMovieFadeOut,
		DropMovieInit,
		DropMovie,
		PresentBoxDialogStart,
		PresentBoxDialogWait,
	}
	private eStep mStep;						//!< ステップ管理
	/// <summary>
	/// Set by a touch during the reveal so that the following icons appear without countdowns or
	/// effects; cleared when a detail view opens, so the next icon plays normally again.
	/// </summary>
	private bool mSkipFlag;						//!< スキップフラグ

	/// <summary>
	/// True when the screen reports a promoted level above zero; it enables the replay of the drop
	/// movie before the promoted icon.
	/// </summary>
	private bool mIsPromote;					//!< 昇格フラグ
	private objectGachaDropEffect mDropMovie;	//!< ドロップムービー

	/// <summary>
	/// Count from the screen; Wait compares it with mResultNum to decide whether the dialog appears
	/// before exit.
	/// </summary>
	private int mUnitNum;	//!< 所持ユニット数
	private CommonDialog.Mediator mDialog;

	private INetReqMypages_getAsyncMypageData.CGachaInfo m_gachaInfo;	//!< ガチャ情報

	//! コンストラクタ
	public objectGachaResultContinuity()
	{
		mDropMovie = null;
	}

	/**
	* 初期化
	*/
	public override void initialize()
	{
		base.initialize();

		// 所持ユニット数
		mUnitNum = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetNumUnit);

		// UI構築
		setupManageObjects(szUiObjectName);
		// The UI objects are registered before anything reads them with getManageGameObject.
		setActiveFlag(true);

		mResourceIdContainer = new ResourceIdContainer();

		// ガチャ情報を取得
		m_gachaInfo = (INetReqMypages_getAsyncMypageData.CGachaInfo)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaInfo);

		// ガチャ結果を取得
		List<SUnit_gacha> unitData = sendMessageScreen(screenGacha.eReceiveMessage.GetUnitData) as List<SUnit_gacha>;

		// ガチャ結果を作成
		mResultData = new List<SUnit_gacha>();
		// Null entries are skipped, so an input of 11 with one null yields 10 results and the
		// slots shift down.
		for (int i = 0; i < unitData.Count; i++)
		{
			if (unitData[i] != null)
			{
				mResultData.Add(unitData[i]);
			}
		}
		// 1～11を取得
		mResultNum = Mathf.Min(11, mResultData.Count);

		// The movie is created with false, while the single-pull result passes true, and is
		// initialized at once so that Load can poll IsReady.
		mDropMovie = new objectGachaDropEffect(false);
		{
			uint id = addObject(mDropMovie, Utility.getGameObject(ResourceManager.getLoadedGameObject("UI_12"), "Movie-drop"));
			initializeImmediate(id);
		}

		// 昇格
		int promotedLevel = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedLevel);
		// Any level above zero marks a promotion; the same level is fetched again in
		// requestLoadTexture.
		mIsPromote = promotedLevel>0 ? true : false;

		// ベースアイコンの作成
		createBaseIcon();

		mSkipFlag = false;
	}

	/**
	 * ボタンメッセージ
	 * @param pParam	ボタン情報
	 * @return 結果
	 */
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		switch (pParam.iInputType_)
		{
		case eInputType.Click:
			switch (pParam.iId_)
			{
			case 8:	// 結果表示
				return true;
			}
			break;
		}

		return false;
	}

	/**
	 * メッセージ
	 * @param message	メッセージ
	 * @param args		メッセージ単位
	 * @return 結果
	 */
	public override object messageCallback(object message, object[] args)
	{
		if (message is objectResultRewardChara.eReceiveMessage)
		{
			switch ((int)message)
			{
			case (int)objectResultRewardChara.eReceiveMessage.EndResultRewardCharaInfo:
				mStep = eStep.CharaInfoEnd;
				break;
			}
		}

		return null;
	}

	/**
	 * 更新
	 */
	public override void update()
	{
		base.update();

		switch (mStep)
		{
		case eStep.LoadInit:
			requestLoadTexture();
			mStep = eStep.Load;
			break;

		case eStep.Load:
			// The machine stays here until every unit and rarity texture has loaded and the drop
			// movie reports ready.
			if (!isLoadedTexture())
			{
				break;
			}
			if ((mDropMovie != null) && (!mDropMovie.IsReady()))
			{
				break;
			}
			mStep = eStep.InInit;
			break;

		case eStep.InInit:
			setActiveDefaultScreen(true);
			setBaseIcon();
			// The icons are built and then hidden, so that only the movie is visible while it
			// plays.
			setVisibleBaseIcon(false);
			mStep = eStep.In;
			break;

		case eStep.In:
			mDropMovie.Play();
			mStep = eStep.DispMovie;
			break;

		case eStep.DispMovie:
			if (!mDropMovie.IsPlayEnd())
			{
				break;
			}
			if (mIsPromote)
			{
				// After a promotion the movie is reinitialized with true so that it can play a
				// second time in DropMovieInit.
				mDropMovie.ReInitializeMovie(true);
			}
			mStep = eStep.DispMovieWait;
			break;

		case eStep.DispMovieWait:
			mIconProcessIndex = 0;
			setVisibleBaseIcon(true);
			// Fades in over 1 second to show the icon grid; the reveal starts only after the fade
			// ends.
			GameManager.requestFadeIn(eFadeList.Normal, 1.0f);
			mStep = eStep.StartFadeWait;
			break;

		case eStep.StartFadeWait:
			if (!GameManager.isFadeInEnd(eFadeList.Normal))
			{
				break;
			}
			mStep = eStep.IconEffectInit;
			break;

		case eStep.IconEffectInit:
			mIconEffectTime = 0.5f;
			mStep = eStep.IconEffectWait;
			break;

		case eStep.IconEffectWait:
			// A touch during the countdown jumps straight to IconEffect without playing this
			// icon's effect.
			if (SystemManager.getInputManager().isTouchStart())
			{
				mSkipFlag = true;
			}
			mIconEffectTime -= Time.deltaTime;
			if (mSkipFlag)
			{
				mStep = eStep.IconEffect;
			}
			else
			{
				if (mIconEffectTime > 0.0f)
				{
					break;
				}
				playAnimationIconEffect(mIconProcessIndex, EEffectAnimationName.Effect);
				mStep = eStep.IconEffect;
			}
			break;

		case eStep.IconEffect:
			// タッチ入力が開始されたら通らなくする
			if (SystemManager.getInputManager().isTouchStart())
			{
				mSkipFlag = true;
			}
			// Without a skip, waits for the effect clock to reach effectIconHalfTime; with a skip,
			// the character icon is set on the same frame.
			if (!mSkipFlag && (getFrameAnimationIconEffect(mIconProcessIndex, EEffectAnimationName.Effect) < effectIconHalfTime))
			{
				break;
			}
			setCharaIcon(mIconProcessIndex);
			// A first-time unit ends skipping and opens its detail view; any other unit goes to
			// IconNext.
			if (isFirstGet(mIconProcessIndex))
			{
				mSkipFlag = false;
				mStep = eStep.CharaInfoFadeOut;
			}
			else
			{
				mStep = eStep.IconNext;
			}
			break;

		case eStep.CharaInfoFadeOut:
			// The fade colour is white; release calls resetFadeColor to undo it.
			GameManager.setFadeRgb(eFadeList.Normal, 1.0f, 1.0f, 1.0f);
			GameManager.requestFadeOut(eFadeList.Normal, GameManager.DefFadeTime);
			mStep = eStep.CharaInfoInit;
			break;

		case eStep.CharaInfoInit:
			if (!GameManager.isFadeOutEnd())
			{
				break;
			}
			setVisibleBaseIcon(false);
			// The detail view is built for the current index and attached to the object that
			// screenMyPage supplies.
			mCharaInfoObject = new objectResultRewardCharaInfo(getUnitImageNo(mIconProcessIndex), getUnitRarity(mIconProcessIndex), getUnitSeqId(mIconProcessIndex));
			mCharaInfoObject.setPlateBottomEnable(true);
			mCharaInfoObjectId = addObject(mCharaInfoObject, sendMessageScreen(screenMyPage.eReceiveMessage.GetRewardCharaInfoObject) as GameObject);
			initializeImmediate(mCharaInfoObjectId);
			mStep = eStep.CharaInfo;
			break;

		case eStep.CharaInfo:
			// Stays idle until messageCallback sets CharaInfoEnd.
			break;

		case eStep.CharaInfoEnd:
			mCharaInfoObject.requestDead();
			setVisibleBaseIcon(true);
			mStep = eStep.IconNext;
			break;

		case eStep.IconNext:
			mIconProcessIndex++;
			if (mIconProcessIndex < mBaseIconList.Count)
			{
				// getPromoteIndex is one-based and the index is zero-based; with continue_count 4
				// it returns 5, so the detour runs before index 4, the fifth icon.
				if ((mIconProcessIndex + 1 == getPromoteIndex()) && mIsPromote)
				{
					mTime = 0.5f;
					mStep = eStep.DropMovieBeforeWait;
				}
				else
				{
					mStep = eStep.IconEffectInit;
				}
			}
			else
			{
				// Past the last icon, the machine waits for a touch to leave.
				mStep = eStep.WaitInit;
			}
			break;

		case eStep.WaitInit:
			mStep = eStep.Wait;
			break;

		case eStep.Wait:
			if (SystemManager.getInputManager().isTouchStart())
			{
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				// The dialog appears only when the shown count is below mUnitNum; otherwise the
				// screen exits straight away.
				if (mResultNum < mUnitNum)
				{
					mStep = eStep.PresentBoxDialogStart;
				}
				else
				{
					mStep = eStep.OutInit;
				}
			}
			break;

		case eStep.DropMovieBeforeWait:
			mTime -= Time.deltaTime;
			if (mTime > 0.0f)
			{
				break;
			}
			mStep = eStep.DropMovieFadeOut;
			break;
		case eStep.DropMovieFadeOut:
			GameManager.setFadeRgb(eFadeList.Normal, 1.0f, 1.0f, 1.0f);
			GameManager.requestFadeOut(eFadeList.Normal, GameManager.DefFadeTime);
			mStep = eStep.DropMovieInit;
			break;

		case eStep.DropMovieInit:
			if (!GameManager.isFadeOutEnd())
			{
				break;
			}
			// The promoted icon is revealed behind the fade, before the movie replays.
			setCharaIcon(mIconProcessIndex);
			setVisibleBaseIcon(false);
			mDropMovie.Play();
			mStep = eStep.DropMovie;
			break;

		case eStep.DropMovie:
			if (mDropMovie.IsPlayEnd())
			{
				// After the movie, the promotion path always opens the detail view, whether or not
				// isFirstGet is true.
				mStep = eStep.CharaInfoInit;
			}
			break;

		case eStep.PresentBoxDialogStart:
			// Builds a small one-button dialog with tone-down on; PresentBoxDialogWait polls
			// resultFix.
			CommonDialog dialog = new CommonDialog();
			mDialog = dialog.getMediator();
			addObject(dialog, string.Empty);
			{
				string okStr = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
				string string_text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 350);
				mDialog.setupDialog(CommonDialog.Small, string_text, false, false, new string[1] { okStr });
				mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				mDialog.setToneDown(true);
				mDialog.setBackButton(0);
			}
			mStep = eStep.PresentBoxDialogWait;
			break;

		case eStep.PresentBoxDialogWait:
			if (mDialog.resultFix)
			{
				mStep = eStep.OutInit;
			}
			break;

		case eStep.OutInit:
			mStep = eStep.Out;
			break;

		case eStep.Out:
			// Asks the gacha screen to go back to its category and re-enables the shortcuts.
			sendMessageScreen(screenGacha.eReceiveMessage.BackCategory);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
			mStep = eStep.End;
			break;

		case eStep.End:
			// Stays in this step, and every touch sends the same two messages again.
			if (SystemManager.getInputManager().isTouchStart())
			{
				sendMessageScreen(screenGacha.eReceiveMessage.BackCategory);
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
			}
			break;
		}
	}


	/**
	 * タイトル、アイコン背景切り替え
	 * @param flag	切替
	 */
	private void setActiveDefaultScreen(bool flag)
	{
		// ルート切替
		getManageGameObject((int)EUiObject.Root).SetActive(flag);
		// タイトル切替
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.TitlePlate), flag);
		// アイコン背景切替
		getManageGameObject((int)EUiObject.IconRoot).SetActive(flag);
	}


	/**
	 * ベースアイコンの作成
	 */
	private void createBaseIcon()
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			// With no result data, mBaseIconList stays null.
			return;
		}

		// 数分バッファを生成しておく
		mBaseIconList = new List<BaseIcon>();
		// Only placeholders are created here; the UnitIcons are created in setBaseIcon once the
		// textures are loaded.
		for (int i = 0; i < mResultNum; i++)
		{
			BaseIcon work = new BaseIcon();
			mBaseIconList.Add(work);
		}
	}


	/**
	 * ベースアイコンの作成
	 */
	private void setBaseIcon()
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			return;
		}

		// Activates and fills only the first mResultNum slots; each slot gets a new UnitIcon
		// parented to it that shows the rarity texture until setCharaIcon runs.
		for (int i = 0; i < mResultNum; i++)
		{
			// オブジェクト表示切替
			getManageGameObject((int)EUiObject.BaseIcon01 + i).SetActive(true);
			// キャラアイコン追加
			mBaseIconList[i].unitIcon = new UnitIcon();
			mBaseIconList[i].unitIcon.parentObject = getManageGameObject((int)EUiObject.BaseIcon01 + i);
			this.initializeImmediate(addObject(mBaseIconList[i].unitIcon, string.Empty));
			// 詳細設定
			mBaseIconList[i].unitIcon.SetCategory(DataList.eCategory.UnitRarity, false);
			mBaseIconList[i].unitIcon.SetTexture(mBaseIconList[i].rareTexId);
			mBaseIconList[i].unitIcon.SetUpperText(string.Empty);
			mBaseIconList[i].unitIcon.SetUnderText(string.Empty);
		}
	}


	/**
	 * アイコン表示のOn/Off
	 * @param flag	表示
	 */
	private void setVisibleBaseIcon(bool flag)
	{
		// タイトル切替
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.TitlePlate), flag);
		// アイコン立ち絵土台切替
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Frame), flag);

		// Uses unitIcon on every entry, so it is valid only after setBaseIcon, which InInit calls
		// just before it.
		for (int i = 0; i < mBaseIconList.Count; i++)
		{
			mBaseIconList[i].unitIcon.setActiveFlag(flag);
		}
	}

	/**
	 * 初回判定
	 * @param index	アイコンインデックス
	 * @return 結果
	 */
	private bool isFirstGet(int index)
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			return false;
		}
		// Out-of-range indexes return false instead of throwing; the getters below follow the same
		// rule and return 0.
		if ((index < 0) || (mResultNum <= index))
		{
			return false;
		}
		// A unit counts as first-time only when first equals exactly 1.
		return mResultData[index].first == 1;
	}

	/**
	 * ユニットニックネーム番号取得
	 * @param index	アイコンインデックス
	 * @return 結果
	 */
	private int getUnitImageNo(int index)
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			return 0;
		}
		if ((index < 0) || (mResultNum <= index))
		{
			return 0;
		}
		return mResultData[index].image_no;
	}

	/**
	 * レアリティ取得
	 * @param index	アイコンインデックス
	 * @return 結果
	 */
	private int getUnitRarity(int index)
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			return 0;
		}
		if ((index < 0) || (mResultNum <= index))
		{
			return 0;
		}
		return mResultData[index].rarity;
	}

	/**
	 * ユニットシーケンスID取得
	 * @param index	アイコンインデックス
	 * @return 結果
	 */
	private long getUnitSeqId(int index)
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			return 0;
		}
		if ((index < 0) || (mResultNum <= index))
		{
			return 0;
		}
		return mResultData[index].unit_seq_id;
	}

	/**
	 * テクスチャ読込要求
	 */
	private void requestLoadTexture()
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			return;
		}
		// 昇格情報
		int promotedLevel = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedLevel);

		// Loads two textures per icon, and every id goes into mResourceIdContainer so that release
		// can free them together.
		for (int i = 0; i < mBaseIconList.Count; i++)
		{
			int rarity = mResultData[i].rarity;
			if (i + 1 == getPromoteIndex())
			{
				// The promoted slot shows the rarity before promotion; for example, rarity 5 with
				// promotedLevel 1 loads the rarity-4 texture.
				rarity -= promotedLevel;
			}
			mBaseIconList[i].unitTexId = mResourceIdContainer.Add(ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, mResultData[i].image_no), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
			mBaseIconList[i].rareTexId = mResourceIdContainer.Add(ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_UnitRarityPaperPng, rarity), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
		}
	}

	/**
	 * テクスチャ読込完了確認
	 * @return 結果
	 */
	private bool isLoadedTexture()
	{
		// Returns false if any texture is still pending, so the Load step stays until the last one
		// finishes.
		for (int i = 0; i < mBaseIconList.Count; i++)
		{
			if (!ResourceManager.isLoaded(mBaseIconList[i].unitTexId))
			{
				return false;
			}
			if (!ResourceManager.isLoaded(mBaseIconList[i].rareTexId))
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * キャラクターアイコン設定
	 * @param index	アイコンインデックス
	 */
	private void setCharaIcon(int index)
	{
		// ガチャ結果が無い場合の処理
		if (mResultData == null)
		{
			return;
		}
		if ((index < 0) || (mBaseIconList.Count <= index))
		{
			return;
		}

		UnitIcon icon = mBaseIconList[index].unitIcon;
		// Sets the unit data first and then overrides the texture with the preloaded character
		// texture id.
		icon.SetUnitData(mResultData[index], string.Empty, string.Empty, false);
		icon.SetTexture(mBaseIconList[index].unitTexId);
		mBaseIconList[index].unitIcon = icon;
	}

	/**
	 * エフェクトアニメーション再生
	 * @param index			アイコンインデックス
	 * @param animationNameId アニメーションインデックス
	 */
	private void playAnimationIconEffect(int index, EEffectAnimationName animationNameId)
	{
		if ((index < 0) || (mResultNum <= index))
		{
			return;
		}
		// Activates the slot's effect children before playing, so the animation is visible.
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.EffectIcon01 + index), true);
		getManageGameObject((int)EUiObject.EffectIcon01 + index).animation.Play(effectAnimationNamaTbl[(int)animationNameId]);
	}

	/**
	 * エフェクトアニメーションフレーム取得
	 * @param index			アイコンインデックス
	 * @param animationNameId アニメーションインデックス
	 * @return フレーム
	 */
	private float getFrameAnimationIconEffect(int index, EEffectAnimationName animationNameId)
	{
		if ((index < 0) || (mResultNum <= index))
		{
			return 0;
		}
		// Returns the clip's current time in seconds, which IconEffect compares with
		// effectIconHalfTime.
		return getManageGameObject((int)EUiObject.EffectIcon01 + index).animation[effectAnimationNamaTbl[(int)animationNameId]].time;
	}

	/**
	 * 昇格位置を取得
	 * 昇格番目
	 * @return 結果
	 */
	private int getPromoteIndex()
	{
		// One-based position of the promoted icon, used by IconNext and requestLoadTexture.
		return m_gachaInfo.continue_count + 1;
	}


	/**
	 * 開放
	 */
	public override void release()
	{
		// Resets the white fade colour set during the detail and drop-movie transitions.
		GameManager.resetFadeColor(eFadeList.Normal);

		// ショートカットメニュー表示設定
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, new object[]{true});

		// テクスチャ開放
		mResourceIdContainer.ReleaseResourceAll();

		// The base release runs after the textures are freed.
		base.release();
	}
}
