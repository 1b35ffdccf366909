/*
 * Shows the detail screen for one character unit inside the my page UI, with a 2D card or a
 * rotatable 3D model. readywait resolves the unit and its equipment, asks the my page screen for
 * data, builds the equipment parameters and requests every texture, model and motion. update then
 * runs eStep: it waits for loads and fades, fills the UI, and handles tab switching, favorite
 * dialogs and the combination list while Idle. When the screen closes it sends a favorite request
 * only if the flag changed, restores the my page objects and calls requestDead. updateModel runs
 * its own model and motion state machines every frame once the first play is cleared.
 * sendButtonMessage only records input (iNextButton, inputBack_, step changes), which update and
 * updateModel consume later; calls to the my page screen need iMyPageScreenId_, which
 * messageCallback sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class screenInfoCharacter : BaseScreen
{
	/// <summary>
	/// Model loading state: initializeModel sets LoadWait, and updateModel moves to Idle once every
	/// requested model, weapon and motion resource reports loaded. Idle is reached even when no
	/// model prefab was requested.
	/// </summary>
	public enum eStepModel		//!< ステップ .
	{
		None = 0,				//!< 初期値 .
		LoadWait,				//!< リソース読み込み待ち .
		Idle,					//!< 通常状態 .
		//
		_Max,					//!< 終端 .
	}

	/// <summary>
	/// Motion state of the 3D model. It stays None unless all three motion clips were requested, so
	/// the motion switch in updateModel does nothing in that case. Ftwk loops the idle clip,
	/// DamageStart plays the damage clip once, and DamageEnd lasts one frame before the crossfade
	/// back to Ftwk.
	/// </summary>
	public enum eStepMotion		//!< モーションステップ .
	{
		None = 0,				//!< 初期値 .
		Ftwk,					//!< 待機モーション .
		DamageStart,			//!< ダメージモーション .
		DamageEnd,				//!< ダメージ終了モーション .
		//
		_Max,					//!< 終端 .
	}

	/// <summary>
	/// Position and scale applied when the model is instantiated. scaleDivision runs right after
	/// and overwrites both from unit_.scale_posy, so these values are only the first ones set.
	/// </summary>
	public const float MODEL_SCALE = 380f;	//!< モデルスケール .
	public const float MODEL_YOFS = -290f;	//!< モデルのYオフセット値 .
	/// <summary>
	/// Degrees of yaw per unit of horizontal touch delta. For example, a delta x of 40 turns the
	/// model by 40 × 0.25 = 10 degrees, and fRotateModel_ falls by 10.
	/// </summary>
	public const float MODEL_ROTATE_RATE = 0.25f;		//!< モデルの移動補正値 .
	/// <summary>
	/// Once the finger lifts, the spin speed falls linearly from fRotateSpeedMax_ to zero over this
	/// many seconds.
	/// </summary>
	public const float MODEL_ROTATE_DECELERATE_TIME = 0.5f ;	//!< モデルの慣性がかかって止まるのにかかる時間（秒） .
	/// <summary>
	/// If the touch moved no more than this distance between press and release, the release counts
	/// as a tap and starts the damage motion instead of only a spin.
	/// </summary>
	public const float MODEL_ACTION_DIS  = 10f ;		//!< ↑モデルのモーション実行距離 .
	/// <summary>
	/// scaleDivision adds this to the model's y position when the unit master enables a menu
	/// shadow.
	/// </summary>
	public const float MODEL_SHADOW_UP_POS = 50f ;		//!< モデルが小さくなった時の影補正値 .

	private GameObject			myPageBg_ = null;			//!< マイページの背景 .
	private GameObject			rootBgObject_ = null;		//!< 特殊進化画面のルートオブジェクトの格納先 .
	private GameObject			rootObject_ = null;			//!< 特殊進化画面のルートオブジェクトの格納先 .
	private GameObject			topBgObject_ = null;		//!< 背景情報親の格納先 .
	private GameObject			topObject_ = null;			//!< 上部表示情報親の格納先 .
	private GameObject			backObject_ = null;			//!< 背景の格納先 .
	private GameObject			frameObject_ = null;		//!< 上部表示情報の枠の格納先 .
	private GameObject			imageObject_ = null;		//!< キャラの格納先 .
	private GameObject			attributeObject_ = null;	//!< キャラの属性アイコンの格納先 .
	private GameObject			favoriteObject_ = null;		//!< キャラのお気に入りマークの格納先 .
	private GameObject			rera1Object_ = null;		//!< キャラのレアリティ１の格納先 .
	private GameObject			rera2Object_ = null;		//!< キャラのレアリティ２の格納先 .
	private GameObject			rera3Object_ = null;		//!< キャラのレアリティ３の格納先 .
	private GameObject			rera4Object_ = null;		//!< キャラのレアリティ４の格納先 .
	private GameObject			rera5Object_ = null;		//!< キャラのレアリティ５の格納先 .
	private GameObject			rera6Object_ = null;		//!< キャラのレアリティ６の格納先 .
	private GameObject			rera7Object_ = null;		//!< キャラのレアリティ７の格納先 .
	private GameObject			lockObject_ = null;			//!< お気に入りロックの格納先 .
	private GameObject			unlockObject_ = null;		//!< お気に入りアンロックの格納先 .
	private GameObject			modelObject_ = null;		//!< 3dモデル表示ボタンの格納先 .
	private GameObject			unmodelObject_ = null;		//!< 3dモデル非表示ボタンの格納先 .
	private GameObject			numberTextObject_ = null;	//!< NOのテキストの格納先 .
	private GameObject			nameTextObject_ = null;		//!< キャラ名テキストの格納先 .
	private GameObject			statusTopObject_ = null;	//!< ステータスメニューの親の格納先 .
	private GameObject			skillTopObject_ = null;		//!< スキルメニューの親の格納先 .
	private GameObject			equipTopObject_ = null;		//!< 装備メニューの親の格納先 .
	private GameObject			infoTopObject_ = null;		//!< 説明メニューの親の格納先 .
	private GameObject			statusButtonObject_ = null;	//!< ステータスボタンの格納先 .
	private GameObject			skillButtonObject_ = null;	//!< スキルボタンの格納先 .
	private GameObject			equipButtonObject_ = null;	//!< 装備ボタンの格納先 .
	private GameObject			infoButtonObject_ = null;	//!< 説明ボタンの格納先 .
	private GameObject			touchButtonObject_ = null;	//!< タッチ範囲ボタンの格納先 .
	/// <summary>
	/// Only the y positions of these two markers are read. Scaled by the UI screen scale, they
	/// bound the vertical band where a touch may start a model rotation.
	/// </summary>
	private GameObject			touchLeftTopObject_ = null;	//!< タッチ範囲の左上位置の格納先 .
	private GameObject			touchRightBottomObject_ = null;	//!< タッチ範囲の右下位置の格納先 .
	private GameObject			voiceObject_ = null;		//!< ボイスボタンの格納先 .
	private GameObject			boostInfoObjectL_ = null;				//!< ブーストキャンペーン情報の格納先 .
	private GameObject			boostInfoObjectR_ = null;				//!< ブーストキャンペーン情報の格納先 .
	private GameObject			combinationButton_ = null;				//!< 組み合わせスキルボタン
	//
	private GameObject			shadowObj_ = null;			//!< 影モデルの格納先 .
	/// <summary>
	/// Raised by the INFO_SLC_BACK button and read by updateModel. updateModel clears it at the end
	/// of every call, so a press that is not handled in that frame is dropped.
	/// </summary>
	private bool				inputBack_ = false;			//!< Backボタンの押下状態を格納 .
	/// <summary>
	/// Copied from the unit model master's menu_shadow, where non-zero means true. It decides
	/// whether the shadow child is shown and whether scaleDivision lifts the model.
	/// </summary>
	private bool				shadowFlag_ = false;		//!< モデルに影をつけるかどうか保持しているフラグ
	/// <summary>
	/// Set in readywait. setActive3d reads it to decide whether the combination button comes back
	/// when the view leaves 3D mode.
	/// </summary>
	private bool				combiMenu_ = false;			//!< 組み合わせスキル表示をするかどうか保持しているフラグ .


	/// <summary>
	/// Built in readywait from the unit and its equipment. It feeds the status tab stats, the
	/// equipment tab slots and the equipment icon textures and rarities.
	/// </summary>
	private GameManager.UnitEquipParameter unitEquipParameter_ = null;

	/// <summary>
	/// start finds these four objects under MyPage3dRoot. It turns the character camera and model
	/// on and the pub camera and model off, and EndWait reverses this.
	/// </summary>
	private GameObject object3dCharacterModel = null; // 3Dキャラクター用Model .
	private GameObject object3dCharacterCamera = null; // 3Dキャラクター用Camera .
	private GameObject object3dPubModel = null; // パブモデル .
	private GameObject object3dPubCamera = null; // パブカメラ . 
	/// <summary>
	/// Active flags of the pub model and camera as start found them, so that EndWait turns them
	/// back on only if they were on before.
	/// </summary>
	private bool bActive3dPubModel = false;
	private bool bActive3dPubCamera = false;

	/// <summary>
	/// Main screen flow: LoadWait → Ready → Idle, with side trips to DialogWait or the combination
	/// list, then Net → NetWait (only when a favorite request is sent) → EndStart → EndWait → End.
	/// </summary>
	public enum eStep			//!< ステップ .
	{
		None = 0,			//!< 初期値 .
		LoadWait,			//!< ロード待ち .
		Ready,				//!< 準備 .
		Idle,				//!< 通常状態 .
		DialogWait,			//!< ダイアログ待ち .
		CombinationListInit,// 組み合わせスキル一覧 初期化 .
		CombinationList,	// 組み合わせスキル一覧 .
		Net,				//!< ネットワーク .
		NetWait,			//!< ネットワーク待ち .
		EndStart,			//!< 終了中 .
		EndWait,			//!< 終了中待ち .
		End,				//!< 終了 .
		//
		_Max,				//!< 終端 .
	}
	
	public enum eButton			//!< ボタン整列 .
	{
		Status = 0,			//!< ステータス .
		Skill,				//!< スキル .
		Equip,				//!< 装備 .
		Info,				//!< 説明 .
		_Max,				//!< 終端 .
	}
	
	/// <summary>
	/// Local ids of the Common button group. They are numbered from 1 in declaration order, and
	/// sendButtonMessage matches them against iLocalId_ of click events.
	/// </summary>
	private enum eButtonLocalId	//!< ボタンのローカルID (eButtonUniqueId.Common) .
	{
		INFO_SLC_CLOSE = 1,
		INFO_SLC_LOCK_ON,
		INFO_SLC_LOCK_OFF,
		INFO_SLC_MODEL_ON,
		INFO_SLC_MODEL_OFF,
		INFO_SLC_STATUS,
		INFO_SLC_SKILL,
		INFO_SLC_EQUIP,
		INFO_SLC_INFO,
		INFO_SLC_COMBI,
		INFO_SLC_BACK,
		INFO_SLC_VOICE,
	}
	
	/// <summary>
	/// Current step of the main state machine that update drives. sendButtonMessage also writes it
	/// to leave Idle.
	/// </summary>
	private eStep iStep_ = eStep.None;							//!< ステップ .
	
	/// <summary>
	/// Tab currently drawn. It starts at _Max so the first updateBackBord call sees a difference
	/// from iNextButton and builds the Status tab. updateBackBord redraws only while the two
	/// differ.
	/// </summary>
	private eButton iButton = eButton._Max;						//!< ボタンを格納 .
	/// <summary>
	/// Tab requested by the tab buttons. updateBackBord picks it up on the next Idle update.
	/// </summary>
	private eButton iNextButton = eButton.Status;				//!< ボタンの次を格納 .
	private UnitIcon objectIcon_ = null;						//!< アイコン .
	private UnitIcon objectEquipIcon_ = null;					//!< 装備アイコン .
	
	private INetReqMypages_getAsyncMypageData.SUnit unit_ = null;		//!< ユニットのパラメータを格納 .
	private INetReqMypages_getAsyncMypageData.SEquip[] equip_ = null;	//!< 装備のパラメータを格納 .
	/// <summary>
	/// Equipment keyed by sequence id, fetched from the my page screen only when no equipment array
	/// came through the constructor (equip_ is null).
	/// </summary>
	private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_ = null;

	/// <summary>
	/// Favorite update request created in the Net step. NetWait polls it for completion.
	/// </summary>
	private INetReqUnits_setFavorite iNetReqFavorite = null;//!< お気に入りを格納 .
	
	/// <summary>
	/// Sequence id used by readywait to find the unit in the my page unit list. The constructor
	/// that takes a unit directly stores -1 here.
	/// </summary>
	private long unit_seq_id_ = 0;								//!< 管理ｉｄを格納 .
	private bool bEnableFavorite_ = false;						//!< お気に入り設定可能 .
	/// <summary>
	/// When true, the status tab shows level 1, hides experience and reads raw unit stats instead
	/// of the equipment-adjusted ones.
	/// </summary>
	private bool bEnableDefault_ = false;						//!< 持ってない場合のデフォルト表示 .
	/// <summary>
	/// When true, readywait turns the combination skill menu off whatever the master data holds.
	/// </summary>
	private bool bOtherPlayer_ = false;							//!< 他プレイヤーキャラモデルか .
	
	/// <summary>
	/// Whether the my page parameter plate was already visible when start ran. If it was not, start
	/// shows it and EndStart hides it again.
	/// </summary>
	private bool bParameterDisp_ = false;						//!< パラメータインの表示設定を格納 .
	private bool bFavoriteFlag_ = false;						//!< お気に入りのフラグ .
	/// <summary>
	/// Whether the 3D model view is on. setActive3d switches it, and updateModel uses it to choose
	/// between back handling and touch rotation.
	/// </summary>
	private bool bModelFlag_ = false;							//!< 3dモデルのフラグ .
	/// <summary>
	/// Set in readywait when a boost is active for this unit. It enables the auto-hiding boost
	/// panel and changes how Back behaves.
	/// </summary>
	private bool bEnableBoostMark_ = false;						//!< ブーストキャンペーン中か .
	/// <summary>
	/// Stays 1 unless readywait finds boost data, in which case it takes that data's rate for the
	/// panel text.
	/// </summary>
	private float boostRate_ = 0f;								//!< ブースト倍率 .
	//
	private uint charaTexResId_ = 0;							//!< キャラテクスチャリクエストナンバー .
	private uint backTexResId_ = 0;								//!< 背景テクスチャリクエストナンバー .
	private uint frameTexResId_ = 0;							//!< 枠テクスチャリクエストナンバー .
	private uint iconTexResId_ = 0;								//!< アイコンテクスチャリクエストナンバー .
	private uint[] iconEquipTexResId_ = null;					//!< 装備アイコンテクスチャリクエストナンバー .
	//
	ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();


	/// <summary>
	/// Model and motion request ids. updateModel treats zero as "not requested" and skips those
	/// entries in both the load wait and the setup.
	/// </summary>
	private uint charaModelResId_ = 0;							//!< キャラモデルリクエストナンバー .
	private uint charaMotionResId_ = 0;							//!< 待機モーションリクエストナンバー .
	private uint charaMotionDamageResId_ = 0;					//!< ダメージモーションリクエストナンバー .
	private uint charaMotionDamageEndResId_ = 0;				//!< ダメージ終了モーションリクエストナンバー .

	private uint charaWeaponLeftResId_ = 0;						//!< 武器モデルリクエストナンバー .
	private uint charaWeaponRightResId_ = 0;					//!< 武器モデルリクエストナンバー .
	private uint charaWeaponEx1ResId_ = 0;						//!< 武器モデルリクエストナンバー .
	private uint charaWeaponEx2ResId_ = 0;						//!< 武器モデルリクエストナンバー .

	//
	private GameObject modelCharacter_ = null;					//!< キャラオブジェクトの格納先 .

	private GameObject modelWeaponLeft_ = null;					//!< 武器オブジェクトの格納先 .
	private GameObject modelWeaponRight_ = null;				//!< 武器オブジェクトの格納先 .
	private GameObject modelWeaponEx1_ = null;					//!< 武器オブジェクトの格納先 .
	private GameObject modelWeaponEx2_ = null;					//!< 武器オブジェクトの格納先 .

	/// <summary>
	/// jointModel_ is the face joint whose material offset changeFace moves. The other four joints
	/// are the hand and extra weapon mount points, where weapon prefabs are parented.
	/// </summary>
	private GameObject jointModel_ = null;						//!< モデルに接続されているジョイントの格納先 .
	private GameObject jointLeft_ = null;						//!< モデルに接続されているジョイントの格納先 .
	private GameObject jointRight_ = null;						//!< モデルに接続されているジョイントの格納先 .
	private GameObject jointEx1_ = null;						//!< モデルに接続されているジョイントの格納先 .
	private GameObject jointEx2_ = null;						//!< モデルに接続されているジョイントの格納先 .
	private Animation modelAnimation_ = null;					//!< モデルのアニメーション .
	
	private eStepModel iStepModel_ = eStepModel.None;			//!< ステップ .
	private eStepMotion iStepMotion_ = eStepMotion.None;		//!< ステップ .

	/// <summary>
	/// Yaw of the model in degrees, starting at 125. The model uses it as is, and the shadow is
	/// turned by its negative.
	/// </summary>
	private float fRotateModel_ = 125f;							//!< モデルの回転値 .
	/// <summary>
	/// Last drag delta scaled to degrees, kept as the starting speed for the deceleration after
	/// release.
	/// </summary>
	private float fRotateSpeedMax_ = 0f;						//!< モデルの回転スピードの最大値 .
	private float fRotateSpeed_ = 0f;							//!< モデルの回転スピード .
	/// <summary>
	/// Seconds of deceleration left. It is zero while dragging or at rest, and set to
	/// MODEL_ROTATE_DECELERATE_TIME on release.
	/// </summary>
	private float fRotateTime_ = 0f;							//!< モデルの回転の残り時間(秒)（３Ｄモデルに影響あり） .
	private string motion_fw_name ;								//!< Fowaitのアニメーション名 .
	private string motion_damage_name;							//!< ダメージのアニメーション名 .
	private string motion_damage_end_name;						//!< ダメージ終了のアニメーション名 .
	//
	private CommonDialog.Mediator dialogMediator_ = null;		//!< メディエイター .
	/// <summary>
	/// Id of the favorite dialog object. DialogWait polls it through isObjectAlive to know when the
	/// dialog has closed.
	/// </summary>
	private uint iDialogId_ = BaseObject.ID_NULL;		//!< 配置ダイアログ .
	/// <summary>
	/// True while a touch that began inside the allowed vertical band is being tracked as a drag.
	/// It is cleared on release.
	/// </summary>
	private bool bInputTouchEnable	=	false ;

	/// <summary>
	/// Handle of the last voice played. Zero means no voice has been started, and both the voice
	/// button and release stop a non-zero handle with a 0.5 fade.
	/// </summary>
	private uint voiceHandle_ = 0u;								//!< ボイスの再生ハンドル格納用
	/// <summary>
	/// Id of the my page screen, set when messageCallback receives ScreenId. Every
	/// BaseScreen.sendMessage to my page in this class uses it.
	/// </summary>
	private uint iMyPageScreenId_ = 0u;							//!< マイページ画面のID .
	/// <summary>
	/// Grey colour for buttons of tabs that are not selected. It is set at the end of start, before
	/// updateBackBord first uses it.
	/// </summary>
	private Color normalColor_;									//!< 非選択ボタンの色 .
	private uint combiListObjId_ = 0u;							//!< 組み合わせスキル一覧のID .

	/// <summary>
	/// The four helpers below act on one of two boost panels: boostInfoPosType 0 picks the left
	/// panel and its "_L" clips, and any other value, including the initial -1, picks the right
	/// one.
	/// </summary>
	private void playMenuInAnimation() {
		if ( boostInfoPosType == 0 ) {
			boostInfoObjectL_.animation.Play( "ui_03_boost_in_L" ) ;
		} else {
			boostInfoObjectR_.animation.Play( "ui_03_boost_in" ) ;
		}
	}
	private void playMenuOutAnimation() {
		if ( boostInfoPosType == 0 ) {
			boostInfoObjectL_.animation.Play( "ui_03_boost_out_L" ) ;
		} else {
			boostInfoObjectR_.animation.Play( "ui_03_boost_out" ) ;
		}
	}
	/// <summary>
	/// Readywait calls this once to set the out clip to its first frame, so the panel starts in its
	/// shown pose without playing.
	/// </summary>
	private void setZeroFrameMenuOutAnimation() {
		if ( boostInfoPosType == 0 ) {
			Utility.setAnimZeroFrame( boostInfoObjectL_.animation, "ui_03_boost_out_L" ) ;
		} else {
			Utility.setAnimZeroFrame( boostInfoObjectR_.animation, "ui_03_boost_out" ) ;
		}
	}
	/// <summary>
	/// Returns true once the panel picked by boostInfoPosType has no animation playing, which ends
	/// the InWait and OutWait steps.
	/// </summary>
	private bool isEndMenuAnimation() {
		if ( boostInfoPosType == 0 ) {
			if ( boostInfoObjectL_.animation.isPlaying == true ) {
				return false ;
			}
		} else {
			 if ( boostInfoObjectR_.animation.isPlaying == true ) {
				return false ;
			 }
 		}
		return true ;
	}

	/// <summary>
	/// Panel side from the unit master, read in readywait; 0 means the left panel.
	/// </summary>
	private int boostInfoPosType = -1 ;												//!< 表示位置
	private CountDownTimer menuScreenOutStartTimer_ = new CountDownTimer() ;		//!< メニュー画面OUT時間管理
	/// <summary>
	/// Auto-hide cycle of the boost panel: In counts down and then runs OutStart → OutWait → Out. A
	/// touch while Out runs InStart → InWait → In.
	/// </summary>
	private enum MenuScreenOutStep {												//!< メニュー画面OUT ステップ定義
		Init,
		OutStart,
		OutWait,
		Out,
		InStart,
		InWait,
		In,
	};
	private MenuScreenOutStep menuScreenOutStep ;									//!< メニュー画面OUT ステップ
	/// <summary>
	/// Set by updateModel when Back is pressed while the boost panel is not fully shown. Because
	/// updateModel runs after this method in the same frame, the flag is read on the next frame and
	/// cleared at the end of that call.
	/// </summary>
	private bool menuScreenInButtonTouchFlag ;										//!< 右下ボタンをタップしたか
	/// <summary>
	/// Runs once per Idle update, and only while a boost is active. Ready resets the step to Init
	/// on each entry to Idle.
	/// </summary>
	private void updateMenuScreenOut() {
		switch( menuScreenOutStep ) {
		case MenuScreenOutStep.Init:
			menuScreenInButtonTouchFlag = false ;
			menuScreenOutStartTimer_.startTimer( GameManager.DefMenuScreenOutStartTimer ) ;
			// Init jumps straight to In, skipping InStart, because the panel already rests at the
			// first frame of its out clip and needs no in animation.
			menuScreenOutStep = MenuScreenOutStep.In ;
			break;
		case MenuScreenOutStep.InStart:
			playMenuInAnimation() ;
			menuScreenOutStep = MenuScreenOutStep.InWait ;
			break;
		case MenuScreenOutStep.InWait:
			if ( isEndMenuAnimation() == false ) {
				break ;
			}
			menuScreenOutStartTimer_.startTimer(GameManager.DefMenuScreenOutStartTimer) ;
			menuScreenOutStep = MenuScreenOutStep.In ;
			break;
		case MenuScreenOutStep.In:
			// A touch while shown restarts the countdown, so the panel stays up as long as the
			// user keeps pressing Back.
			if ( menuScreenInButtonTouchFlag ) {
				menuScreenOutStartTimer_.startTimer( GameManager.DefMenuScreenOutStartTimer ) ;
			}
			// When the timer set from GameManager.DefMenuScreenOutStartTimer runs out, the panel
			// starts to slide out.
			if ( menuScreenOutStartTimer_.remainTotalSeconds <= 0 ) {
				menuScreenOutStep = MenuScreenOutStep.OutStart ;
			}
			break;
		case MenuScreenOutStep.OutStart :
			playMenuOutAnimation() ;
			menuScreenOutStep = MenuScreenOutStep.OutWait ;
			break;
		case MenuScreenOutStep.OutWait:
			if ( isEndMenuAnimation() == false ) {
				break ;
			}
			menuScreenOutStep = MenuScreenOutStep.Out ;
			break;
		case MenuScreenOutStep.Out:
			if ( menuScreenInButtonTouchFlag ) {
				menuScreenOutStep = MenuScreenOutStep.InStart ;
			}
			break;
		}
		// Cleared on every call, so only the touch flagged since the previous frame is acted on.
		menuScreenInButtonTouchFlag = false ;
	}


	//==============================================================================
	
	public screenInfoCharacter( long unit_seq_id, bool bFavorite ) {				//!< 引数付きコンストラクタ .
		DebugLog.Print( "Create Common InfoCharacter", DebugLog.Category.ALL ) ;
		
		unit_seq_id_ = unit_seq_id ;
		bEnableFavorite_ = bFavorite ;
		bEnableDefault_ = false ;
		
		unit_ = null ;
		equip_ = null ;
		
		bEnableBoostMark_ = false ;
		bOtherPlayer_ = false ;
		boostRate_ = 1f ;
	}
	/// <summary>
	/// Used when the unit and its equipment are passed in directly. Favorite editing is off and the
	/// sequence id is -1, so readywait does not search the unit list.
	/// </summary>
	public screenInfoCharacter( INetReqMypages_getAsyncMypageData.SUnit unit, INetReqMypages_getAsyncMypageData.SEquip[] equip, bool bEnableDefault, bool otherPlayer ) {
		DebugLog.Print( "Create Common InfoCharacter", DebugLog.Category.ALL ) ;

		unit_seq_id_ = -1 ;
		bEnableFavorite_ = false ;
		bEnableDefault_ = bEnableDefault ;
		
		unit_ = unit ;
		equip_ = equip ;
		
		bEnableBoostMark_ = false ;
		bOtherPlayer_ = otherPlayer ;
		boostRate_ = 1f ;
	}

	/// <summary>
	/// Handles clicks only while Idle and returns true when it consumes one. Tab buttons only set
	/// iNextButton, and the redraw happens in update. Close and system Back jump to Net, which
	/// sends any favorite change before closing.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam ) {
		if( iStep_ == eStep.Idle && pParam.iInputType_ == eInputType.Click ){
			if( pParam.iId_ == (uint)eButtonUniqueId.Common ){
				switch( (eButtonLocalId)pParam.iLocalId_ ){
					case eButtonLocalId.INFO_SLC_CLOSE:		//閉じる.
						iStep_ = eStep.Net ;
						GameManager.playSe( GameManager.eSeType.SeType_Cancel ) ;
						return true;
						
					case eButtonLocalId.INFO_SLC_LOCK_ON:		//ON.
						{
							// The flag and lock icons change at once, but the server is not
							// contacted here: Net compares bFavoriteFlag_ with unit_.is_favorite
							// when the screen closes.
							setActiveLock( true, false ) ;
							
							//ダイアログ作成.
							createDialog( true ) ;
							// DialogWait blocks further Idle handling until the dialog object is
							// gone.
							iStep_ = eStep.DialogWait ;
							
							GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
						}
						return true;
						
					case eButtonLocalId.INFO_SLC_LOCK_OFF:	//OFF.
						{
							setActiveLock( false, false ) ;

							//ダイアログ作成.
							createDialog( false ) ;
							iStep_ = eStep.DialogWait ;
							
							GameManager.playSe( GameManager.eSeType.SeType_Cancel ) ;
						}
						return true;
						
					case eButtonLocalId.INFO_SLC_MODEL_ON:	//ON.
						{
							setActive3d( true, false ) ;
							GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
						}
						return true;
						
					case eButtonLocalId.INFO_SLC_MODEL_OFF:	//OFF.
						{
							setActive3d( false, false ) ;
							GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
						}
						return true;
						
					case eButtonLocalId.INFO_SLC_STATUS:		//ステータス .
						iNextButton = eButton.Status ;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
						return true;
						
					case eButtonLocalId.INFO_SLC_SKILL:		//スキル .
						iNextButton = eButton.Skill ;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
						return true;
						
					case eButtonLocalId.INFO_SLC_EQUIP:		//装備 .
						iNextButton = eButton.Equip ;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
						return true;
						
					case eButtonLocalId.INFO_SLC_INFO:		//説明 .
						iNextButton = eButton.Info ;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
						return true;

					case eButtonLocalId.INFO_SLC_COMBI:		//組み合わせスキル .
						iStep_ = eStep.CombinationListInit;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
						return true;

					// Only flags the press. updateModel decides whether to close or to bring the
					// boost panel back, and only while the 3D view is off.
					case eButtonLocalId.INFO_SLC_BACK:		//戻る .
						inputBack_ = true;
						return true;

					case eButtonLocalId.INFO_SLC_VOICE:		//ボイス .
						{
							// Any voice still playing is faded out over 0.5 before the unit's
							// general cue starts. A cue of -1 plays nothing, the same test
							// readywait uses to disable the button.
							MessageData.UnitVoiceMaster voice = GameManager.getUnitVoiceMaster( unit_.unit_id );
							if ( voice != null ) {
								// ボイスが再生中であれば止める
								if( 0 < voiceHandle_ ) {
									SystemManager.getSoundManager().StopVoice( voiceHandle_, 0.5f );
								}

								int iVoiceCue = voice.unit_general;
								if ( iVoiceCue != -1 ) {
									// ボイスの再生
									voiceHandle_ = SystemManager.getSoundManager().PlayVoice( iVoiceCue );
								}
							}
						}
						return true;
				}
			}else if( pParam.iId_ == (uint)eButtonUniqueId.System ){
				switch( (eButtonSystemLocalId)pParam.iLocalId_ ){
					case eButtonSystemLocalId.Back:			//Backボタン .
						GameManager.playSe( GameManager.eSeType.SeType_Cancel ) ;
						iStep_ = eStep.Net ;
						return true;
				}
			}
		}
		return false;
	}

	//ダイアログ作成.
	private void createDialog( bool bLock ){
		CommonDialog objCD = new CommonDialog() ;
		iDialogId_ = addObject( objCD, "UI_00" ) ;
		dialogMediator_ = objCD.getMediator() ;
		if( bLock == true ){
			dialogMediator_.setupDialog( CommonDialog.Small, SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 97 ), false, false, new string[1]{ "OK" } ) ;
		}else{
			dialogMediator_.setupDialog( CommonDialog.Small, SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 98 ), false, false, new string[1]{ "OK" } ) ;
		}
		dialogMediator_.setButtonType( 0, CommonDialog.ButtonType.ColorRed ) ;
		dialogMediator_.setToneDown( true ) ;
		dialogMediator_.setBackButton( 0 ) ;
	}

	//ダイアログ生存確認.
	private bool isDialogAlive(){
		return isObjectAlive( iDialogId_ ) ;
	}
	
	/// アイコン初期化 .
	private void initializeIcon() {
		GameObject obj = null ;
		if( 0 != iconTexResId_ ){
			objectIcon_	=	new UnitIcon() ;
			addObject( objectIcon_, "UI_03_mypage" ) ;
			objectIcon_.parentObject = statusTopObject_ ;
			objectIcon_.setScale( new Vector3( 96f, 96f, 1f ) ) ;
			objectIcon_.SetTexture( iconTexResId_ ) ;
			objectIcon_.SetUnitData( unit_, "", "" ) ;
			objectIcon_.setActiveFlag( true ) ;
			objectIcon_.addDepthVal( 100 ) ;
			obj = Utility.getGameObject( statusTopObject_, "icon-chara" ) ;
			// The icon is placed where the "icon-chara" placeholder sits in the status panel.
			objectIcon_.setPos( obj.transform.localPosition ) ;
			if( bEnableBoostMark_ ){
				objectIcon_.SetBoostFlag( true ) ;
			}
		}
		
		for( int i = 0; i < iconEquipTexResId_.Length; i++ ){
			if( 0 != iconEquipTexResId_[ i ] ){
				objectEquipIcon_ = new UnitIcon() ;
				addObject( objectEquipIcon_, "UI_03_mypage" ) ;
				objectEquipIcon_.parentObject = equipTopObject_ ;
				objectEquipIcon_.setScale( new Vector3( 96f, 96f, 1f ) ) ;
				objectEquipIcon_.SetTexture( iconEquipTexResId_[ i ] ) ;
				objectEquipIcon_.SetCategory( DataList.eCategory.Equip ) ;
				objectEquipIcon_.SetMark( DataList.eMarkType.None ) ;
				objectEquipIcon_.SetAppend( DataList.eAppendType.None ) ;
				// Indexing equip[i] relies on readywait setting iconEquipTexResId_[i] to non-zero
				// only when equip[i] exists and i is below equipMax.
				objectEquipIcon_.SetRarity( unitEquipParameter_.equip[ i ].equip.rarity ) ;
				objectEquipIcon_.SetUpperText( string.Empty ) ;
				objectEquipIcon_.SetUnderText( string.Empty ) ;
				objectEquipIcon_.setActiveFlag( true ) ;
				objectEquipIcon_.addDepthVal( 100 ) ;
				obj = Utility.getGameObject( equipTopObject_, EQUIP_LABEL[ i ][ (int)EquipObject.Icon ] ) ;
				objectEquipIcon_.setPos( obj.transform.localPosition ) ;
				UIWidget wdgt = obj.GetComponent< UIWidget >() ;
				// The 96×96 scale set earlier is replaced with the size of the placeholder widget,
				// so the icon matches the layout.
				objectEquipIcon_.setScale( new Vector3( wdgt.width, wdgt.height, 1f ) ) ;
			}
		}
	}

	/// <summary>
	/// Column indexes into each EQUIP_LABEL row: the slot base when equipped, the base when the
	/// slot is absent, the icon placeholder and the name label.
	/// </summary>
	private enum EquipObject {				//!< 装備オブジェクトの並び .
		Base = 0,				//!< ベース装備あり .
		NoBase,					//!< ベース装備なし .
		Icon,					//!< アイコン .
		Label,					//!< 装備名 .
		Max,					//!< 終端 .
	}
	/// <summary>
	/// One row per equipment slot. The row count sets how many slots readywait loads icons for and
	/// how many initializeIcon and the equipment tab handle.
	/// </summary>
	private static string[][] EQUIP_LABEL = new string[][]{	//!< 装備オブジェクト名 .
		new string[]{	//１番目の装備 .
			"equip-base",
			string.Empty,
			"icon-eq",
			"label-eqname",
		},
		new string[]{	//２番目の装備 .
			"equip-base_1",
			"equip-base_deco",
			"icon-eq_1",
			"label-eqname_1",
		},
	};
	
	//==============================================================================
	/// モデル初期化 .
	private void initializeModel() {
		modelCharacter_ = null ;
		iStepModel_ = eStepModel.LoadWait ;
		iStepMotion_ = eStepMotion.None ;
		fRotateModel_ = 125f ;

		string fileName = string.Empty ;

		ulong modelUnitId = unit_.unit_id;
		int leftWeaponNo	= unit_.left_weapon_no;
		int rightWeaponNo	= unit_.right_weapon_no;
		int ex1WeaponNo		= unit_.ex1_weapon_no;
		int ex2WeaponNo		= unit_.ex2_weapon_no;
		// The equip_ path is for data passed to the constructor, and the equipList_ path is for
		// data fetched from the my page screen.
		if( equip_ != null && equip_.Length > 0 &&
			equip_[ 0 ].sacred != null &&
			equip_[ 0 ].sacred.units.ContainsKey( unit_.unit_id ) ) {
			modelUnitId = equip_[ 0 ].sacred.units[ unit_.unit_id ].model_unit_id ;
			leftWeaponNo = equip_[ 0 ].sacred.units[ unit_.unit_id ].left_weapon_no ;
			rightWeaponNo = equip_[ 0 ].sacred.units[ unit_.unit_id ].right_weapon_no ;
			ex1WeaponNo = equip_[ 0 ].sacred.units[ unit_.unit_id ].ex1_weapon_no ;
			ex2WeaponNo = equip_[ 0 ].sacred.units[ unit_.unit_id ].ex2_weapon_no ;
		} else if( equipList_ != null && equipList_.ContainsKey( unit_.GetEquipSeqId(0) ) &&
				   equipList_[ unit_.GetEquipSeqId(0) ].sacred != null &&
				   equipList_[ unit_.GetEquipSeqId(0) ].sacred.units.ContainsKey( unit_.unit_id ) ) {
			modelUnitId = equipList_[ unit_.GetEquipSeqId(0) ].sacred.units[ unit_.unit_id ].model_unit_id ;
			leftWeaponNo = equipList_[ unit_.GetEquipSeqId(0) ].sacred.units[ unit_.unit_id ].left_weapon_no ;
			rightWeaponNo = equipList_[ unit_.GetEquipSeqId(0) ].sacred.units[ unit_.unit_id ].right_weapon_no ;
			ex1WeaponNo = equipList_[ unit_.GetEquipSeqId(0) ].sacred.units[ unit_.unit_id ].ex1_weapon_no ;
			ex2WeaponNo = equipList_[ unit_.GetEquipSeqId(0) ].sacred.units[ unit_.unit_id ].ex2_weapon_no ;
		}
		
		
		// modelUnitId only selects the model master, which gives the shadow flag and motion names.
		// The prefab below is named from unit_.model_no.
		MessageData.UnitModelDataMaster pMaster = GameManager.getUnitModelDataMaster( modelUnitId ) ;

		// 影フラグ
		shadowFlag_ = pMaster.menu_shadow == 0 ? false : true ;

		// モーション名
		motion_fw_name = pMaster.motion_fw;
		motion_damage_name = pMaster.motion_dmg;
		// The damage end clip name is derived from the damage clip name through
		// GlobalWork.GetEndMotionName.
		motion_damage_end_name = Common.GlobalWork.GetEndMotionName( pMaster.motion_dmg ) ;

		/// モデルPrefab読み込み .
		fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.CharaModelPrefab, unit_.model_no ) ;
		charaModelResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false ) ) ;

		/// モデルアニメーション読み込み .
		if( !string.IsNullOrEmpty( motion_fw_name ) ){
			// Clip paths are the motion base path plus the clip name from the master, so an empty
			// name leaves its request id at zero.
			fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.CharaMotionAnim, 0 ) + motion_fw_name;
			charaMotionResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.ANIMATION_CLIP, EResourceLocation.OVER_RIDE, false ) ) ;
		}

		/// ダメージアニメーションの読み込み .
		if ( !string.IsNullOrEmpty( motion_damage_name ) ) {
			fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.CharaMotionAnim, 0 ) + motion_damage_name;
			charaMotionDamageResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.ANIMATION_CLIP, EResourceLocation.OVER_RIDE, false ) ) ;
		}
		/// ダメージ終了アニメーションの読み込み .
		if ( !string.IsNullOrEmpty( motion_damage_end_name ) ) {
			fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.CharaMotionAnim, 0 ) + motion_damage_end_name;
			charaMotionDamageEndResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.ANIMATION_CLIP, EResourceLocation.OVER_RIDE, false ) ) ;
		}

		/// モデル武器Prefab読み込み .
		if( leftWeaponNo != 0 ){
			fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.WeaponPrefab, leftWeaponNo ) ;
			charaWeaponLeftResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false ) ) ;
		}
		if( rightWeaponNo != 0 ){
			fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.WeaponPrefab, rightWeaponNo ) ;
			charaWeaponRightResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false ) ) ;
		}
		if( ex1WeaponNo != 0 ){
			fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.WeaponPrefab, ex1WeaponNo ) ;
			charaWeaponEx1ResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false ) ) ;
		}
		if( ex2WeaponNo != 0 ){
			fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.WeaponPrefab, ex2WeaponNo ) ;
			charaWeaponEx2ResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false ) ) ;
		}

	}
	
	//==============================================================================
	private void setActiveModel( bool bDisp ) {
		if( null != modelCharacter_ ){
			// モデル表示
			Utility.setActiveFlagGameObjectInChildren( modelCharacter_, bDisp ) ;
			InitShadow() ;
			// 影表示
			if( shadowObj_ != null ){
				if( shadowFlag_ == false ) {
					Utility.setActiveFlagGameObjectInChildren( shadowObj_, false ) ;
				} else {
					Utility.setActiveFlagGameObjectInChildren( shadowObj_, true ) ;
					shadowObj_.transform.localRotation = Quaternion.Euler(-8f, -fRotateModel_, 0f);
					Common.GlobalWork.SetModelShadowColor( shadowObj_, ( Common.GlobalWork.CharaAttr)unit_.attribute ) ;
				}
			}
		}
	}
	
	//==============================================================================
	private void updateModel() {
		switch( iStepModel_ ){
			case eStepModel.LoadWait:			//ロード待ち .
				// A zero id was never requested, so it cannot hold the wait.
				if( 0 != charaModelResId_ && !ResourceManager.isLoaded( charaModelResId_ ) ){ break; }
				if( 0 != charaMotionResId_ && !ResourceManager.isLoaded( charaMotionResId_ ) ){ break; }
				if( 0 != charaMotionDamageResId_ && !ResourceManager.isLoaded( charaMotionDamageResId_ ) ){ break; }
				if( 0 != charaMotionDamageEndResId_ && !ResourceManager.isLoaded( charaMotionDamageEndResId_ ) ){ break; }

				if( 0 != charaWeaponLeftResId_ && !ResourceManager.isLoaded( charaWeaponLeftResId_ ) ){ break; }
				if( 0 != charaWeaponRightResId_ && !ResourceManager.isLoaded( charaWeaponRightResId_ ) ){ break; }
				if( 0 != charaWeaponEx1ResId_ && !ResourceManager.isLoaded( charaWeaponEx1ResId_ ) ){ break; }
				if( 0 != charaWeaponEx2ResId_ && !ResourceManager.isLoaded( charaWeaponEx2ResId_ ) ){ break; }

				// Everything below needs the prefab. Without one the step still moves to Idle,
				// with modelCharacter_ left null.
				if( 0 != charaModelResId_ ){
					
					GameObject mypage3dRoot = ResourceManager.getLoadedGameObject( "MyPage3dRoot" ) ;
					GameObject objCharacter = Utility.getGameObject( mypage3dRoot, "Character" ) ;
					GameObject objCharacterCamera = Utility.getGameObject( mypage3dRoot, "CharacterCamera" ) ;
					// The instance is parented under the "Character" object of MyPage3dRoot, the
					// object start turns on.
					modelCharacter_ = GameObject.Instantiate(ResourceManager.getPrefab(charaModelResId_)) as GameObject ;
					modelCharacter_.transform.parent = objCharacter.transform ;
					modelCharacter_.transform.localPosition = new Vector3( 0f, MODEL_YOFS, 0f ) ;
					modelCharacter_.transform.localRotation = Quaternion.Euler( 0f, fRotateModel_, 0f ) ;
					modelCharacter_.transform.localScale = new Vector3( MODEL_SCALE, MODEL_SCALE, MODEL_SCALE ) ;

					// This call overwrites the position and scale set just above with values
					// decoded from scale_posy.
					scaleDivision((ulong)unit_.scale_posy) ;
					
					// An Animation component is reused or added only when all three clips were
					// requested. Otherwise the model gets no clips and the motion state stays
					// None.
					if( 0 != charaMotionResId_ && 0 != charaMotionDamageResId_ && 0 != charaMotionDamageEndResId_ ){
						Animation moAni = modelCharacter_.GetComponent< Animation >();
						if ( modelCharacter_.GetComponent< Animation >() != null ) {
							modelAnimation_ = moAni ;
						}
						else {
							modelAnimation_ = modelCharacter_.AddComponent< Animation >() ;
						}
						
						modelAnimation_.AddClip( ResourceManager.getAnimationClip( charaMotionResId_), motion_fw_name ) ;
						modelAnimation_.AddClip( ResourceManager.getAnimationClip( charaMotionDamageResId_ ), motion_damage_name ) ;
						modelAnimation_.AddClip( ResourceManager.getAnimationClip( charaMotionDamageEndResId_ ), motion_damage_end_name ) ;
						// The idle clip loops from the start and the motion state becomes Ftwk,
						// which lets a tap start the damage motion.
						modelAnimation_.wrapMode = WrapMode.Loop ;
						modelAnimation_.Play( motion_fw_name ) ;
						Utility.setAnimationSpeed( modelAnimation_, 1f ) ;
						iStepMotion_ = eStepMotion.Ftwk ;
					}

					jointModel_ = Utility.getGameObject( modelCharacter_, Common.GlobalWork.s_jointOnjName[ (int)Common.GlobalWork.JointName.faceJoint ] ) ;

					jointLeft_ = Utility.getGameObject( modelCharacter_, Common.GlobalWork.s_jointOnjName[ (int)Common.GlobalWork.JointName.hand_l ] ) ;
					jointRight_ = Utility.getGameObject( modelCharacter_, Common.GlobalWork.s_jointOnjName[ (int)Common.GlobalWork.JointName.hand_r ] ) ;
					jointEx1_ = Utility.getGameObject( modelCharacter_, Common.GlobalWork.s_jointOnjName[ (int)Common.GlobalWork.JointName.subWeapon ] ) ;
					jointEx2_ = Utility.getGameObject( modelCharacter_, Common.GlobalWork.s_jointOnjName[ (int)Common.GlobalWork.JointName.thirdWeapon ] ) ;
					// Each weapon prefab is attached only when its resource was requested and the
					// matching joint exists on the model. It sits at the joint with no offset or
					// rotation and at unit scale.
					if( charaWeaponLeftResId_ != 0 && null != jointLeft_ ){
						modelWeaponLeft_ = GameObject.Instantiate(ResourceManager.getPrefab(charaWeaponLeftResId_)) as GameObject ;
						modelWeaponLeft_.transform.parent = jointLeft_.transform ;
						modelWeaponLeft_.transform.localPosition = Vector3.zero ;
						modelWeaponLeft_.transform.localRotation = Quaternion.identity ;
						modelWeaponLeft_.transform.localScale = new Vector3( 1f, 1f, 1f ) ;
					}
					if( charaWeaponRightResId_ != 0 && null != jointRight_ ){
						modelWeaponRight_ = GameObject.Instantiate(ResourceManager.getPrefab(charaWeaponRightResId_)) as GameObject ;
						modelWeaponRight_.transform.parent = jointRight_.transform ;
						modelWeaponRight_.transform.localPosition = Vector3.zero ;
						modelWeaponRight_.transform.localRotation = Quaternion.identity ;
						modelWeaponRight_.transform.localScale = new Vector3( 1f, 1f, 1f ) ;
					}
					if( charaWeaponEx1ResId_ != 0 && null != jointEx1_ ){
						modelWeaponEx1_ = GameObject.Instantiate(ResourceManager.getPrefab(charaWeaponEx1ResId_)) as GameObject ;
						modelWeaponEx1_.transform.parent = jointEx1_.transform ;
						modelWeaponEx1_.transform.localPosition = Vector3.zero ;
						modelWeaponEx1_.transform.localRotation = Quaternion.identity ;
						modelWeaponEx1_.transform.localScale = new Vector3( 1f, 1f, 1f ) ;
					}
					if( charaWeaponEx2ResId_ != 0 && null != jointEx2_ ){
						modelWeaponEx2_ = GameObject.Instantiate(ResourceManager.getPrefab(charaWeaponEx2ResId_)) as GameObject ;
						modelWeaponEx2_.transform.parent = jointEx2_.transform ;
						modelWeaponEx2_.transform.localPosition = Vector3.zero ;
						modelWeaponEx2_.transform.localRotation = Quaternion.identity ;
						modelWeaponEx2_.transform.localScale = new Vector3( 1f, 1f, 1f ) ;
					}

					Camera objCharacterCameraCamera = objCharacterCamera.GetComponent<Camera>();
					// The character camera gets depth 51 while this screen owns it, and release
					// puts back 25.
					objCharacterCameraCamera.depth = 51.0f;
					// The whole model hierarchy is moved to layer 17.
					Utility.changeLayer( modelCharacter_, 17 ) ;
					// The model is created while the card may still be showing, so the current 3D
					// toggle decides whether it appears.
					setActiveModel( bModelFlag_ ) ;
				}
				
				iStepModel_ = eStepModel.Idle ;
				break ;
				
			case eStepModel.Idle:				//通常状態 .
				
				// Input is handled only while the main state machine is Idle, so dialogs and the
				// combination list pause rotation and back handling.
				if( iStep_ == eStep.Idle ){

					// In 2D mode only Back matters. It is ignored while the first play is not
					// cleared and the tutorial has a step above zero.
					if( bModelFlag_ == false ){
						bool inputBackenable = true ;
						if( GameManager.isFirstPlayClear() == false ) {
							screenTutorial tutorial = GameManager.getScreenTutorial();
							if( ( null != tutorial ) && ( 0 < tutorial.GetStep() ) ) {
		   						inputBackenable = false ;
							}
						}
						
						if( inputBackenable == true && inputBack_ == true ) {
							// With a boost active, Back closes the screen only when the panel is
							// fully shown (In). In any other state it sets the flag that restarts
							// the countdown or brings the panel back.
							if( bEnableBoostMark_ == false || menuScreenOutStep == MenuScreenOutStep.In ) {
								iStep_ = eStep.Net ;
								GameManager.playSe(GameManager.eSeType.SeType_Cancel) ;
							} else {
								menuScreenInButtonTouchFlag = true ;
							}
						}
					}else{
						//===== モデルを移動させる当たり判定について
						//開始を取る .
						InputManager inputManager = SystemManager.getInputManager() ;
						if( null != inputManager ){
							if( bInputTouchEnable	==	false ){
								if( inputManager.isTouchStart() ){
									// Moves the touch to coordinates centred on the screen with y
									// pointing up. For example, on a screen 1136 high a touch at y
									// 100 becomes 100 − 568 = −468, flipped to 468.
									Vector2 tTouchPos	=	inputManager.getTouchPositionRate() ;
									tTouchPos.x -= SystemManager.getScreenWidth() * 0.5f ;
									tTouchPos.y -= SystemManager.getScreenHeight() * 0.5f ;
									tTouchPos.y =	-tTouchPos.y ;

									float uitopx	=	touchLeftTopObject_.transform.localPosition.x ;
									// Only y is checked: the marker y values, scaled by the UI
									// screen scale, must enclose the touch. The x values are read
									// but not compared.
									float uitopy	=	touchLeftTopObject_.transform.localPosition.y * SystemManager.GetUiSceneScreenScale() ;
									float uibtmx	=	touchRightBottomObject_.transform.localPosition.x ;
									float uibtmy	=	touchRightBottomObject_.transform.localPosition.y * SystemManager.GetUiSceneScreenScale() ;
									if( uibtmy <= tTouchPos.y && tTouchPos.y <= uitopy ){
										bInputTouchEnable	=	true ;
									}

								}
							}
							else if( inputManager.isTouchDelta() ){
								// While dragging, the model follows the finger directly and the
								// deceleration timer stays at zero. The speed of the last delta is
								// kept for the spin after release.
								Vector2 touchDelta = inputManager.getTouchDeltaPositionRate();
								fRotateModel_ -= touchDelta.x * MODEL_ROTATE_RATE ;
								fRotateSpeedMax_ = -touchDelta.x * MODEL_ROTATE_RATE ;
								fRotateTime_ = 0.0f ;
							}else{
								// Release starts the timed slow-down. If the touch travelled no
								// more than MODEL_ACTION_DIS in total, it also counts as a tap.
								bInputTouchEnable	=	false ;
								fRotateTime_ = MODEL_ROTATE_DECELERATE_TIME ;

								float distance = inputManager.getTouchVectorDistanceRate();
								if ( distance <= MODEL_ACTION_DIS ) {
									changeMotionDamageStart() ;
								}
							}
						}
						
						//時間経過で速度を減速させる .
						if( 0.0f < fRotateTime_ ){
							fRotateTime_ -= Iphys.getDelta() ;
							if( 0.0f >= fRotateTime_ ){
								fRotateTime_ = 0.0f ;
								fRotateSpeed_ = 0.0f ;
								fRotateSpeedMax_ = 0.0f ;
							}else{
								fRotateSpeed_ = fRotateSpeedMax_ * ( fRotateTime_ / MODEL_ROTATE_DECELERATE_TIME ) ;
							}
							fRotateModel_ += fRotateSpeed_ ;
						}
						
						// The yaw is applied every Idle frame in 3D mode. The shadow uses a −20
						// degree tilt here and −8 in setActiveModel.
						modelCharacter_.transform.localRotation = Quaternion.Euler( 0f, fRotateModel_, 0f ) ;
						if( shadowFlag_ == true ) {
							InitShadow() ;
							if( shadowObj_ != null ){
								shadowObj_.transform.localRotation = Quaternion.Euler( -20f, -fRotateModel_, 0f );
							}
						}
					}
				}
				
				break ;
		}
		switch( iStepMotion_ ){
			case eStepMotion.Ftwk:
				break ;
			case eStepMotion.DamageStart:
				// The damage clip plays once, so the step moves on when the Animation stops
				// playing.
				if( !modelAnimation_.isPlaying ) {
					changeMotionDamageEnd() ;
				}
				break;
			// DamageEnd lasts one frame: the end clip has just started and now crossfades into the
			// idle loop over 0.2 seconds.
			case eStepMotion.DamageEnd:
				changeMotionFtwk() ;
				break ;
		}
		inputBack_ = false ;
	}


	// 影を取得して色を設定する
	private void InitShadow() {
		if (shadowObj_ == null) {
			shadowObj_ = Utility.getGameObject(modelCharacter_, "shadow");
			if( shadowObj_ ){
				Common.GlobalWork.SetModelShadowColor( shadowObj_, ( Common.GlobalWork.CharaAttr)unit_.attribute ) ;
			}
		}
	}

	// 表情変更 .
	private void changeFace( Common.GlobalWork.FaceType face ){
		if( null != jointModel_ && null != jointModel_.renderer && null != jointModel_.renderer.materials && 0 < jointModel_.renderer.materials.Length ){
			for( int index = 0; index < jointModel_.renderer.materials.Length; index++ ){
				if( jointModel_.renderer.materials[ index ].name.ToLower().Contains( "face" ) ){
					jointModel_.renderer.materials[ index ].mainTextureOffset = Common.GlobalWork.s_faceOffset[ (int)face ] ;
					break ;
				}
			}
		}
	}

	// モーション変更[ Ftwk　=> Fwait ]. 
	private void changeMotionFtwk(){
		// Returns to the looping idle clip from frame 0 with a 0.2 second crossfade and the
		// default face.
		modelAnimation_.wrapMode = WrapMode.Loop ;
		modelAnimation_.CrossFade( motion_fw_name, 0.2f ) ;
		modelAnimation_[ motion_fw_name ].time = 0f ;
		Utility.setAnimationSpeed( modelAnimation_, 1.0f ) ;
		changeFace( Common.GlobalWork.FaceType.Default ) ;
		iStepMotion_ = eStepMotion.Ftwk ;
	}
	// モーション変更[ Ftwk　=> Damage ].
	private void changeMotionDamageStart(){
		// Only starts from Ftwk, so taps during a damage motion, or when no motions were set up,
		// are ignored.
		if( iStepMotion_ == eStepMotion.Ftwk ){
			modelAnimation_.wrapMode = WrapMode.Once ;
			modelAnimation_.CrossFade( motion_damage_name, 0f ) ;
			modelAnimation_[ motion_damage_name ].time = 0f ;
			Utility.setAnimationSpeed( modelAnimation_, 1.0f ) ;
			changeFace( Common.GlobalWork.FaceType.Damage ) ;
			iStepMotion_ = eStepMotion.DamageStart ;
		}
	}
	// モーション変更[ Damage　=> Fwait ].
	private void changeMotionDamageEnd(){
		// Starts the end clip with no fade. The mode is set to loop, but updateModel replaces it
		// with the idle clip on the next frame.
		modelAnimation_.wrapMode = WrapMode.Loop ;
		modelAnimation_.CrossFade( motion_damage_end_name, 0f ) ;
		modelAnimation_[ motion_damage_end_name ].time = 0f ;
		Utility.setAnimationSpeed( modelAnimation_, 1.0f ) ;
		iStepMotion_ = eStepMotion.DamageEnd ;
	}

	/// 3dモデルアクティブ操作 .
	private void setActive3d( bool bDisp, bool bForce ) {
		if( bForce || bModelFlag_ != bDisp ) {
			
			//キャラモデル表示.
			if( bDisp == true ) {
				Utility.setActiveFlagGameObject( modelObject_, false ) ;
				Utility.setActiveFlagGameObject( unmodelObject_, true ) ;
				setActiveModel(true) ;
				Utility.setActiveFlagGameObject( frameObject_, false ) ;
				Utility.setActiveFlagGameObject( imageObject_, false ) ;

				if( modelAnimation_ != null ) {
					modelAnimation_.Play( motion_fw_name ) ;
					Utility.setAnimationSpeed( modelAnimation_, 1f ) ;
				}
				
				combinationButton_.SetActive( false ) ;
			}else{
				Utility.setActiveFlagGameObject( modelObject_, true ) ;
				Utility.setActiveFlagGameObject( unmodelObject_, false ) ;
				setActiveModel(false) ;
				Utility.setActiveFlagGameObject( frameObject_, true ) ;
				Utility.setActiveFlagGameObject( imageObject_, true ) ;
				
				if( combiMenu_ ) {
					combinationButton_.SetActive( true ) ;
				} else {
					combinationButton_.SetActive( false ) ;
				}
			}
			bModelFlag_ = bDisp ;
		}
	}
	
	/// ロックアクティブ操作 .
	private void setActiveLock( bool bDisp, bool bForce ) {
		if( bForce || bFavoriteFlag_ != bDisp ) {
			if( bEnableFavorite_ ){
				if( bDisp ){
					Utility.setActiveFlagGameObject( lockObject_, false ) ;
					Utility.setActiveFlagGameObject( unlockObject_, true ) ;
					Utility.setActiveFlagGameObject( favoriteObject_, true ) ;
				}else{
					Utility.setActiveFlagGameObject( lockObject_, true ) ;
					Utility.setActiveFlagGameObject( unlockObject_, false ) ;
					Utility.setActiveFlagGameObject( favoriteObject_, false ) ;
				}
				bFavoriteFlag_ = bDisp ;
			}else{
				Utility.setActiveFlagGameObject( lockObject_, false ) ;
				Utility.setActiveFlagGameObject( unlockObject_, false ) ;
				Utility.setActiveFlagGameObject( favoriteObject_, false ) ;
			}
		}
	}

	/// 背景アクティブ操作 .
	private void setActive( bool bDisp ) {
		Utility.setActiveFlagGameObject( backObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( frameObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( imageObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( attributeObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( rera1Object_, bDisp ) ;
		Utility.setActiveFlagGameObject( rera2Object_, bDisp ) ;
		Utility.setActiveFlagGameObject( rera3Object_, bDisp ) ;
		Utility.setActiveFlagGameObject( rera4Object_, bDisp ) ;
		Utility.setActiveFlagGameObject( rera5Object_, bDisp ) ;
		Utility.setActiveFlagGameObject( rera6Object_, bDisp ) ;
		Utility.setActiveFlagGameObject( rera7Object_, bDisp ) ;
		Utility.setActiveFlagGameObject( numberTextObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( nameTextObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( statusTopObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( skillTopObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( equipTopObject_, bDisp ) ;
		Utility.setActiveFlagGameObject( infoTopObject_, bDisp ) ;
	}
	/// 表示操作 .
	private void setDisp( bool bDisp ) {
		UILabel lbl = null ;
		
		// アクティブ設定 .
		setActive( bDisp ) ;

		if( bDisp == true ){
			if( unit_ != null ){
				//レアリティ .
				Utility.setActiveFlagGameObject( rera1Object_, false ) ;
				Utility.setActiveFlagGameObject( rera2Object_, false ) ;
				Utility.setActiveFlagGameObject( rera3Object_, false ) ;
				Utility.setActiveFlagGameObject( rera4Object_, false ) ;
				Utility.setActiveFlagGameObject( rera5Object_, false ) ;
				Utility.setActiveFlagGameObject( rera6Object_, false ) ;
				Utility.setActiveFlagGameObject( rera7Object_, false ) ;
				
				UISprite spr = attributeObject_.GetComponent<UISprite>() ;
				switch( ( Common.GlobalWork.CharaAttr )unit_.attribute ){
				case Common.GlobalWork.CharaAttr.Red:
					spr.spriteName = "element-red";
					break;
				case Common.GlobalWork.CharaAttr.Blue:
					spr.spriteName = "element-blue";
					break;
				case Common.GlobalWork.CharaAttr.Green:
					spr.spriteName = "element-green";
					break;
				case Common.GlobalWork.CharaAttr.Yellow:
					spr.spriteName = "element-yellow";
					break;
				case Common.GlobalWork.CharaAttr.Purple:
					spr.spriteName = "element-purple";
					break;
				}
				
				// All shown stars use one sprite chosen by rarity. For example, rarity 4 shows
				// stars 1–4 with "icon-rare4". Any rarity not listed in the switch, 7 included,
				// keeps the initial "icon-rare1-2".
				string spName = "icon-rare1-2" ;
				switch ( unit_.rarity ) {
				case 1:
				case 2:
					spName = "icon-rare1-2" ;
					break ;
				case 3:
					spName = "icon-rare3" ;
					break ;
				case 4:
					spName = "icon-rare4" ;
					break ;
				case 5:
					spName = "icon-rare5" ;
					break ;
				case 6:
					spName = "icon-rare6" ;
					break ;
				}
				if( 1 <= unit_.rarity )
				{
					Utility.setActiveFlagGameObject( rera1Object_, true ) ;
					Utility.setSpriteNo( rera1Object_, spName ) ;
				}
				if( 2 <= unit_.rarity )
				{
					Utility.setActiveFlagGameObject( rera2Object_, true ) ;
					Utility.setSpriteNo( rera2Object_, spName ) ;
				}
				if( 3 <= unit_.rarity )
				{
					Utility.setActiveFlagGameObject( rera3Object_, true ) ;
					Utility.setSpriteNo( rera3Object_, spName ) ;
				}
				if( 4 <= unit_.rarity )
				{
					Utility.setActiveFlagGameObject( rera4Object_, true ) ;
					Utility.setSpriteNo( rera4Object_, spName ) ;
				}
				if( 5 <= unit_.rarity )
				{
					Utility.setActiveFlagGameObject( rera5Object_, true ) ;
					Utility.setSpriteNo( rera5Object_, spName ) ;
				}
				if( 6 <= unit_.rarity )
				{
					Utility.setActiveFlagGameObject( rera6Object_, true ) ;
					Utility.setSpriteNo( rera6Object_, spName ) ;
				}
				if( 7 <= unit_.rarity )
				{
					Utility.setActiveFlagGameObject( rera7Object_, true ) ;
					Utility.setSpriteNo( rera7Object_, spName ) ;
				}

				//ＮＯ .
				lbl = numberTextObject_.GetComponent<UILabel>() ;
				lbl.text = string.Format( SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 105 ), unit_.collection_seq_id.ToString() ) ;
				//キャラ名 .
				lbl = nameTextObject_.GetComponent<UILabel>() ;
				// The unit name from the master is used as a format string, with the collection
				// number as argument 0.
				lbl.text = string.Format( GameManager.getUnitMasterName( unit_.unit_id ), unit_.collection_seq_id.ToString() );
				//背景 .
				updateBackBord() ;
			}else{
				bDisp = false ;
				setActive( bDisp ) ;
			}
		}
	}
	/// ボタン切り替え時の背景操作 .
	private void updateBackBord() {
		//ボタン切り替え比較 .
		if( iButton != iNextButton ){
			GameObject obj = null ;
			int iHp = 0;
			float fRateExpBar = 0f;

			Utility.setActiveFlagGameObject( statusTopObject_, false ) ;
			Utility.setActiveFlagGameObject( skillTopObject_, false ) ;
			Utility.setActiveFlagGameObject( equipTopObject_, false ) ;
			Utility.setActiveFlagGameObject( infoTopObject_, false ) ;
			statusButtonObject_.GetComponent<UIButton>().defaultColor = normalColor_ ;
			statusButtonObject_.GetComponent<UIButton>().hover 		  = normalColor_ ;
			statusButtonObject_.GetComponent<UIButton>().pressed 	  = normalColor_ ;
			skillButtonObject_.GetComponent<UIButton>().defaultColor  = normalColor_ ;
			skillButtonObject_.GetComponent<UIButton>().hover 		  = normalColor_ ;
			skillButtonObject_.GetComponent<UIButton>().pressed 	  = normalColor_ ;
			equipButtonObject_.GetComponent<UIButton>().defaultColor  = normalColor_ ;
			equipButtonObject_.GetComponent<UIButton>().hover 		  = normalColor_ ;
			equipButtonObject_.GetComponent<UIButton>().pressed 	  = normalColor_ ;
			infoButtonObject_.GetComponent<UIButton>().defaultColor   = normalColor_ ;
			infoButtonObject_.GetComponent<UIButton>().hover 		  = normalColor_ ;
			infoButtonObject_.GetComponent<UIButton>().pressed 		  = normalColor_ ;
			switch( iNextButton ){
				case eButton.Status:	//ステータス .
				{
					Utility.setActiveFlagGameObject( statusTopObject_, true ) ;
					statusButtonObject_.GetComponent<UIButton>().defaultColor	= Color.white ;
					statusButtonObject_.GetComponent<UIButton>().hover 		  	= Color.white ;
					statusButtonObject_.GetComponent<UIButton>().pressed 	  	= Color.white ;
					statusButtonObject_.GetComponent<UIButton>().SetState( UIButtonColor.State.Normal, false ) ;

				//パラメータ処理 .
					if( bEnableDefault_ ){
						// Default display shows level 1 out of lv_max, hides the experience label
						// with an empty bar, and takes HP, ATK, RCV and GUD from the raw unit
						// fields.
						iHp = 1;
						//レベル .
						Utility.getGameObject( statusTopObject_, "label-lv" ).GetComponent<UILabel>().text = string.Format( SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 106 ), GameManager.getLvTextColor( unit_.unit_id, iHp, unit_.lv_max ) + iHp.ToString() + "[FFFFFF]",  GameManager.getLvTextColorLvMax( unit_.unit_id, unit_.lv_max ) + unit_.lv_max.ToString() ) ;
						//経験値 .
						obj = Utility.getGameObject( statusTopObject_, "label-exp" ) ;
						Utility.setActiveFlagGameObject( obj, false );
						fRateExpBar = 0f ;
						//経験値バー .
						obj = Utility.getGameObject( statusTopObject_, "exp-bar-chara" ) ;
						obj.transform.localScale = new Vector3( fRateExpBar, 1f, 1f ) ;
						//HP .
						iHp = unit_.i_hp;
						Utility.getGameObject( statusTopObject_, "label-hp" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//ATK .
						iHp = unit_.i_atk;
						Utility.getGameObject( statusTopObject_, "label-atk" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//RCV .
						iHp = unit_.i_def;
						Utility.getGameObject( statusTopObject_, "label-rcv" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//GUD .
						iHp = unit_.i_rec;
						Utility.getGameObject( statusTopObject_, "label-gud" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//進化タイプ.
						Utility.getGameObject( statusTopObject_, "label-type" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 101 );
					}else{
						//レベル .
						Utility.getGameObject( statusTopObject_, "label-lv" ).GetComponent<UILabel>().text = string.Format( SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 106 ), GameManager.getLvTextColor( unit_.unit_id, unit_.lv, unit_.lv_max ) + unit_.lv.ToString() + "[FFFFFF]",  GameManager.getLvTextColorLvMax( unit_.unit_id, unit_.lv_max ) + unit_.lv_max.ToString() ) ;
						//経験値 .
						iHp = unit_.lvup_exp - unit_.exp ;
						Utility.getGameObject( statusTopObject_, "label-exp" ).GetComponent<UILabel>().text = string.Format( SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 107 ), iHp.ToString() ) ;
						if( unit_.lv_max <= unit_.lv ){
							Utility.setActiveFlagGameObject( Utility.getGameObject( statusTopObject_, "label-exp" ), false );
						}else{
							Utility.setActiveFlagGameObject( Utility.getGameObject( statusTopObject_, "label-exp" ), true );
						}
						// Bar fill is exp / lvup_exp, clamped to 1. For example, exp 30 of
						// lvup_exp 120 gives 0.25. A full bar is used at max level, and an empty
						// one when lv_max is 0.
						if( unit_.lv_max == 0 ){
							fRateExpBar = 0.0f ;
						}else{
							if( unit_.lv_max <= unit_.lv ){
								fRateExpBar = 1.0f ;
							}else{
								fRateExpBar = (float)unit_.exp / (float)unit_.lvup_exp ;
							}
						}
						if( 1.0f < fRateExpBar ){
							fRateExpBar = 1.0f ;
						}
						//経験値バー .
						obj = Utility.getGameObject( statusTopObject_, "exp-bar-chara" ) ;
						obj.transform.localScale = new Vector3( fRateExpBar, 1f, 1f ) ;
						//HP .
						iHp = unitEquipParameter_.hp;
						Utility.getGameObject( statusTopObject_, "label-hp" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//ATK .
						iHp = unitEquipParameter_.atk;
						Utility.getGameObject( statusTopObject_, "label-atk" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//RCV .
						iHp = unitEquipParameter_.def;
						Utility.getGameObject( statusTopObject_, "label-rcv" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//GUD .
						iHp = unitEquipParameter_.rec;
						Utility.getGameObject( statusTopObject_, "label-gud" ).GetComponent<UILabel>().text = iHp.ToString() ;
						//進化タイプ .
						switch( (Common.GlobalWork.GrowthType)unit_.growth_type ){
						case Common.GlobalWork.GrowthType.Balance:
							Utility.getGameObject( statusTopObject_, "label-type" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 108 );
							break;
						case Common.GlobalWork.GrowthType.Hp:
							Utility.getGameObject( statusTopObject_, "label-type" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 109 );
							break;
						case Common.GlobalWork.GrowthType.Atk:
							Utility.getGameObject( statusTopObject_, "label-type" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 110 );
							break;
						case Common.GlobalWork.GrowthType.Def:
							Utility.getGameObject( statusTopObject_, "label-type" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 111 );
							break;
						case Common.GlobalWork.GrowthType.Rec:
							Utility.getGameObject( statusTopObject_, "label-type" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 112 );
							break;
						}
					}
					//コスト .
					iHp = unit_.cost ;
					Utility.getGameObject( statusTopObject_, "label-cost" ).GetComponent<UILabel>().text = iHp.ToString() ;
					//補助ステータス .
					switch( (Common.GlobalWork.SupportType)unit_.support_type ){
					case Common.GlobalWork.SupportType.Hp:
						Utility.getGameObject( statusTopObject_, "label-sub" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 100 );
						break;
					case Common.GlobalWork.SupportType.Atk:
						Utility.getGameObject( statusTopObject_, "label-sub" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 101 );
						break;
					case Common.GlobalWork.SupportType.Def:
						Utility.getGameObject( statusTopObject_, "label-sub" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 102 );
						break;
					case Common.GlobalWork.SupportType.Rec:
						Utility.getGameObject( statusTopObject_, "label-sub" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 103 );
						break;
					case Common.GlobalWork.SupportType.Skill:
						Utility.getGameObject( statusTopObject_, "label-sub" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 104 );
						break;
					default:
						Utility.getGameObject( statusTopObject_, "label-sub" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 99 );
						break;
					}
					break;
				}
				
				case eButton.Skill:		//スキル .
				{
					Utility.setActiveFlagGameObject( skillTopObject_, true ) ;
					skillButtonObject_.GetComponent<UIButton>().defaultColor = Color.white ;
					skillButtonObject_.GetComponent<UIButton>().hover 		 = Color.white ;
					skillButtonObject_.GetComponent<UIButton>().pressed 	 = Color.white ;
					skillButtonObject_.GetComponent<UIButton>().SetState( UIButtonColor.State.Normal, false ) ;
					//リーダースキル名 .
					Utility.getGameObject( skillTopObject_, "label-skname" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessageCode( EResourceMessage.LEADER_SKILL_NAME, unit_.leader_skill_id ) ;
					//リーダースキル説明 .
					Utility.getGameObject( skillTopObject_, "label-skcapt" ).GetComponent<UILabelScroll>().SetText( SystemManager.getMessageManager().getMessageCode( EResourceMessage.LEADER_SKILL_DESCRIPTION, unit_.leader_skill_id ), false ) ;
					//アクティブスキル名 .
					Utility.getGameObject( skillTopObject_, "label-dsname" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessageCode( EResourceMessage.SKILL_NAME, unit_.skill_id ) ;
					//アクティブスキル説明 .
					Utility.getGameObject( skillTopObject_, "label-dscapt" ).GetComponent<UILabelScroll>().SetText( SystemManager.getMessageManager().getMessageCode( EResourceMessage.SKILL_DESCRIPTION, unit_.skill_id ), false ) ;
					//スキルレベル .
					if( unit_.skill_id == 0 ){
						//スキルを持っていない場合はレベルを表示しない（最大スキルレベルは１以上であるため応急処置）
						Utility.setActiveFlagGameObject( Utility.getGameObject( skillTopObject_, "label-dslevel" ), false ) ;
					}else{
						Utility.setActiveFlagGameObject( Utility.getGameObject( skillTopObject_, "label-dslevel" ), true ) ;
						Utility.getGameObject( skillTopObject_, "label-dslevel" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 85 ) + unit_.skill_lv.ToString();
					}
					break;
				}
				
				case eButton.Equip:		//装備 .
				{
					Utility.setActiveFlagGameObject( equipTopObject_, true ) ;
					equipButtonObject_.GetComponent<UIButton>().defaultColor = Color.white ;
					equipButtonObject_.GetComponent<UIButton>().hover 		 = Color.white ;
					equipButtonObject_.GetComponent<UIButton>().pressed 	 = Color.white ;
					equipButtonObject_.GetComponent<UIButton>().SetState( UIButtonColor.State.Normal, false ) ;

					//表示処理 .
					GameObject gmObj = null ;
					// Slots below equipMax show the equipped base, icon and name, or a placeholder
					// name when the slot is empty. Slots at or above equipMax show only the
					// no-base object.
					for( int index = 0; index < EQUIP_LABEL.Length; index++ ){
						string[] objName = EQUIP_LABEL[ index ] ;
						if( index < unitEquipParameter_.equipMax ){

							if( index < unitEquipParameter_.equip.Length && unitEquipParameter_.equip[ index ] != null ) {
								Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Label ] ).GetComponent<UILabel>().text = unitEquipParameter_.equip[ index ].plusName ;
							}else{
								Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Label ] ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 102 ) ;
							}

							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Base ] ) ;
							Utility.setActiveFlagGameObject( gmObj, true ) ;
							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.NoBase ] ) ;
							Utility.setActiveFlagGameObject( gmObj, false ) ;
							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Icon ] ) ;
							Utility.setActiveFlagGameObject( gmObj, true ) ;
							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Label ] ) ;
							Utility.setActiveFlagGameObject( gmObj, true ) ;
						}else{
							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Base ] ) ;
							Utility.setActiveFlagGameObject( gmObj, false ) ;
							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.NoBase ] ) ;
							Utility.setActiveFlagGameObject( gmObj, true ) ;
							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Icon ] ) ;
							Utility.setActiveFlagGameObject( gmObj, false ) ;
							gmObj = Utility.getGameObject( equipTopObject_, objName[ (int)EquipObject.Label ] ) ;
							Utility.setActiveFlagGameObject( gmObj, false ) ;
						}
					}
					break;
				}
				
				case eButton.Info:		//説明 .
				{
					Utility.setActiveFlagGameObject( infoTopObject_, true ) ;
					infoButtonObject_.GetComponent<UIButton>().defaultColor	= Color.white ;
					infoButtonObject_.GetComponent<UIButton>().hover 		= Color.white ;
					infoButtonObject_.GetComponent<UIButton>().pressed 		= Color.white ;
					infoButtonObject_.GetComponent<UIButton>().SetState( UIButtonColor.State.Normal, false ) ;
					//カテゴリ表示 .
					string strCategory = string.Empty ;
					int iCategory = 0 ;
					if( 0 < unit_.species1 ){
						strCategory += SystemManager.getMessageManager().getMessageCode( EResourceMessage.SPECIES, (ulong)unit_.species1 ) ;
						iCategory++ ;
					}
					if( 0 < unit_.species2 ){
						if( 0 < iCategory ){
							strCategory += " / " ;
						}
						strCategory += SystemManager.getMessageManager().getMessageCode( EResourceMessage.SPECIES, (ulong)unit_.species2 ) ;
						iCategory++ ;
					}
					if( 0 < unit_.species3 ){
						if( 0 < iCategory ){
							strCategory += " / " ;
						}
						strCategory += SystemManager.getMessageManager().getMessageCode( EResourceMessage.SPECIES, (ulong)unit_.species3 ) ;
						iCategory++ ;
					}
					if( 0 < unit_.species4 ){
						if( 0 < iCategory ){
							strCategory += " / " ;
						}
						strCategory += SystemManager.getMessageManager().getMessageCode( EResourceMessage.SPECIES, (ulong)unit_.species4 ) ;
					}
					Utility.getGameObject( infoTopObject_, "label-gr1" ).GetComponent<UILabel>().text = strCategory;
					//説明 .
					Utility.getGameObject( infoTopObject_, "label-capt" ).GetComponent<UILabel>().text = GameManager.getUnitMasterDescription( unit_.unit_id );
					break;
				}
			}

			iButton = iNextButton ;
		}
	}
	
	//==============================================================================
	/// 更新 .
	public override void update() {
		switch( iStep_ ){
			case eStep.LoadWait:		//ロード待ち .
				{
					// All textures and every requested equipment icon must be loaded, and any fade
					// must be finished, before the UI is filled.
					if( !ResourceManager.isLoaded(backTexResId_) ){ break ; }
					if( !ResourceManager.isLoaded(frameTexResId_) ){ break ; }
					if( !ResourceManager.isLoaded(charaTexResId_) ){ break ; }
					if( !ResourceManager.isLoaded(iconTexResId_) ){ break ; }
					bool bComplete = true ;
					for( int index = 0; index < iconEquipTexResId_.Length; index++ ){
						if( 0 != iconEquipTexResId_[ index ] && !ResourceManager.isLoaded(iconEquipTexResId_[ index ]) ){ bComplete = false; break; }
					}
					if( !bComplete ){ break ; }
					
					if( GameManager.isFadeBusy() ){ break ; }
					
					//テクスチャ差し替え .
					UITexture tex = null ;
					//背景 .
					tex = backObject_.GetComponent<UITexture>();
					if( null != tex ){
						Utility.setActiveFlagGameObject( backObject_, true ) ;
						tex.mainTexture = ResourceManager.getTexture( backTexResId_ ) ;
					}
					//枠 .
					tex = frameObject_.GetComponent<UITexture>();
					if( null != tex ){
						Utility.setActiveFlagGameObject( frameObject_, true ) ;
						tex.mainTexture = ResourceManager.getTexture( frameTexResId_ ) ;
					}
					//キャラ .
					tex = imageObject_.GetComponent<UITexture>();
					if( null != tex ){
						Utility.setActiveFlagGameObject( imageObject_, true ) ;
						tex.mainTexture = ResourceManager.getTexture( charaTexResId_ ) ;
					}
					//詳細画面表示 .
					Utility.setActiveFlagGameObject( rootBgObject_, true ) ;
					Utility.setActiveFlagGameObject( rootObject_, true ) ;
					
					// The order matters: setDisp fills the card, setActiveLock and setActive3d are
					// forced to match the flags, icons are created, and updateBackBord draws the
					// Status tab because iButton is still _Max.
					setDisp( true ) ;
					setActiveLock( bFavoriteFlag_, true ) ;
					setActive3d( bModelFlag_, true ) ;
					
					//アイコン .
					initializeIcon() ;
					
					updateBackBord() ;
					GameManager.requestFadeIn() ;
					iStep_ = eStep.Ready ;
				}
				break ;
			
			case eStep.Ready:			//準備 .
				{
					// Waits for the fade-in, then enables the touch area and moves the tutorial
					// forward on a first play.
					if( GameManager.isFadeBusy() ){ break ; }
					Utility.setActiveFlagGameObject( touchButtonObject_, true ) ;

					/// ==== チュートリアル開始
					if( GameManager.getScreenTutorialId() != BaseObject.ID_NULL ) {
						screenTutorial tutorial = GameManager.getScreenTutorial() ;
						if( ( null != tutorial ) && ( tutorial.IsFirstPlay() == true ) ) {
							tutorial.SetActiveTouchScreen( true ) ;
							tutorial.AddStep() ;
						}
					}

					// The boost panel cycle restarts from Init each time Idle is entered through
					// Ready.
					menuScreenOutStep = MenuScreenOutStep.Init ;
					iStep_ = eStep.Idle ;
				}
				break ;
			
			case eStep.Idle:			//通常状態 .
				// During the tutorial, once the tutorial reports the character info return button
				// as touched, the screen closes as if Back had been pressed.
				if( GameManager.getScreenTutorialId() != BaseObject.ID_NULL ) {
					screenTutorial tutorial = GameManager.getScreenTutorial() ;
					if( ( null != tutorial ) && ( tutorial.IsTutorial() == true ) && ( tutorial.IsTouchReturnButtonCharaInfo() == true ) ) {
						//Backボタン .
						iStep_ = eStep.Net ;
						GameManager.playSe(GameManager.eSeType.SeType_Cancel) ;
					}
				}

				if( bEnableBoostMark_ ) {
					updateMenuScreenOut() ;
				}
				updateBackBord() ;
				break ;
			
			case eStep.DialogWait:	//ダイアログ待ち .
				// The dialog has already set the lock state, so closing it only returns to Idle.
				if( !isDialogAlive() ){
					dialogMediator_ = null ;
					iStep_ = eStep.Idle ;
				}
				break ;
			case eStep.CombinationListInit:
				{
					// Opens the combination skill list for this unit id. CombinationList waits
					// until that object is gone and then returns to Idle.
					combiListObjId_ = addObject( new combinationSkillList( unit_.unit_id ), string.Empty ) ;
					iStep_ = eStep.CombinationList;
				}
				break;
			case eStep.CombinationList:
				{
					if( isObjectAlive( combiListObjId_ ) == true ) break;
					iStep_ = eStep.Idle ;
				}
				break;

				
			// A request is sent only when favorites are editable and bFavoriteFlag_ differs from
			// unit_.is_favorite. Otherwise the flow goes straight to EndStart. The fade-out starts
			// in either case.
			case eStep.Net:			//ネットワーク .
				if( bEnableFavorite_ == false ){
					iStep_ = eStep.EndStart ;
				}else{
					if( unit_.is_favorite == 1 && !bFavoriteFlag_ ){
						iStep_ = eStep.NetWait ;
					}else if( unit_.is_favorite == 0 && bFavoriteFlag_ ){
						iStep_ = eStep.NetWait ;
					}else{
						iStep_ = eStep.EndStart ;
					}
				}
				if( iStep_ == eStep.NetWait ){
					iNetReqFavorite	=	new INetReqUnits_setFavorite( unit_.unit_seq_id, bFavoriteFlag_ ) ;
				}

				GameManager.requestFadeOut() ;
				break ;
			
			case eStep.NetWait:		//ネットワーク待ち .
				// Until the request ends without error, update returns here and the step does not
				// advance.
				if( iNetReqFavorite != null && !iNetReqFavorite.isEnd())	{ return ; }
				if( iNetReqFavorite != null && iNetReqFavorite.isError() ){ return ; }
				///
				if( bFavoriteFlag_ ){
					unit_.is_favorite = 1 ;
				}else{
					unit_.is_favorite = 0 ;
				}
				
				iStep_ = eStep.EndStart ;
				break ;
			
			case eStep.EndStart:	//終了開始 .
				// Waits for the fade-out. A tutorial first play past step 0 counts as if the
				// parameter plate had been visible, so the plate is not hidden.
				if( GameManager.isFadeBusy() ){ break ; }
				
				// チュートリアル中ならパラメータアニメを無効
				if( GameManager.getScreenTutorialId() != BaseObject.ID_NULL ) {
					screenTutorial tutorial = GameManager.getScreenTutorial() ;
					if( ( null != tutorial ) && ( tutorial.IsFirstPlay() == true ) && ( 0 < tutorial.GetStep() ) ) {
						bParameterDisp_ = true ;
					}
				}

				if( bParameterDisp_ == false ) {
					BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.SetActiveParameterPlate, false ) ;
				}

				// Starts the shortcut-in animation on my page. EndWait waits for it and for the
				// parameter plate animation.
				BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.ShortcutInAnim ) ;
				iStep_ = eStep.EndWait ;
				break ;
			
			case eStep.EndWait:		//終了待ち .
				// Both answers come from my page through sendMessage and are cast to bool, so that
				// screen must answer these messages with a bool.
				bool bAnimParam = (bool)BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.IsAnimationParameterPlaying ) ;
				bool bAnimShort = (bool)BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.IsShortcutAnimPlaying ) ;
				//終了まち
				if( !bAnimParam && !bAnimShort ) {
					// Reverses start: the character camera and model go off, the pub objects come
					// back only if they were on before, and the my page background returns.
					Utility.setActiveFlagGameObject( object3dCharacterCamera, false ) ;		//3Dキャラクター用Camera off .
					Utility.setActiveFlagGameObject( object3dCharacterModel, false ) ;		//3Dキャラクター用Model off .
					if( bActive3dPubCamera ){
						Utility.setActiveFlagGameObject( object3dPubCamera, true ) ;		//パブカメラ on .
					}
					if( bActive3dPubModel ){
						Utility.setActiveFlagGameObject( object3dPubModel, true ) ;			//パブモデル on .
					}

					Utility.setActiveFlagGameObject( myPageBg_, true ) ;						//マイページの背景を表示する .
					Utility.setActiveFlagGameObject( rootBgObject_, false ) ;					//詳細画面の背景を非表示にする .
					Utility.setActiveFlagGameObject( rootObject_, false ) ;						//詳細画面を非表示にする .
					Utility.setActiveFlagGameObjectInChildren( topObject_, false ) ;
					Utility.setActiveFlagGameObjectInChildren( modelCharacter_, false ) ;

					GameManager.requestFadeIn() ;
					iStep_ = eStep.End ;
				}
				break ;
			
			// requestDead is called once the fade-in started in EndWait has finished.
			case eStep.End:			//終了 .
				if( !GameManager.isFadeBusy() ){
					requestDead();
				}
				break ;
		}

		// チュートリアルクリア後のみモデルを更新
		if( GameManager.isFirstPlayClear() ){
			updateModel() ;
		}
	}

	/// <summary>
	///  キャラクターモデルの細かいスケーリング処理
	/// </summary>
	public void scaleDivision(ulong scale_posy)
	{
		float scaleValue = 0.0f;
		float posy = 0.0f;
		scaleValue = (float)(scale_posy / 100000);
		posy = (scaleValue * 10000) - (scale_posy / 10);
		if(shadowFlag_)
		{
			posy += MODEL_SHADOW_UP_POS;
		}

		//モデルのPowy値補正
		modelCharacter_.transform.localPosition= new Vector3( 0f, posy, 0f ) ;
		
		//モデルのスケール値補正
		modelCharacter_.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue) ;
		
	}

	//==============================================================================
	/// 終了 .
	public override void end() {
	}
	
	//==============================================================================
	/// 終了待ち .
	public override bool endwait() {
		// Nothing is waited on when ending; this returns false straight away.
		return false ;
	}
	
	//==============================================================================
	/// 準備待ち .
	public override bool readywait() {
		int iNetLoadData = (int)BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.IsNetAsync);
		if( 1 == iNetLoadData ){
			//読み込み中 .
			return true;
		}
		if( unit_ == null ){
			// Searched only for the sequence-id constructor. The first unit with a matching
			// unit_seq_id is taken.
			List<INetReqMypages_getAsyncMypageData.SUnit> pList = (List<INetReqMypages_getAsyncMypageData.SUnit>)BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetUnitList);
			foreach( INetReqMypages_getAsyncMypageData.SUnit pUnit in pList ){
				if( pUnit.unit_seq_id == unit_seq_id_ ){
					unit_ = pUnit;
					break;
				}
			}
		}
		if( equip_ == null ){
			equipList_ = (Dictionary< long, INetReqMypages_getAsyncMypageData.SEquip>)BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetEquipmentList);
		}
		
		// The favorite toggle starts from the server value. Net later compares the two to decide
		// whether a request is needed.
		if( unit_.is_favorite == 1 ){
			bFavoriteFlag_ = true ;
		}else{
			bFavoriteFlag_ = false ;
		}

		//レアリティフレームデータ取得 .
		string texName = string.Empty ;
		switch( unit_.rarity ){
			case 1: texName = "UI_Image/Back/UI_back_rare_00001" ; break ;
			case 2: texName = "UI_Image/Back/UI_back_rare_00002" ; break ;
			case 3: texName = "UI_Image/Back/UI_back_rare_00003" ; break ;
			case 4: texName = "UI_Image/Back/UI_back_rare_00004" ; break ;
			case 5: texName = "UI_Image/Back/UI_back_rare_00005" ; break ;
			case 6: texName = "UI_Image/Back/UI_back_rare_00006" ; break ;
			case 7: texName = "UI_Image/Back/UI_back_rare_00007" ; break ;
		}

		// The back texture name is picked by rarity. The frame name below is chosen the same way,
		// but its load is requested only after the equipment parameters are built.
		backTexResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( texName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) ) ;

		texName = string.Empty ;
		switch( unit_.rarity ){
			case 1: texName = "UI_Image/Back/UI_frame_rare_00001" ; break ;
			case 2: texName = "UI_Image/Back/UI_frame_rare_00002" ; break ;
			case 3: texName = "UI_Image/Back/UI_frame_rare_00003" ; break ;
			case 4: texName = "UI_Image/Back/UI_frame_rare_00004" ; break ;
			case 5: texName = "UI_Image/Back/UI_frame_rare_00005" ; break ;
			case 6: texName = "UI_Image/Back/UI_frame_rare_00006" ; break ;
			case 7: texName = "UI_Image/Back/UI_frame_rare_00007" ; break ;
		}

		//ユニット装備パラメータ取得 .
		GameManager.GetUnitEquipInParameter inParam = new GameManager.GetUnitEquipInParameter() ;
		// Constructor equipment wins. Otherwise the list fetched from my page is used.
		if( equip_ != null ){
			inParam.SetEquip( unit_, equip_ ) ;
		} else {
			inParam.SetEquip( unit_, equipList_ ) ;
		}
		unitEquipParameter_ = GameManager.getUnitEquipParameter( inParam, GameManager.GetUnitEquipFlag.All ) ;

		frameTexResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( texName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) ) ;
		
		
		//キャラテクスチャ読み込み .
		string fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaFullPng, unit_.image_no ) ;
		charaTexResId_ = resourceIdContainer_.Add( ResourceManager.requestLoad( fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) ) ;
		
		//アイコンテクスチャ読み込み .
		fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaUnitPng, unit_.image_no ) ;
		// The unit icon and the equipment icons go through requestLoadCache, while the back, frame
		// and full character textures use requestLoad.
		iconTexResId_ = resourceIdContainer_.Add( ResourceManager.requestLoadCache( fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) ) ;
		
		//装備アイコンテクスチャ読み込み .
		iconEquipTexResId_ = new uint[ EQUIP_LABEL.Length ] ;
		// Only slots that exist under both equipMax and the equip array length, and are not null,
		// get an icon request. The other slots get 0, which LoadWait and initializeIcon skip.
		for( int index = 0; index < EQUIP_LABEL.Length; index++ ){
			if( index < unitEquipParameter_.equipMax && index < unitEquipParameter_.equip.Length && unitEquipParameter_.equip[ index ] != null ) {
				fileName = unitEquipParameter_.equip[ index ].imagePath;
				iconEquipTexResId_[ index ] = resourceIdContainer_.Add( ResourceManager.requestLoadCache( fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) ) ;
			}else{
				iconEquipTexResId_[ index ] = 0 ;
			}
		}

		// ボイスボタンの有効指定
		UIButton btn = voiceObject_.GetComponent<UIButton>();
		if ( null != btn ) {
			bool enable = false;

			MessageData.UnitVoiceMaster voice = GameManager.getUnitVoiceMaster( unit_.unit_id );

			// キャラクターボイスが登録されている
			if ( voice != null ) {
				int iVoiceCue = voice.unit_general;
				if( iVoiceCue != -1  ) {
					enable = true;
				}
			}

			btn.isEnabled = enable;
		}

		//キャラクターモデル .
		if( GameManager.isFirstPlayClear() ){
			initializeModel() ;
		}

		//ブーストキャンペーン
		GameManager.BoostUnit boostUnitData = GameManager.getNowBoostUnit( unit_.unit_id ) ;
		// A boost is active when GameManager returns boost data for this unit. Only then is
		// boostRate_ replaced.
		bEnableBoostMark_ = ( boostUnitData != null ) ? true : false ;
		if( boostUnitData != null ) {
			boostRate_ = boostUnitData.boost_rate ;
		}
		boostInfoPosType = GameManager.getUnitMasterBoostDrawPos( unit_.unit_id ) ;
		if( bEnableBoostMark_ ) {
			// The start and end times are seconds since the Unix epoch. The parsed epoch has
			// unspecified kind, which ToLocalTime treats as UTC, so the panel shows local month
			// and day.
			DateTime st = DateTime.Parse("1970-01-01 00:00:00").AddSeconds((double)boostUnitData.boost_start_at ).ToLocalTime() ;
			DateTime en = DateTime.Parse("1970-01-01 00:00:00").AddSeconds((double)boostUnitData.boost_end_at ).ToLocalTime() ;
			
			if ( boostInfoPosType == 0 ) {
				Utility.setActiveFlagGameObject( boostInfoObjectL_, true ) ;
				Utility.setActiveFlagGameObject( boostInfoObjectR_, false ) ;
				Utility.getGameObject( boostInfoObjectL_, "Label_boost_L" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 107 ) ;
				Utility.getGameObject( boostInfoObjectL_, "Label_boost_period_L" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 108, st.Month.ToString(), st.Day.ToString(), en.Month.ToString(), en.Day.ToString() ) ;
				Utility.getGameObject( boostInfoObjectL_, "Label_magnification_L" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 109 ) ;
				Utility.getGameObject( boostInfoObjectL_, "Label_magnification_number_L" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 110, boostRate_.ToString() ) ;
			
			} else {
				Utility.setActiveFlagGameObject( boostInfoObjectL_, false ) ;
				Utility.setActiveFlagGameObject( boostInfoObjectR_, true ) ;
				Utility.getGameObject( boostInfoObjectR_, "Label_boost" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 107 ) ;
				Utility.getGameObject( boostInfoObjectR_, "Label_boost_period" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 108, st.Month.ToString(), st.Day.ToString(), en.Month.ToString(), en.Day.ToString() ) ;
				Utility.getGameObject( boostInfoObjectR_, "Label_magnification" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 109 ) ;
				Utility.getGameObject( boostInfoObjectR_, "Label_magnification_number" ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 110, boostRate_.ToString() ) ;
				
			}
		} else {
			Utility.setActiveFlagGameObject( boostInfoObjectL_, false ) ;
			Utility.setActiveFlagGameObject( boostInfoObjectR_, false ) ;
		}
		setZeroFrameMenuOutAnimation() ;
		
		// The combination menu is shown only for the player's own units whose voice category has
		// at least one combination category entry.
		if( !bOtherPlayer_ ) {
			// 組み合わせスキルカテゴリが登録されていれば組み合わせスキルメニューを表示する
			combiMenu_ = true;
			List<MessageData.UnitCombinationCategoryMaster> sList = GameManager.getUnitCombinationCategoryMaster( unit_.unitMaster.voice_category );
			if( ( null == sList ) || ( sList.Count <= 0 ) ) {
				combiMenu_ = false;
			}
		} else {
			combiMenu_ = false; // 他プレイヤーのキャラモデルは組み合わせスキルメニューを表示できない
		}

		if( combiMenu_ ){
			combinationButton_.SetActive( true ) ;
		}else{
			combinationButton_.SetActive( false ) ;
		}

		return false ;
	}
	
	//==============================================================================
	/// 開始 .
	public override void start() {
		iStep_ = eStep.LoadWait ;
		iButton = eButton._Max ;
		iNextButton = eButton.Status ;
		bFavoriteFlag_ = false ;
		bModelFlag_ = false ;
		
		// オブジェクト取得 .
		GameObject mypage3dRoot = ResourceManager.getLoadedGameObject( "MyPage3dRoot" ) ;
		GameObject uiMypgage = ResourceManager.getLoadedGameObject( "UI_03_mypage" ) ;
		myPageBg_ = Utility.getGameObject( uiMypgage, "UI_03_bg_Root" ) ;
		rootBgObject_ = Utility.getGameObject( uiMypgage, "UI_03_charadata-bg_Root" ) ;
		rootObject_ = Utility.getGameObject( uiMypgage, "UI_03_charadata_Root" ) ;
		topBgObject_ = Utility.getGameObject( rootBgObject_, "UI_03_charadata-back" ) ;
		topObject_ = Utility.getGameObject( rootObject_, "UI_03_charadata" ) ;
		backObject_ = Utility.getGameObject( topBgObject_, "back" ) ;
		frameObject_ = Utility.getGameObject( topObject_, "rare-accessary" ) ;
		imageObject_ = Utility.getGameObject( topObject_, "chara-texture" ) ;
		attributeObject_ = Utility.getGameObject( topObject_, "icon-el" ) ;
		favoriteObject_ = Utility.getGameObject( topObject_, "icon-lock-s" ) ;
		rera1Object_ = Utility.getGameObject( topObject_, "icon-rare1" ) ;
		rera2Object_ = Utility.getGameObject( topObject_, "icon-rare2" ) ;
		rera3Object_ = Utility.getGameObject( topObject_, "icon-rare3" ) ;
		rera4Object_ = Utility.getGameObject( topObject_, "icon-rare4" ) ;
		rera5Object_ = Utility.getGameObject( topObject_, "icon-rare5" ) ;
		rera6Object_ = Utility.getGameObject( topObject_, "icon-rare6" ) ;
		rera7Object_ = Utility.getGameObject( topObject_, "icon-rare7" ) ;
		lockObject_ = Utility.getGameObject( topObject_, "lock-button" ) ;
		unlockObject_ = Utility.getGameObject( topObject_, "unlock-button" ) ;
		modelObject_ = Utility.getGameObject( topObject_, "3dsw-button" ) ;
		unmodelObject_ = Utility.getGameObject( topObject_, "3dhd-button" ) ;
		numberTextObject_ = Utility.getGameObject( topObject_, "label-number" ) ;
		nameTextObject_ = Utility.getGameObject( topObject_, "label-name" ) ;
		statusTopObject_ = Utility.getGameObject( topObject_, "status-data" ) ;
		skillTopObject_ = Utility.getGameObject( topObject_, "skill-data" ) ;
		equipTopObject_ = Utility.getGameObject( topObject_, "equip-data" ) ;
		infoTopObject_ = Utility.getGameObject( topObject_, "introd-data" ) ;
		statusButtonObject_ = Utility.getGameObject( topObject_, "status-button" ) ;
		skillButtonObject_ = Utility.getGameObject( topObject_, "skill-button" ) ;
		equipButtonObject_ = Utility.getGameObject( topObject_, "equip-button" ) ;
		infoButtonObject_ = Utility.getGameObject( topObject_, "introd-button" ) ;
		touchButtonObject_ = Utility.getGameObject( topObject_, "touch-button" ) ;
		touchLeftTopObject_ = Utility.getGameObject( topObject_, "position_left-top" ) ;
		touchRightBottomObject_ = Utility.getGameObject( topObject_, "position_right-bot" ) ;
		
		object3dCharacterCamera = Utility.getGameObject( mypage3dRoot, "CharacterCamera" ) ;	//3Dキャラクター用Camera .
		object3dCharacterModel = Utility.getGameObject( mypage3dRoot, "Character" ) ;			//3Dキャラクター用Model .
		object3dPubCamera = Utility.getGameObject( mypage3dRoot, "pubCamera" ) ;				// パブカメラ . 
		object3dPubModel = Utility.getGameObject( mypage3dRoot, "pubCharacter" ) ;				// パブモデル .

		voiceObject_ = Utility.getGameObject( topObject_, "voice-button" ) ;
		boostInfoObjectL_ = Utility.getGameObject( topObject_, "skill_boost_L" ) ;
		boostInfoObjectL_.animation.playAutomatically = false ;
		boostInfoObjectR_ = Utility.getGameObject( topObject_, "skill_boost" ) ;
		boostInfoObjectR_.animation.playAutomatically = false ;
		combinationButton_ = Utility.getGameObject( topObject_, "unison-button" ) ;

		// The current states are stored before the objects are turned off, so EndWait can restore
		// exactly what was showing.
		bActive3dPubCamera = Utility.getActiveFlagGameObject( object3dPubCamera ) ;		// パブカメラON/OFF .
		bActive3dPubModel  = Utility.getActiveFlagGameObject( object3dPubModel ) ;		// パブモデルON/OFF .
		Utility.setActiveFlagGameObject( object3dCharacterCamera, true ) ;				//3Dキャラクター用Camera on .
		Utility.setActiveFlagGameObject( object3dCharacterModel, true ) ;				//3Dキャラクター用Model on .
		Utility.setActiveFlagGameObject( object3dPubCamera, false ) ;					// パブカメラ off .
		Utility.setActiveFlagGameObject( object3dPubModel, false ) ;					// パブモデル off .
		Utility.setActiveFlagGameObjectInChildren( topBgObject_, true ) ;
		Utility.setActiveFlagGameObjectInChildren( topObject_, true ) ;
		Utility.setActiveFlagGameObject( myPageBg_, false ) ;							//マイページの背景を非表示にする .
		
		// 表示を無効化 .
		setDisp( false ) ;
		Utility.setActiveFlagGameObject( touchButtonObject_, false ) ;
		
		//お気に入りアクティブ操作 .
		setActiveLock( bFavoriteFlag_, true ) ;
		//モデルアクティブ操作 .
		setActive3d( bModelFlag_, true ) ;
		//詳細画面非表示 .
		Utility.setActiveFlagGameObject( rootObject_, false ) ;
		
		//パラメータプレート表示フラグ .
		bParameterDisp_ = (bool)BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.IsActiveParameterPlate ) ;
		if( bParameterDisp_ == false ) {
			//パラメータプレート表示 .
			BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.SetActiveParameterPlate, true ) ;
		}

		// ショートカットボタン非表示開始
		BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.ShortcutOutAnim ) ;
		
		GameManager.requestFadeOut() ;

		// Assigned after setDisp(false) and before any tab is drawn. Color32 values 100 of 255
		// give a grey of about 0.39.
		normalColor_ = new Color32(100, 100, 100, 255);
	}
	
	//==============================================================================
	/// ロード待ち .
	public override bool loadwait() {
		//マイページ３Ｄデータ .
		if( !isLoadedScene( "MyPage3dRoot", "MyPage_3d_Root" ) ){
			return true;
		}
		//マイページデータ .
		if( !isLoadedScene( "UI_03_mypage", "UI_03_mypage_Root" ) ){
			return true;
		}
		//マイページデータの読み込み済み .
		object objOr = BaseScreen.sendMessage( iMyPageScreenId_, (object)screenMyPage.eReceiveMessage.OldScreeAlive ) ;
		if( objOr != null ){
			int brand = (int)objOr ;
			if( brand == 1 ){
				return true ;
			}
		}
		
		return false;
	}
	
	//==============================================================================
	/// ロード .
	public override void load() {
	}
	
	//==============================================================================
	/// 解放 .
	public override void release() {

		if( 0 < voiceHandle_ ) {
			SystemManager.getSoundManager().StopVoice( voiceHandle_, 0.5f );
		}

		DebugLog.Print( "Release Common InfoCharacter", DebugLog.Category.ALL ) ;

		iNetReqFavorite = null ;
		
		//キャラクター開放 .
		if( null != modelCharacter_ ){
			Utility.DestroyImmediate( modelCharacter_ ) ;
			modelCharacter_ = null ;
		}
		//武器開放 .
		if( null != modelWeaponLeft_ ){
			Utility.DestroyImmediate( modelWeaponLeft_ ) ;
			modelWeaponLeft_ = null ;
		}
		//武器開放 .
		if( null != modelWeaponRight_ ){
			Utility.DestroyImmediate( modelWeaponRight_ ) ;
			modelWeaponRight_ = null ;
		}
		//武器開放 .
		if( null != modelWeaponEx1_ ){
			Utility.DestroyImmediate( modelWeaponEx1_ ) ;
			modelWeaponEx1_ = null ;
		}
		//武器解放 .
		if( null != modelWeaponEx2_ ){
			Utility.DestroyImmediate( modelWeaponEx2_ ) ;
			modelWeaponEx2_ = null ;
		}
		//リソース開放 .
		resourceIdContainer_.ReleaseResourceAll() ;
		
		GameObject mypage3dRoot = ResourceManager.getLoadedGameObject( "MyPage3dRoot" ) ;
		if( null != mypage3dRoot ){
			GameObject objCharacterCamera = Utility.getGameObject( mypage3dRoot, "CharacterCamera" ) ;
			Camera objCharacterCameraCamera = objCharacterCamera.GetComponent<Camera>();
			objCharacterCameraCamera.depth = 25f;
		}
		
		unit_ = null ;
		equipList_ = null;
	}
	
	//==============================================================================
	// メッセージ送信取得（omObject送信用） .
	protected override object messageCallback( object message, object[] args ) {
		// My page requests are forwarded to the my page screen. This works only after ScreenId
		// has supplied its id.
		if( message is screenMyPage.eReceiveMessage ){
			// Arguments are passed on unchanged and the reply from my page is returned to the
			// caller.
			return BaseScreen.sendMessage(iMyPageScreenId_, message, args);
		}
		// ScreenId carries the my page screen id as a single uint. A wrong argument type is only
		// logged, and the stored id keeps its old value.
		if( message is screenMyPage.eSendMessage ){
			switch( (screenMyPage.eSendMessage)message ){
				case screenMyPage.eSendMessage.ScreenId:		//omObjectの受け取り .
					if( !Utility.typeCheck( args, typeof(uint) ) ){
						DebugLog.PrintError( "argument error" ) ;
					}else{
						iMyPageScreenId_	=	(uint)args[0];
						return null;
					}
					break ;
			}
		}
		return null;
	}
}
