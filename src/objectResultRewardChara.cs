/*
 * Presents the characters gained in a quest result as a row of icons, reveals them one at a time,
 * and opens a detail view for each first-time get. initialize reads the result from the screen and
 * makes one BaseIcon entry per gained unit. update then walks a step machine, one step per call.
 * It loads each unit's character and rarity textures, shows the rarity icons, and plays an effect
 * on each slot, swapping in the character image partway through it. A first get fades the screen
 * out, builds objectResultRewardCharaInfo and idles until messageCallback receives
 * EndResultRewardCharaInfo. Taps from sendButtonMessage either skip the effects or, once every
 * icon is shown, start the out animation, which ends with NextCategory sent to the result screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class objectResultRewardChara : Base2DObject 
{
	/*-------------------------------------------------------*/
	//  Define.
	/*-------------------------------------------------------*/
	//- Const -----------------------//
	private const int spriteIconNum_ = 20;					/* Iconの表示数. */
	/// <summary>
	/// Seconds into the effect clip at which the slot switches from the rarity image to the
	/// character image.
	/// </summary>
	private const float effectIconHalfTime = 0.0834f;		/* キャラ表示とキャラインフォ表示タイミング. */
	
	/*-------------------------------------------------------*/
	//  Enumerator.
	/*-------------------------------------------------------*/
	//- Ui Object -------------------//
	private enum EUiObject
	{
		/// <summary>
		/// Members follow the order of szUiObjectName. Unit i uses slot BaseIcon01 + i and
		/// EffectIcon01 + i, so the layout has 20 of each.
		/// </summary>
		Root = 0,												/* 親オブジェクト. */
		TitleWindow,											/* タイトルアタッチオブジェクトを持つObject(アニメーションも持つ). */
		TitlePlate,												/* Titleの帯アタッチオブジェクト. */
		IconRoot,												/* Icon用の親オブジェクト. */
		BaseIcon01,												/* 獲得キャラアイコン. */
		BaseIcon02,												/* 獲得キャラアイコン. */
		BaseIcon03,												/* 獲得キャラアイコン. */
		BaseIcon04,												/* 獲得キャラアイコン. */
		BaseIcon05,												/* 獲得キャラアイコン. */
		BaseIcon06,												/* 獲得キャラアイコン. */
		BaseIcon07,												/* 獲得キャラアイコン. */
		BaseIcon08,												/* 獲得キャラアイコン. */
		BaseIcon09,												/* 獲得キャラアイコン. */
		BaseIcon10,												/* 獲得キャラアイコン. */
		BaseIcon11,												/* 獲得キャラアイコン. */
		BaseIcon12,												/* 獲得キャラアイコン. */
		BaseIcon13,												/* 獲得キャラアイコン. */
		BaseIcon14,												/* 獲得キャラアイコン. */
		BaseIcon15,												/* 獲得キャラアイコン. */
		BaseIcon16,												/* 獲得キャラアイコン. */
		BaseIcon17,												/* 獲得キャラアイコン. */
		BaseIcon18,												/* 獲得キャラアイコン. */
		BaseIcon19,												/* 獲得キャラアイコン. */
		BaseIcon20,												/* 獲得キャラアイコン. */
		EffectIcon01,											/* 獲得エフェクトアイコン. */
		EffectIcon02,											/* 獲得エフェクトアイコン. */
		EffectIcon03,											/* 獲得エフェクトアイコン. */
		EffectIcon04,											/* 獲得エフェクトアイコン. */
		EffectIcon05,											/* 獲得エフェクトアイコン. */
		EffectIcon06,											/* 獲得エフェクトアイコン. */
		EffectIcon07,											/* 獲得エフェクトアイコン. */
		EffectIcon08,											/* 獲得エフェクトアイコン. */
		EffectIcon09,											/* 獲得エフェクトアイコン. */
		EffectIcon10,											/* 獲得エフェクトアイコン. */
		EffectIcon11,											/* 獲得エフェクトアイコン. */
		EffectIcon12,											/* 獲得エフェクトアイコン. */
		EffectIcon13,											/* 獲得エフェクトアイコン. */
		EffectIcon14,											/* 獲得エフェクトアイコン. */
		EffectIcon15,											/* 獲得エフェクトアイコン. */
		EffectIcon16,											/* 獲得エフェクトアイコン. */
		EffectIcon17,											/* 獲得エフェクトアイコン. */
		EffectIcon18,											/* 獲得エフェクトアイコン. */
		EffectIcon19,											/* 獲得エフェクトアイコン. */
		EffectIcon20,											/* 獲得エフェクトアイコン. */
		ScreenButton,											/* タップ判定用オブジェクト. */
		
		Max,													/* Objectの最大数. */
	}
	
	//- Define Step. ----------------//
	private enum eStep
	{
		/// <summary>
		/// Steps advance at most one per update call. IconEffectInit through IconNext repeat once
		/// per unit, and the CharaInfo steps run only for first gets.
		/// </summary>
		LoadInit,
		Load,													/* リソースロード(基本キャラ、レアリティ). */

		InInit,
		In,														/* 獲得キャラアイコン表示. */
		
		IconEffectInit,
		IconEffectWait,
		IconEffect,												/* エフェクト表示中. */

		CharaInfoFadeOut,
		CharaInfoNetWait,										/* ユニット一覧取得.　*/
		CharaInfoInit,
		CharaInfo,												/* キャラ詳細表示中. */
		CharaInfoEnd,

		IconNext,
		
		WaitInit,
		Wait,
		
		OutInit,
		Out,													/* 画面、オブジェクトのアウトアニメ中. */
		
		End,													/* アウトアニメ終了時. */
	}

	private enum EEffectAnimationName
	{														/* エフェクトアニメーション名. */
		Effect,													/* エフェクト. */
	}

	public enum eReceiveMessage{
		/// <summary>
		/// Sent when the detail view closes; it moves the step to CharaInfoEnd.
		/// </summary>
		EndResultRewardCharaInfo,
	}

	/*-------------------------------------------------------*/
	//  ButtonEventLocalId.
	/*-------------------------------------------------------*/
	private enum eButtonLocalId{
		/// <summary>
		/// Local id of the full-screen tap area under input id 15.
		/// </summary>
		TouchScreen = 3,										/* 触った時. */
	}

	/*-------------------------------------------------------*/
	//Select Button.
	/*-------------------------------------------------------*/
	private enum eSelectButton{
		None,
		TouchScreen,
	}
	
	/*-------------------------------------------------------*/
	//  Class.
	/*-------------------------------------------------------*/
	/*-------------------------------------------------------*/
	//  BaseIconのInsは欲でリスト制御に変更.
	/*-------------------------------------------------------*/
	private class BaseIcon{
		/// <summary>
		/// Per-unit entry: the icon object created in setBaseIcon and the two texture ids requested
		/// in requestLoadTexture.
		/// </summary>
		public UnitIcon unitIcon;
		public uint unitTexId;
		public uint rareTexId;
	}

	/*-------------------------------------------------------*/
	//  Work.
	/*-------------------------------------------------------*/
	//- Step. -----------------------//
	private eStep step_;			/* 行動ステップ. */
	private eSelectButton selectButton_;

	//- UiObject. -------------------//
	/* UIオブジェクトにアクセスするための文字列配列. */
	private static readonly string[] szUiObjectName = {
		"kakutoku_chara",
		"UI_08_kakutoku_win",
		"kakutoku_chara_plate",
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
		"kakutoku_chara_obj_12",
		"kakutoku_chara_obj_13",
		"kakutoku_chara_obj_14",
		"kakutoku_chara_obj_15",
		"kakutoku_chara_obj_16",
		"kakutoku_chara_obj_17",
		"kakutoku_chara_obj_18",
		"kakutoku_chara_obj_19",
		"kakutoku_chara_obj_20",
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
		"kakutoku_chara_effect12",
		"kakutoku_chara_effect13",
		"kakutoku_chara_effect14",
		"kakutoku_chara_effect15",
		"kakutoku_chara_effect16",
		"kakutoku_chara_effect17",
		"kakutoku_chara_effect18",
		"kakutoku_chara_effect19",
		"kakutoku_chara_effect20",
		"kakutoku_chara_clear_Button",
	};

	/* エフェクトアニメーション名テーブル. */
	private static readonly string[] effectAnimationNamaTbl = {
		"kakutoku_chara_effect",
	};

	/// <summary>
	/// Entry i matches get_units[i] and icon slot i.
	/// </summary>
	private List<BaseIcon> baseIconList_ = new List<BaseIcon> ();			/* インスの代わりにリスト制御にした. */
	/// <summary>
	/// Unit being revealed; In sets it to 0 and IconNext advances it.
	/// </summary>
	private int iconProcessIndex_;											/* インスの代わり(処理中のアイコン番号). */

	/// <summary>
	/// Countdown of 0.5 s before each slot's effect starts.
	/// </summary>
	private float iconEffectTime_;											/* エフェクト終了後、キャラの詳細に移行する時間. */
	/// <summary>
	/// Set by a tap during the icon steps. It stays set for the remaining icons and is cleared only
	/// when a first get opens the detail view.
	/// </summary>
	private bool skipFlag_;													/* アイコン表示をスキップするかどうか. */

	/// <summary>
	/// Holds every requested texture id so that release can free them together.
	/// </summary>
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer ();			/* リソース管理. */

	private uint charaInfoObjectId_;														/* 獲得キャラ情報表示用のオブジェクト. */
	private BaseObject charaInfoObject_;													/* 獲得キャラ情報表示用のオブジェクト. */

	/// <summary>
	/// Result fetched in initialize. When it is null the icon list stays empty, and the helpers
	/// below return early or return 0.
	/// </summary>
	private INetReqBattles_calcQuestResult.CResponce resultData_;							/* 結果情報. */

	/*-------------------------------------------------------*/
	//  Prototype Declaration.
	/*-------------------------------------------------------*/
	// Override Function.
	public override void initialize()
	{
		base.initialize();
		
		setupManageObjects(szUiObjectName);

		//表示はしない.
		setActiveFlag (true);
		// The object is active, but the root's children stay hidden until InInit.
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject((int)EUiObject.Root), false);

		//結果情報を取得.
		resultData_ = sendMessageScreen ((object)screenResult.eReceiveMessage.GetResultData, new object[] {}) as INetReqBattles_calcQuestResult.CResponce;
		//Icon表示用のクラスを初期生成.
		createBaseIcon ();

		//選択ボタン初期化.
		selectButton_ = eSelectButton.None;

		//スキップフラグ.
		skipFlag_ = false;

		//最初は読み込みからスタート.
		step_ = eStep.LoadInit;
	}
	
	public override void _initialize()
	{
		base._initialize();
	}

	public override void update()
	{
		base.update();

		//リザルト進行ステップ.
		switch (step_) {
		//リソースのロード.
		case eStep.LoadInit:
			// Queues two textures per unit.
			requestLoadTexture();
			step_ = eStep.Load;
			break;
		//待機.
		case eStep.Load:
			// Waits until every requested texture is loaded.
			if (isLoadedTexture () == false) {
				break;
			}
			step_ = eStep.InInit;
			break;
		//初期化.
		case eStep.InInit:
			setActiveDefaultScreen(true);
			// Each slot first shows its rarity texture; IconEffect swaps in the character image
			// later.
			setBaseIcon();
			//帯レア度おたから獲得アニメ.
			playAnimationTitleWindowIn();
			//Voice.
			GameManager.playVoice( 11586 );
			step_ = eStep.In;
			break;
		//獲得キャラ画像表示.
		case eStep.In:
			iconProcessIndex_ = 0;
			step_ = eStep.IconEffectInit;
			break;
		//エフェクト終了までウェイト.
		case eStep.IconEffectInit:
			// Pause before this slot's effect.
			iconEffectTime_ = 0.5f;
			step_ = eStep.IconEffectWait;
			break;
		case eStep.IconEffectWait:
			iconEffectTime_-=Time.deltaTime;
			// A skip jumps past the pause and does not start the effect clip.
			if( skipFlag_ ){
				step_ = eStep.IconEffect;
			}else if( iconEffectTime_<=0f ){
				playAnimationIconEffect(iconProcessIndex_ , EEffectAnimationName.Effect);
				step_ = eStep.IconEffect;
			}
			break;
		case eStep.IconEffect:
			// Without a skip, waits until the effect clip's time reaches 0.0834 s, about five
			// frames at 60 frames per second.
			if( (skipFlag_==false) && (getFrameAnimationIconEffect(iconProcessIndex_, EEffectAnimationName.Effect) < effectIconHalfTime) ){
				break;
			}
			setCharaIcon(iconProcessIndex_);
			//初入手ならキャラ詳細を表示.
			if( isFirstGet(iconProcessIndex_) ){
				skipFlag_ = false;
				step_ = eStep.CharaInfoFadeOut;
			}else{
				step_ = eStep.IconNext;
			}
			break;
		case eStep.CharaInfoFadeOut:
			// Fades to white before the detail view is built.
			GameManager.setFadeRgb(eFadeList.Normal, 1f, 1f, 1f);
			
			GameManager.requestFadeOut(eFadeList.Normal, GameManager.DefFadeTime);
			
			//ユニット一覧の情報がない場合は取得を待つ.
			if( sendMessageScreen((object)screenMyPage.eReceiveMessage.GetUnitList, new object[]{}) != null ){
				step_ = eStep.CharaInfoInit;
			}else{
				GameManager.getScreenResident().getIndicator().setDisp(true);
				step_ = eStep.CharaInfoNetWait;		// ネットワーク待機に移行.
			}
			break;

		case eStep.CharaInfoNetWait:
			if( sendMessageScreen((object)screenMyPage.eReceiveMessage.GetUnitList, new object[]{}) == null ){
				break;
			}
			GameManager.getScreenResident().getIndicator().setDisp(false);
			step_ = eStep.CharaInfoInit;
			break;
		case eStep.CharaInfoInit:
			// Waits for the fade-out, so the icons are swapped for the detail view while the
			// screen is covered.
			if( GameManager.isFadeOutEnd()==false ){
				break;
			}
			setVisibleBaseIcon(false);
			// The detail view gets the unit's image number, rarity and sequential id. It is added
			// under a GameObject supplied by the screen and initialized at once.
			charaInfoObject_ = new objectResultRewardCharaInfo ( getUnitImageNo(iconProcessIndex_), getUnitRarity(iconProcessIndex_), getUnitSeqId(iconProcessIndex_) ); 
			charaInfoObjectId_ = addObject(charaInfoObject_, sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetRewardCharaInfoObject , new object[]{} ) as GameObject);
			initializeImmediate(charaInfoObjectId_);
			//パラメータプレートを非表示にする.
			sendMessageScreen( (object) screenMyPage.eReceiveMessage.SetActiveParameterPlate , new object[]{false} );

			// Plays the result title and window out while the detail view is shown.
			sendMessageScreen( (object)objectResult.eReceiveMessage.PlayAnimTitleOut , new object[]{});
			sendMessageScreen( (object)objectResult.eReceiveMessage.PlayAnimWindowOut , new object[]{});
			step_ = eStep.CharaInfo;
			break;
		case eStep.CharaInfo:
			// Idles until messageCallback sets CharaInfoEnd.
			break;
		case eStep.CharaInfoEnd:
			//キャラクター詳細オブジェクトを削除する.
			charaInfoObject_.requestDead();
			//Icon表示をする.
			setVisibleBaseIcon(true);
			//パラメータプレートを表示にする.
			sendMessageScreen( (object) screenMyPage.eReceiveMessage.SetActiveParameterPlate , new object[]{true} );
			sendMessageScreen( (object)objectResult.eReceiveMessage.PlayAnimTitleIn , new object[]{});
			sendMessageScreen( (object)objectResult.eReceiveMessage.PlayAnimWindowIn , new object[]{});
			// Clears any stored tap before moving on to the next icon.
			selectButton_ = eSelectButton.None;
			step_ = eStep.IconNext;
			break;

		//次のアイコンへ.
		case eStep.IconNext:
			iconProcessIndex_ += 1;
			// With 3 units the index runs 0, 1, 2; after 2 it becomes 3 and the wait for a tap
			// begins.
			if( iconProcessIndex_ < baseIconList_.Count ){
				step_ = eStep.IconEffectInit;
			}else{
				step_ = eStep.WaitInit;
			}
			break;
		//アイコン表示完了.
		case eStep.WaitInit:
			step_ = eStep.Wait;
			break;
		//再開チェック.
		case eStep.Wait:
			// Only a tap stored during Wait leaves this step.
			switch (selectButton_) {
			case eSelectButton.TouchScreen:
				GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
				selectButton_ = eSelectButton.None;
				step_ = eStep.OutInit;
				break;
			default:
				break;
			}
			break;
		//アウトアニメ.
		case eStep.OutInit:
			playAnimationTitleWindowOut();
			step_ = eStep.Out;
			break;
		//アウトアニメ終了待ち.
		case eStep.Out:
			// Waits until the result_out clip on the title window stops.
			if( isPlayAnimationTitleWindow() ){
				break;
			}
			// Hands control back to the result screen with argument 0.
			sendMessageScreen( (object)screenResult.eReceiveMessage.NextCategory , new object[]{ 0 } );

			step_ = eStep.End;
			break;
		case eStep.End:
			setActiveFlag(false);
			break;
		}
	}
	
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	public override bool dead()
	{
		return base.dead();
	}
	
	public override void release()
	{
		setActiveFlag(false);
		// Frees every texture requested for the icons.
		resourceIdContainer_.ReleaseResourceAll ();
		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if (pParam.iId_ == 15) {
			switch ((eButtonLocalId)pParam.iLocalId_) {
			case eButtonLocalId.TouchScreen:
				// A tap counts only in Wait, where it ends the screen, and in the three icon
				// effect steps, where it sets the skip; other steps ignore it. The input is always
				// passed on to the base handler.
				switch( step_ ){
				case eStep.Wait:
					selectButton_ = eSelectButton.TouchScreen;
					break;
				case eStep.IconEffectInit:
				case eStep.IconEffectWait:
				case eStep.IconEffect:
					skipFlag_ = true;
					break;
				}
				break;
			default:
				break;
			}
		}
		return base.sendButtonMessage (pParam);
	}

	public override object messageCallback( object message , object[] args )
	{
		// Returns null for every message and never passes messages to the base class.
		if (message is eReceiveMessage) {
			switch ((eReceiveMessage)message) {
			case eReceiveMessage.EndResultRewardCharaInfo:
				step_ = eStep.CharaInfoEnd;
				return null;
			default:
				break;
			}
		}
		return null;
	}

	/*-------------------------------------------------------*/
	//  関数.
	/*-------------------------------------------------------*/
	/*-------------------------------------------------------*/
	//Screenのオブジェクトを表示非表示切り替え.
	/*-------------------------------------------------------*/
	private void setActiveDefaultScreen( bool flag ){
		// Shows or hides the root, title window, title plate, icon root and tap area together.
		getManageGameObject ((int)EUiObject.Root).SetActive (flag);
		getManageGameObject ((int)EUiObject.TitleWindow).SetActive (flag);
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject ((int)EUiObject.TitlePlate), flag);
		getManageGameObject ((int)EUiObject.IconRoot).SetActive (flag);
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject ((int)EUiObject.ScreenButton), flag );
	}

	/*-------------------------------------------------------*/
	//帯レア度おたから獲得アニメ.
	/*-------------------------------------------------------*/
	private void playAnimationTitleWindowIn(){
		// Plays result_in on the title window; playAnimationTitleWindowOut plays result_out, and
		// the Out step polls isPlaying.
		getManageGameObject ((int)EUiObject.TitleWindow).animation.Play ("result_in");
	}

	/*-------------------------------------------------------*/
	//帯レア度おたから退場アニメ.
	/*-------------------------------------------------------*/
	private void playAnimationTitleWindowOut(){
		getManageGameObject ((int)EUiObject.TitleWindow).animation.Play ("result_out");
	}
	
	/*-------------------------------------------------------*/
	//アニメ再生中.
	/*-------------------------------------------------------*/
	private bool isPlayAnimationTitleWindow(){
		return getManageGameObject ((int)EUiObject.TitleWindow).animation.isPlaying;
	}

	/*-------------------------------------------------------*/
	//ベースアイコンの作成.
	/*-------------------------------------------------------*/
	private void createBaseIcon(){
		// Only allocates the entries; setBaseIcon and requestLoadTexture fill them later.
		if (resultData_ == null) {
			return;
		}
		for( int i=0;i<resultData_.get_units.Count;i++ ){
			BaseIcon base_icon = new BaseIcon ();
			baseIconList_.Add (base_icon);
		}
	}

	/*-------------------------------------------------------*/
	//ベースアイコンの設定.
	/*-------------------------------------------------------*/
	private void setBaseIcon(){
		if (resultData_ == null) {
			return;
		}
	
		//獲得数取得.
		for( int i=0;i<baseIconList_.Count;i++ ){
			// Activates slot i and creates a UnitIcon under it that shows the rarity texture, with
			// empty upper and under texts.
			getManageGameObject ((int)EUiObject.BaseIcon01 + i).SetActive (true);
			baseIconList_[i].unitIcon = new UnitIcon();
			baseIconList_[i].unitIcon.parentObject = getManageGameObject ((int)EUiObject.BaseIcon01 + i);
			initializeImmediate(addObject(baseIconList_[i].unitIcon, string.Empty));
			baseIconList_[i].unitIcon.SetCategory( DataList.eCategory.UnitRarity, false );
			baseIconList_[i].unitIcon.SetTexture(baseIconList_[i].rareTexId);
			baseIconList_[i].unitIcon.SetUpperText(string.Empty);
			baseIconList_[i].unitIcon.SetUnderText(string.Empty);
		}
	}

	/*-------------------------------------------------------*/
	//ベースアイコンの表示非表示切り替え.
	/*-------------------------------------------------------*/
	private void setVisibleBaseIcon( bool flag ){
		// Needs every unitIcon created by setBaseIcon, so it is only valid after InInit.
		Utility.setActiveFlagGameObjectInChildren (getManageGameObject ((int)EUiObject.TitlePlate), flag);
		for( int i=0;i<baseIconList_.Count;i++ ){
			baseIconList_[i].unitIcon.setActiveFlag(flag);
		}
	}

	/*-------------------------------------------------------*/
	//テクスチャのロードリクエスト.
	/*-------------------------------------------------------*/
	private void requestLoadTexture(){
		if (resultData_ == null) {
			return;
		}
		for (int i = 0; i < baseIconList_.Count; i++) {
			// The character texture is picked by image_no and the rarity texture by rarity. Each
			// returned id is also stored in the container.
			baseIconList_[i].unitTexId = resourceIdContainer_.Add (ResourceManager.requestLoad (GameManager.getDownLoadResourceName (GameManager.eDownLoadResourceType.UI_CharaUnitPng, resultData_.get_units [i].image_no), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
			baseIconList_[i].rareTexId = resourceIdContainer_.Add( ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_UnitRarityPng, resultData_.get_units[i].rarity), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
		}
	}

	/*-------------------------------------------------------*/
	//テクスチャのロード完了チェック.
	/*-------------------------------------------------------*/
	private bool isLoadedTexture(){
		// Returns false at the first texture still loading; with no units it returns true.
		for (int i = 0; i < baseIconList_.Count; i++) {
			if (ResourceManager.isLoaded (baseIconList_[i].unitTexId) == false) {
				return false;
			}
			if (ResourceManager.isLoaded (baseIconList_[i].rareTexId) == false) {
				return false;
			}
		}
		return true;
	}

	/*-------------------------------------------------------*/
	//キャラアイコンの設定.
	/*-------------------------------------------------------*/
	private void setCharaIcon( int index ){
		if (resultData_ == null) {
			return;
		}
		// An index outside the list is ignored.
		if (index < 0 || baseIconList_.Count <= index) {
			return;
		}

		UnitIcon retIcon = baseIconList_[index].unitIcon;

		//ユニット情報を設定.
		MessageData.UnitMaster data = GameManager.getUnitMaster (resultData_.get_units [index].id);				// ユニットマスタから、指定されたユニットマスタを取得する.
		//ユニットのマスタデータを登録する.
		retIcon.SetUnitData (data);

		retIcon.SetTexture (baseIconList_[index].unitTexId);
		baseIconList_ [index].unitIcon = retIcon;
	}
	
	/*-------------------------------------------------------*/
	//初入手かどうか.
	/*-------------------------------------------------------*/
	private bool isFirstGet( int index ){
		if (resultData_ == null) {
			return false;
		}
		if (index < 0 || resultData_.get_units.Count <= index) {
			return false;
		}
		// A missing result or an index out of range counts as not a first get.
		return (resultData_.get_units [index].first == 1);
	}

	/*-------------------------------------------------------*/
	//ユニットのイメージ番号を取得.
	/*-------------------------------------------------------*/
	private int getUnitImageNo( int index ){
		// This getter and the three below return 0 for a missing result or for an index outside
		// get_units.
		if (resultData_ == null) {
			return 0;
		}
		if (index < 0 || resultData_.get_units.Count <= index) {
			return 0;
		}
		return resultData_.get_units [index].image_no;
	}

	/*-------------------------------------------------------*/
	//ユニットのレア度を取得.
	/*-------------------------------------------------------*/
	private int getUnitRarity( int index ){
		if (resultData_ == null) {
			return 0;
		}
		if (index < 0 || resultData_.get_units.Count <= index) {
			return 0;
		}
		return resultData_.get_units [index].rarity;
	}
	
	/*-------------------------------------------------------*/
	//ユニットIDを取得.
	/*-------------------------------------------------------*/
	private ulong getUnitId( int index ){
		if (resultData_ == null) {
			return 0;
		}
		if (index < 0 || resultData_.get_units.Count <= index) {
			return 0;
		}
		return resultData_.get_units [index].id;
	}

	/*-------------------------------------------------------*/
	//ユニットのシーケンシャルIDを取得.
	/*-------------------------------------------------------*/
	private long getUnitSeqId( int index ){
		if (resultData_ == null) {
			return 0;
		}
		if (index < 0 || resultData_.get_units.Count <= index) {
			return 0;
		}
		
		return resultData_.get_units [index].unit_seq_id;
	}

	/*-------------------------------------------------------*/
	//IconEffectアニメーションの再生.
	/*-------------------------------------------------------*/
	private void playAnimationIconEffect( int index, EEffectAnimationName animationNameId ){
		if (resultData_ == null) {
			return;
		}
		if (index < 0 || resultData_.get_units.Count <= index) {
			return;
		}
		// Turns on the effect slot's children, then plays the clip whose name the table holds for
		// the given enum value.
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject ((int)EUiObject.EffectIcon01 + index) ,true );
		getManageGameObject ((int)EUiObject.EffectIcon01 + index).animation.Play (effectAnimationNamaTbl[(int)animationNameId]);
	}

	/*-------------------------------------------------------*/
	//IconEffectアニメ時間の取得.
	/*-------------------------------------------------------*/
	private float getFrameAnimationIconEffect( int index, EEffectAnimationName animationNameId ){
		if (resultData_ == null) {
			return 0f;
		}
		if (index < 0 || resultData_.get_units.Count <= index) {
			return 0f;
		}
		// Current playback time of that clip's AnimationState, in seconds. IconEffect compares it
		// with 0.0834; it is 0 for an index outside get_units.
		return getManageGameObject ((int)EUiObject.EffectIcon01 + index).animation[effectAnimationNamaTbl[(int)animationNameId]].time;
	}
}
