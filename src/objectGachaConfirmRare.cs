/*
 * Runs a rare-gacha confirmation screen as a state machine that advances one phase per update
 * call. initialize collects UI components, reads the gacha info from the owning screen and turns
 * its recommend list into display entries. update moves through loading, entrance animation, an
 * interactive run phase, exit animation and a network wait, and then stops in End. During the run
 * phase uiPartsUpdate shows one recommended unit at a time and steps to the next entry when a
 * timer runs out. Taps only record m_SelectButton, which ButtonAction handles on the next run
 * frame; m_LastSelectButton later decides where EndButtonAction sends the screen.
 */
using System.Collections.Generic;
using UnityEngine;

using static Common.GlobalWork;

/// <summary>
/// A Base2DObject whose lifetime is initialize, then one update per frame, then release; the fields
/// it shares across these are declared at the end of the class.
/// </summary>
public class objectGachaConfirmRare : Base2DObject
{
	// 提供割合Web前提


	private const float ModelChageTime = 5.2f ;// キャラの切り替え時間。


	/// <summary>
	/// The order of steps matters: setupManageObjects must run before any getManageGameObject call,
	/// and m_GachaInfo must be set before createCachaUnitInfoList, whose list then sizes the page
	/// lamps.
	/// </summary>
	public override void initialize()
	{
		DebugLog.Print( "objectGachaConfirmNormal", DebugLog.Category.ALL ) ;

		// 確認用。
		DebugLog.Print( "Gacha Type = " + (GameManager.eGachaType)sendMessageScreen( screenGacha.eReceiveMessage.GetGachaType ) , DebugLog.Category.ALL ) ;
		DebugLog.Print( "Num Unit = " + (int)sendMessageScreen( screenGacha.eReceiveMessage.GetNumUnit ) , DebugLog.Category.ALL ) ;

		// 管理している UI を引っ張ってきます
		setupManageObjects( szUiObjectName ) ;
		setActiveFlag( true ) ;

		// Select and change indices start equal, so the equality guard in the PageChange branch of
		// ButtonAction passes on the first page change.
		m_selectGachaUnitInfo = 0 ;
		m_changeGachaUnitInfo = m_selectGachaUnitInfo ;

		// UIパーツ更新フェーズ初期化。
		m_uiPartsPhase = eUiPartsPhase.Init ;


		// The steps below read members of this object directly (recommend list, id, counts), so it
		// has to be non-null here; GetCost is the only reader that checks for null.
		m_GachaInfo = ( INetReqMypages_getAsyncMypageData.CGachaInfo )sendMessageScreen( screenGacha.eReceiveMessage.GetGachaInfo ) ;
		m_GachaType = (GameManager.eGachaType)sendMessageScreen( screenGacha.eReceiveMessage.GetGachaType ) ;
		m_netGachaType = 0 ;
		// Turns the gacha type into the number appended to the CharaInfo web view path; any type
		// other than these three keeps 0.
		switch( m_GachaType ) {
		case GameManager.eGachaType.Rare	:	m_netGachaType = 2 ;	break ;
		case GameManager.eGachaType.Rare10	:	m_netGachaType = 3 ;	break ;
		case GameManager.eGachaType.RareContinue	:	m_netGachaType = 5 ;	break ;
		}
		// Recommendリスト生成。
		createCachaUnitInfoList() ;


		m_UseUi = new UseUi() ;
		m_UseUi.TitleText		= getManageGameObject( ( int )eUiObject.TitleText ).GetComponent< UILabel >() ;
		m_UseUi.CharaImage		= getManageGameObject( ( int )eUiObject.CharaTexture ).GetComponent< UITexture >() ;
		m_UseUi.AttributeIcon	= getManageGameObject( ( int )eUiObject.AttributeIcon ).GetComponent< UISprite >() ;
		m_UseUi.Name			= getManageGameObject( ( int )eUiObject.LabelName ).GetComponent< UILabel >() ;
		m_UseUi.LabelCost		= getManageGameObject( ( int )eUiObject.LabelCost ).GetComponent< UILabel >() ;
		m_UseUi.LeftButton		= getManageGameObject( ( int )eUiObject.LeftButtonText ).GetComponent< UILabel >() ;
		m_UseUi.RightButton		= getManageGameObject( ( int )eUiObject.RightButtonText ).GetComponent< UILabel >() ;
		m_UseUi.TradingAct		= getManageGameObject( ( int )eUiObject.TradingActButtonText ).GetComponent< UILabel >() ;
		m_UseUi.AnimTop			= getManageGameObject( ( int )eUiObject.AnimTop ).GetComponent< Animation >() ;
		m_UseUi.AnimParts		= getManageGameObject( ( int )eUiObject.AnimParts ).GetComponent< Animation >() ;
		m_UseUi.AnimChara		= getManageGameObject( ( int )eUiObject.AnimChara ).GetComponent< Animation >() ;
		// Each entrance animation is stopped as soon as it is fetched, so nothing plays before
		// uiPartsUpdate starts it in sequence.
		m_UseUi.AnimChara.Stop() ;

		m_UseUi.AnimCharaName	= getManageGameObject( ( int )eUiObject.AnimCharaName ).GetComponent< Animation >() ;
		m_UseUi.AnimCharaName.Stop() ;

		m_UseUi.AnimStarRare	= getManageGameObject( ( int )eUiObject.AnimStarRare ).GetComponent< Animation >() ;
		m_UseUi.AnimStarRare.Stop() ;

		m_UseUi.AnimLabelChara	= getManageGameObject( ( int )eUiObject.AnimLabelChara ).GetComponent< Animation >() ;
		m_UseUi.AnimLabelChara.Stop() ;

		m_UseUi.AnimEffect		= getManageGameObject( ( int )eUiObject.AnimEffect ).GetComponent< Animation >() ;
		m_UseUi.AnimEffect.Stop() ;

		// Captured once; every model that uiPartsUpdate creates is placed at this local position.
		m_posGachaModel = getManageGameObject( ( int )eUiObject.ModelPos ).transform.localPosition ;

		// レアスター管理生成。
		m_objStarRare = new StarRare[ m_objStarRareNum ] ;

		// Builds the seven star slots up front; uiPartsUpdate later marks only the first "rarity"
		// slots valid and leaves the rest hidden.
		for( int i = 0 ; i < m_objStarRareNum ; i ++ ){
			m_objStarRare[ i ] = new StarRare() ;
			m_objStarRare[ i ].obj = getManageObject( (int)eUiObject.AnimStarRare, "star_rare_" + i ) ;
			// Each star is registered as a child object and initialized at once, so its GameObject
			// and Animation can be used in the next line.
			initializeImmediate( addObject( m_objStarRare[ i ].obj, m_objStarRare[ i ].obj.getRootGameObject() ) ) ;
			// アニメさせない。
			m_objStarRare[ i ].obj.getGameObject().GetComponent< Animation >().Stop() ;
			m_objStarRare[ i ].validFlag = false ;
			m_objStarRare[ i ].startWait = 0 ;
		}

		// One lamp per recommended unit; createPageLampObject shows none when there are fewer than
		// two.
		createPageLampObject( m_gachaUnitInfoList.Count ) ;

		setPageLamp( m_selectGachaUnitInfo ) ;


		// Starts the unit display hidden, so the entrance animations in uiPartsUpdate always begin
		// from an invisible state.
		uiPartsInactive() ;



		ButtonEnable( true ) ;

		WriteText() ;

		// The background object belongs to the owning screen; it stays hidden and still until
		// InInit shows it and PlayInAnim plays its board animation.
		m_ui12BgObject = (Base2DObject)sendMessageScreen( screenGacha.eReceiveMessage.GetUi12BgObject ) ;
		// 管理対象のUIを見えなくする。
		m_ui12BgObject.setManageObjectVisible( false ) ;
		m_ui12BgObject.getManageGameObject( 0 ).GetComponent< Animation >().Stop() ;

		base.initialize() ;

		//ジェムガチャ用のアクティブフラグ処理。
		// ※途中で終わる可能性を見据えて、initialize関数の直下で
		//　 （モデル読み込みより以前に）アクティブフラグ操作を行う。
		if (!GameManager.isFirstPlayClear())
		{
			setActiveFlag(false) ;
		}
		// パラメータプレートを表示状態にする。
		if( !( bool )sendMessageScreen( screenMyPage.eReceiveMessage.IsActiveParameterPlate ) ) {
			sendMessageScreen( screenMyPage.eReceiveMessage.SetActiveParameterPlate, true ) ;
		}
	}



	public override void _initialize()
	{
		base._initialize() ;
	}



	/// <summary>
	/// Only records which button was pressed and plays a sound; the action runs in ButtonAction on
	/// the next RunWait frame. Nothing is taken while a stone-shortage dialog is still open or
	/// before first play is cleared; such input, and ids not handled here, fall through to the base
	/// class.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// ダイアログの描画を優先するために ダイアログが表示されていない場合だけ入力を受け付けるようにします
		if( m_DialogMediator == null || m_DialogMediator.close ){
			if( GameManager.isFirstPlayClear() ) {
				// Group 8 input carries this screen's buttons, whose local ids are cast straight
				// to eButtonLocalId; group 1 is checked against eButtonSystemLocalId instead.
				if( pParam.iId_ == 8 ){
					m_SelectButton = (eButtonLocalId)( pParam.iLocalId_ ) ;
					switch( ( eButtonLocalId )pParam.iLocalId_ ){
						// Back is accepted in any phase, while the other cases only record the
						// press in RunWait; outside RunWait they still return true, so the tap is
						// consumed rather than passed to the base class.
						case eButtonLocalId.Back	:
							m_SelectButton = eButtonLocalId.Back ;
							GameManager.playSe( GameManager.eSeType.SeType_Cancel ) ;
							return true ;
	
						case eButtonLocalId.Probability	:
							if( m_Phase == ePhase.RunWait ){
								m_SelectButton = eButtonLocalId.Probability ;
								GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
							}
							return true ;
	
						case eButtonLocalId.Start	:
							if( m_Phase == ePhase.RunWait ){
								m_SelectButton = eButtonLocalId.Start ;
								GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
							}
							return true ;
	
						// Unlike the other buttons, TradingAct plays no sound here.
						case eButtonLocalId.TradingAct	:
							if( m_Phase == ePhase.RunWait ){
								m_SelectButton = eButtonLocalId.TradingAct ;
							}
							return true ;

						case eButtonLocalId.PageChange :
							if( m_Phase == ePhase.RunWait ){
								m_SelectButton = eButtonLocalId.PageChange ;
								GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
							}
							return true ;

						case eButtonLocalId.CharaInfo :
							if( m_Phase == ePhase.RunWait ){
								m_SelectButton = eButtonLocalId.CharaInfo ;
								GameManager.playSe( GameManager.eSeType.SeType_StartNormal ) ;
							}
							return true ;
					}
				}else if( pParam.iId_ == 1 ){
					switch( ( eButtonSystemLocalId )pParam.iLocalId_ ){
						// The system back key maps to the same Back action, but only in RunWait
						// with no web view open; otherwise it breaks out and the base class
						// handles it.
						case eButtonSystemLocalId.Back :
							// 戻るボタンを特殊処理。
							if( m_Phase == ePhase.RunWait && m_bWebView != true ){
								m_SelectButton = eButtonLocalId.Back ;
								GameManager.playSe( GameManager.eSeType.SeType_Cancel ) ;
								return true ;
							}
							break ;
					}
				}
			}
		}
		return base.sendButtonMessage( pParam ) ;
	}



	/// <summary>
	/// Close sets a flag that RunWait turns into OutInit and GachaWait turns into End; IsClose
	/// tells the owning screen whether the End phase has been reached.
	/// </summary>
	public override object messageCallback( object message, object[] args )
	{
		if( message is screenGacha.eSendMessage )
		{
			switch( ( screenGacha.eSendMessage )message )
			{
				case screenGacha.eSendMessage.Close :
					m_bForceClose = true ;
					return null ;

				case screenGacha.eSendMessage.IsClose :
					return( m_Phase == ePhase.End ) ;
			}
		}

		if(message is objectShopDiamondPurchase.eSendMessage)
		{
			switch((objectShopDiamondPurchase.eSendMessage)message)
			{
				// Setting m_ShopEnd releases the wait in RunWait; if the stone total is still
				// below the cost after shopping, the shortage dialog is opened again.
				case objectShopDiamondPurchase.eSendMessage.End:
					m_ShopEnd = true ;
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);

					if(GetDia() < GetCost())
					{
						DiaNotEnoughAction();
					}

				break ;
			}
		}
		return base.messageCallback( message, args ) ;
	}


	/// <summary>
	/// Each call performs at most one phase step and then always calls base.update, so child
	/// objects such as dialogs, stars and the model keep updating while this object waits.
	/// </summary>
	public override void update()
	{
		switch( m_Phase )
		{
			// Only after first play is cleared does the screen load the effect and play the
			// entrance; otherwise it jumps straight to RunWait with the UI parts phase set to
			// None, so no unit display, animation or effect ever starts.
			case ePhase.LoadInit :
				// ジェムガチャの時だけ、追加でエフェクトを読み込めるようにする。
				if (GameManager.isFirstPlayClear())
				{
					m_Phase = ePhase.LoadWait ;
					// The resource id is stored so that LoadWait, InInit and release all refer to
					// the same resource; release only closes it while it is nonzero.
					m_effectResourceId = 42u ;
					SystemManager.getEffectManager().Load( (EEffectResource)m_effectResourceId ) ;
				}
				else
				{
					m_uiPartsPhase = eUiPartsPhase.None ;
					m_Phase = ePhase.RunWait ;
				}
				break ;
			
			case ePhase.LoadWait :
				// Polled once per frame until the effect manager reports the resource loaded.
				if( SystemManager.getEffectManager().isLoaded( (EEffectResource)m_effectResourceId ) == false ) {
					break ;
				}
				m_Phase = ePhase.InInit ;
				break ;

			case ePhase.InInit :
				// 戻るボタン無しにしておく。
				m_SelectButton = eButtonLocalId.None ;

				// 管理対象のUIを見えるようにしておく。
				m_ui12BgObject.setManageObjectVisible( true ) ;

				PlayInAnim() ;

				// The effect instance is created under the "Effect" child of the loaded root
				// object; its id is kept so release can delete it.
				GameObject obj = ResourceManager.getLoadedGameObject( "MyPage3dRoot" );
				int idLayer = 19; // UIエフェクトレイヤで出力。
				m_effectObjectId = SystemManager.getEffectManager().Create((EEffectResource)m_effectResourceId, idLayer, Utility.getGameObject( obj, "Effect" ));
				SystemManager.getEffectManager().Play(m_effectObjectId);


				m_Phase = ePhase.InWait ;
				break ;

			case ePhase.InWait :
				// Both selections are cleared every frame of the entrance, so taps made during the
				// animation are thrown away instead of running once it ends.
				m_SelectButton = m_LastSelectButton = eButtonLocalId.None ;
				if( isEndAnim() == false ){
					break ;
				}
				m_Phase = ePhase.RunInit ;
				break ;

			case ePhase.RunInit :
				// RunInit runs once: it re-enables the gacha shortcut, starts the auto page-change
				// timer and hands over to RunWait.
				sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Gacha ) ;
				m_gachaModelChangeTimer = ModelChageTime ;
				m_Phase = ePhase.RunWait ;
				break ;

			case ePhase.RunWait :
				// Before first play is cleared, a tutorial screen that exists has its touch
				// disabled and Start forced every frame, so ButtonAction calls GachaAction in this
				// same frame and the phase moves on to GachaWait.
				if( !GameManager.isFirstPlayClear() )
				{
					// 一桁チュートリアル時。
					screenTutorial screen_tutorial = GameManager.getScreenTutorial() ;
					if( screen_tutorial != null )
					{
						screen_tutorial.SetActiveTouchScreen( false ) ;
						// チュートリアル用の処理に差し替え。
						m_SelectButton = m_LastSelectButton = eButtonLocalId.Start ;
					}
				}

				// webview中は回転させない。
				if( m_bWebView == true ) {
					WebViewAction() ;
					if( m_objectGachaModel != null ){
						m_objectGachaModel.setRotationFlag( false ) ;
					}
					break ;
				}else{
					if( m_objectGachaModel != null ){
						m_objectGachaModel.setRotationFlag( true ) ;
					}
				}


				// ショップが解放されるまで処理待ち
				if(m_ShopEnd == false && getScreen().isObjectAlive(m_ShopObject)){  break ; }

				if( m_DialogMediator != null ){
					if( m_DialogMediator.close == true ){
						// A result of 1 opens the stone purchase shop as a child object and arms
						// the shop wait; any other result just restores the shortcuts.
						if( m_DialogMediator.result == 1 ){
							objectShopDiamondPurchase shop = new objectShopDiamondPurchase( null );
							m_ShopObject = addObject(shop, string.Empty);
							m_ShopEnd = false;
						}
						else
						{
							sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutEnable ) ;
						}
						// ダイアログの画面を切り替えない、ダイアログの表示中にダイアログを作成可能にする
						m_DialogMediator = null ;
					}
				}

				// A Close message received during the run phase starts the exit animation; it is
				// checked before the timer and the buttons, so a pending tap is dropped.
				if( m_bForceClose == true ){
					m_Phase = ePhase.OutInit ;
					break ;
				}

				// Example: from 5.2 s at 60 fps the timer reaches zero after about 312 frames, is
				// clamped to 0 and requests a PageChange. PageChange sets the timer to 0, so it
				// stays stopped while the next unit loads until StarRareInWait reloads it.
				if(m_gachaModelChangeTimer > 0) {
					m_gachaModelChangeTimer -= Time.deltaTime ;
					if(m_gachaModelChangeTimer <= 0) {
						m_gachaModelChangeTimer = 0f ;
						m_SelectButton = eButtonLocalId.PageChange ;
					}
				}

				// Buttons run before the UI parts, so a PageChange that resets the parts phase to
				// Init starts loading the new unit in the same frame.
				ButtonAction() ;

				uiPartsUpdate() ;
				break ;

			// Buttons are disabled, then either the board exit animation or, after a gacha start,
			// a screen fade-out plays; the model is dropped so it does not outlive the screen.
			case ePhase.OutInit :
				ButtonEnable( false ) ;

				PlayOutAnim() ;
				if( m_objectGachaModel != null )
				{
					m_objectGachaModel.requestDead() ;
				}
				m_objectGachaModel = null;
				m_Phase = ePhase.OutWait ;
				break ;

			// Every exit, Back included, goes through GachaWait; with no gacha started, that phase
			// skips the network and goes straight to EndButtonAction.
			case ePhase.OutWait :
				if( isEndAnim() == false ){
					break ;
				}

				m_Phase = ePhase.GachaWait ;
				break ;

			// Waits until the end-of-gacha dialog's result is fixed, then fades in, changes the
			// category to Home and stops in End.
			case ePhase.EndGacha:
				if( m_dialog.resultFix == false ) break;
				GameManager.requestFadeIn();
				m_LastSelectButton = eButtonLocalId.Back ;
				m_Phase = ePhase.OutWait ;
				sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home );
				m_Phase = ePhase.End ;
				break ;

			// Only after a gacha was started does this wait for either the tutorial request or the
			// rare request to finish; a cancel or error fades in and marks Back, so
			// EndButtonAction returns to the gacha top.
			case ePhase.GachaWait :
				if( m_bGacha == true ){
					// チュートリアル時は別のネットを使用。
					if( m_NetTutorial != null ){
						if( m_NetTutorial.isEnd() == false ){
							break ;
						}
						GameManager.getScreenResident().getIndicator().setDisp( false ) ;
						if( m_NetTutorial.isCanceled() == true || m_NetTutorial.isError() == true ){
							// エラー時はFadeIn様子見。
							GameManager.requestFadeIn() ;
							m_LastSelectButton = eButtonLocalId.Back ;
						}else{
							// Units returned by the request go to the gacha screen and are
							// appended to the my-page unit list, each with its receive timer
							// started before it is stored back.
							sendMessageScreen( screenGacha.eReceiveMessage.SetUnitData, m_NetTutorial._data.unit_list ) ;
							if( ( object )m_NetTutorial._data.unit_list != null ) {
								List< INetReqMypages_getAsyncMypageData.SUnit > list =
									( List< INetReqMypages_getAsyncMypageData.SUnit > )sendMessageScreen( screenMyPage.eReceiveMessage.GetUnitList ) ;
								foreach( SUnit_gacha data in m_NetTutorial._data.unit_list ) {
									data.startReciveTimer() ;
									list.Add( data ) ;
								}
								sendMessageScreen( screenMyPage.eReceiveMessage.SetUnitList, list ) ;
							}
						}
					}else{
						if( m_Net.isEnd() == false ){
							break ;
						}

						GameManager.getScreenResident().getIndicator().setDisp( false ) ;

						if( m_Net.isCanceled() == true || m_Net.isError() == true ){
							// エラー時はFadeIn様子見。
							GameManager.requestFadeIn() ;
							m_LastSelectButton = eButtonLocalId.Back ;
						}else{
							// When the server marks the gacha as ended, items are stored, a
							// one-button dialog is shown and the phase moves to EndGacha; the
							// break skips EndButtonAction.
							if( m_Net._data.end_gacha ){
								sendMessageScreen( screenMyPage.eReceiveMessage.SetGachaItem, m_Net._data.gacha_info ) ;

								CommonDialog dialog = new CommonDialog() ;
								m_dialog = dialog.getMediator() ;
								addObject( dialog, string.Empty ) ;
								m_dialog.setupDialog(
									CommonDialog.Small,
									SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 188 ),
									false,
									false,
									new string[]{ SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 2 ) } ) ;
								// ボタン色の変更。
								m_dialog.setButtonType( 0, CommonDialog.ButtonType.ColorRed ) ;
								m_dialog.setBackButton( 0 ) ;
								m_dialog = dialog.getMediator() ;

								m_Phase = ePhase.EndGacha ;
								break ;
							}
							// アイテムが返ってきた場合、アイテムを保存する。
							if( m_Net._data.gacha_info != null ){
								sendMessageScreen( screenMyPage.eReceiveMessage.SetGachaItem, m_Net._data.gacha_info ) ;
							}
							sendMessageScreen( screenGacha.eReceiveMessage.SetUnitData, m_Net._data.unit_list ) ;

							// 所持Diaの更新。
							INetReqMypages_getSyncMypageData.SPlayerData player_data = 
								sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData ) as INetReqMypages_getSyncMypageData.SPlayerData ;
							// The server's stone count overwrites the locally held total, and the
							// header shows the same value.
							player_data.stone_total = m_Net._data.stone ;
							sendMessageScreen( screenMyPage.eReceiveMessage.SetPlayerData, player_data ) ;
							// ヘッダー情報も更新。
							sendMessageScreen( screenMyPage.eReceiveMessage.SetParameterStone, player_data.stone_total ) ;

							// ユニットデータ受領処理。
							if( ( object )m_Net._data.unit_list != null ) {
								List< INetReqMypages_getAsyncMypageData.SUnit > list =
									( List< INetReqMypages_getAsyncMypageData.SUnit > )sendMessageScreen( screenMyPage.eReceiveMessage.GetUnitList ) ;
								foreach( SUnit_gacha data in m_Net._data.unit_list ) {
									data.startReciveTimer() ;
									list.Add( data ) ;
								}
								sendMessageScreen( screenMyPage.eReceiveMessage.SetUnitList, list ) ;
							}
						}
					}
				}

				// A Close received while waiting ends the screen without EndButtonAction, so none
				// of the last button's follow-up messages are sent.
				if( m_bForceClose == true ){
					m_Phase = ePhase.End ;
					break ;
				}


				EndButtonAction() ;


				m_Phase = ePhase.End ;
				break ;

			case ePhase.End :
				break ;
			}

		base.update() ;
	}


	/// <summary>
	/// Voice, effect and textures are freed only while their handles are nonzero, and each handle
	/// is zeroed afterwards, so a second call releases nothing twice.
	/// </summary>
	public override void release()
	{
		// ガチャ終了時にボイスを止める。
		if( 0 < m_voiceHandle ) {
			SystemManager.getSoundManager().StopVoice( m_voiceHandle, 0.5f ) ;
			m_voiceHandle = 0 ;
		}
		if( m_objectGachaModel != null ){
			m_objectGachaModel.requestDead() ;
		}

		if(m_effectObjectId != 0)
		{
			SystemManager.getEffectManager().Delete(m_effectObjectId);
			m_effectObjectId = 0;
		}
		if(m_effectResourceId != 0 )
		{
			SystemManager.getEffectManager().Close((EEffectResource)m_effectResourceId);
			m_effectResourceId = 0;
		}
		if( m_charaImageTextureId != 0 ){
			ResourceManager.release( m_charaImageTextureId, true ) ;
			m_charaImageTextureId = 0 ;
		}
		if( m_rareStarImageTextureId != 0 ){
			ResourceManager.release( m_rareStarImageTextureId, true ) ;
			m_rareStarImageTextureId = 0 ;
		}
		// ui12が見えてしまっていると、タップ判定1度だけで遷移してしまっているように見えるので。
		m_ui12BgObject.setManageObjectVisible( false ) ;

		base.release() ;
	}


	// ---------------------------------------------------------
	// UIパーツ処理
	// ---------------------------------------------------------
	// キャラ表示関連のUIを非表示にする。
	private void uiPartsInactive()
	{
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.AnimChara ), false ) ;
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.AnimStarRare ), false ) ;
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.AnimLabelChara ), false ) ;
		for( int i = 0 ; i < m_objStarRareNum ; i ++ ){
			Utility.setActiveFlagGameObjectInChildren( m_objStarRare[ i ].obj.getGameObject(), false ) ;
		}
	}


	// 表示中キャラのテクスチャを解放し、読み込みからやり直す。
	private void uiPartsRelease()
	{
		uiPartsInactive() ;

		m_UseUi.CharaImage.mainTexture = null ;
		ResourceManager.release( m_charaImageTextureId, true ) ;
		m_charaImageTextureId = 0 ;

		for( int i = 0 ; i < m_objStarRareNum ; i ++ ){
			if( m_objStarRare[ i ].validFlag ){
				m_objStarRare[ i ].validFlag = false ;
				GameObject star = getGameObject( m_objStarRare[ i ].obj.getGameObject(), "str_rare" ) ;
				star.GetComponent< UITexture >().mainTexture = null ;
			}
		}
		ResourceManager.release( m_rareStarImageTextureId, true ) ;
		m_rareStarImageTextureId = 0 ;

		m_uiPartsPhase = eUiPartsPhase.Init ;
	}


	/// <summary>
	/// Entrance chain for one unit: Init requests textures, LoadWait waits for both, then the chara
	/// slides in, stars start in a staggered order, and once all animations end the description and
	/// model appear; PickupLabelInWait then idles until uiPartsRelease. None does nothing, and Init
	/// needs m_gachaUnitInfoList to hold at least one entry.
	/// </summary>
	private void uiPartsUpdate()
	{
		switch( m_uiPartsPhase )
		{
			case eUiPartsPhase.Init :
				// The unit's image number picks the full chara texture and its rarity picks the
				// star texture; both requests override location and are released in uiPartsRelease
				// or release.
				string resourceName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaFullPng, m_gachaUnitInfoList[ m_selectGachaUnitInfo ].imageNo ) ;
				m_charaImageTextureId = ResourceManager.requestLoad( resourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) ;
				resourceName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_StarRarityPng, m_gachaUnitInfoList[ m_selectGachaUnitInfo ].rarity ) ;
				m_rareStarImageTextureId = ResourceManager.requestLoad( resourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) ;
				m_uiPartsPhase = eUiPartsPhase.LoadWait ;
				break ;

			case eUiPartsPhase.LoadWait :
				// Both textures must be loaded before anything is shown, so the chara and the
				// stars never appear without their images.
				if( ResourceManager.isLoaded( m_charaImageTextureId ) == false ){
					break ;
				}
				if( ResourceManager.isLoaded( m_rareStarImageTextureId ) == false ){
					break ;
				}
				m_UseUi.CharaImage.mainTexture = ResourceManager.getTexture( m_charaImageTextureId ) ;
				m_UseUi.AttributeIcon.spriteName = getAttributeName( m_gachaUnitInfoList[ m_selectGachaUnitInfo ].attribute ) ;
				m_UseUi.Name.text = m_gachaUnitInfoList[ m_selectGachaUnitInfo ].name ;

				// キャラ入場。
				Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.AnimChara ), true ) ;
				m_UseUi.AnimChara.Play( szUiAnimName[ ( int )eUiAnim.CharaIn ] ) ;

				// The name stays hidden until the chara animation has finished.
				Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.AnimCharaName ), false ) ;
				m_UseUi.AnimCharaName.Stop() ;

				playVoice( m_gachaUnitInfoList[ m_selectGachaUnitInfo ].unitId ) ;

				m_uiPartsPhase = eUiPartsPhase.CharaImageInWait ;
				break ;

			case eUiPartsPhase.CharaImageInWait :
				if( m_UseUi.AnimChara.isPlaying ){
					break ;
				}
				// Example, rarity 3: slots 0, 1 and 2 become valid with start waits 0, 0.1 and 0.2
				// s and x positions -35, 0 and 35; slots 3 to 6 are marked invalid and stay
				// hidden.
				for( int i = 0 ; i < m_objStarRareNum ; i ++ ){
					if( i < m_gachaUnitInfoList[ m_selectGachaUnitInfo ].rarity ){
						m_objStarRare[ i ].validFlag = true ;
						m_objStarRare[ i ].animInFlag = false ;
						m_objStarRare[ i ].startWait = 0.1f * i ;
						GameObject star = getGameObject( m_objStarRare[ i ].obj.getGameObject(), "str_rare" ) ;
						Vector3 starPos = star.transform.localPosition ;
						starPos.x = getStarRarePosX( m_gachaUnitInfoList[ m_selectGachaUnitInfo ].rarity, i ) ;
						star.transform.localPosition = starPos ;
						star.GetComponent< UITexture >().mainTexture = ResourceManager.getTexture( m_rareStarImageTextureId ) ;
					}else{
						m_objStarRare[ i ].validFlag = false ;
					}
				}
				// キャラ名入場。
				Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.AnimCharaName ), true ) ;
				m_UseUi.AnimCharaName.Play( "ui_12_check-rare_charaname_in" ) ;

				m_uiPartsPhase = eUiPartsPhase.StarRareInStart ;
				break ;

			case eUiPartsPhase.StarRareInStart :
				// Each frame reduces the remaining waits and clamps them at 0, so the exact zero
				// check below matches; a star's animation starts once its wait is 0, and the phase
				// moves on only after every valid star has started.
				bool allStarted = true ;
				for( int i = 0 ; i < m_objStarRareNum ; i ++ ){
					if( m_objStarRare[ i ].validFlag == false ){
						continue ;
					}
					if( m_objStarRare[ i ].startWait > 0 ){
						m_objStarRare[ i ].startWait -= Time.deltaTime ;
						if( m_objStarRare[ i ].startWait < 0 ){
							m_objStarRare[ i ].startWait = 0 ;
						}
					}
					if( m_objStarRare[ i ].animInFlag == false ){
						allStarted = false ;
						if( m_objStarRare[ i ].startWait == 0 ){
							m_objStarRare[ i ].animInFlag = true ;
							Utility.setActiveFlagGameObjectInChildren( m_objStarRare[ i ].obj.getGameObject(), true ) ;
							m_objStarRare[ i ].obj.getGameObject().GetComponent< Animation >().Play( szUiAnimName[ ( int )eUiAnim.StarRareIn ] ) ;
						}
					}
				}
				if( allStarted ){
					m_uiPartsPhase = eUiPartsPhase.StarRareInWait ;
				}
				break ;

			case eUiPartsPhase.StarRareInWait :
				// Moves on only when the name animation and every valid star animation have
				// stopped playing.
				if( m_UseUi.AnimCharaName.isPlaying ){
					break ;
				}
				bool allEnded = true ;
				for( int i = 0 ; i < m_objStarRareNum ; i ++ ){
					if( m_objStarRare[ i ].validFlag && m_objStarRare[ i ].obj.getGameObject().GetComponent< Animation >().isPlaying ){
						allEnded = false ;
					}
				}
				if( allEnded ){
					// 説明文入場。
					Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.AnimLabelChara ), true ) ;
					m_UseUi.AnimLabelChara.Play( szUiAnimName[ ( int )eUiAnim.LabelPickupIn ] ) ;
					getManageGameObject( ( int )eUiObject.LabelPickup ).GetComponent< UILabel >().text = m_gachaUnitInfoList[ m_selectGachaUnitInfo ].message ;
					getManageGameObject( ( int )eUiObject.LabelPickup ).GetComponent< UILabel >().effectColor = m_gachaUnitInfoList[ m_selectGachaUnitInfo ].fontFrameColor ;
					m_UseUi.AnimEffect.Play( "ui_12_check-rare_board_eff" ) ;

					// キャラモデル生成。
					m_objectGachaModel = new objectGachaModel( m_gachaUnitInfoList[ m_selectGachaUnitInfo ].unitId, m_gachaUnitInfoList[ m_selectGachaUnitInfo ].attribute ) ;
					m_objectGachaModel.setPosition( m_posGachaModel ) ;
					addObject( m_objectGachaModel, string.Empty ) ;

					m_gachaModelChangeTimer = ModelChageTime ;
					m_uiPartsPhase = eUiPartsPhase.PickupLabelInWait ;
				}
				break ;

			case eUiPartsPhase.PickupLabelInWait :
				break ;
		}
	}


	// ---------------------------------------------------------
	// ボタン処理
	// ---------------------------------------------------------
	private void ButtonAction()
	{
		if( m_SelectButton == eButtonLocalId.None ){
			return ;
		}

		switch( m_SelectButton )
		{
			case eButtonLocalId.Back :
				m_Phase = ePhase.OutInit ;
				m_LastSelectButton = m_SelectButton ;
				m_SelectButton = eButtonLocalId.None ;
				break ;

			case eButtonLocalId.Probability :
				// 提供割合をWebViewで表示。
				if( m_GachaType == GameManager.eGachaType.Rare ){
					WebView.create( "http://production.game.example/Server/v13010/Webviews/rareProbability", true, "/" + m_GachaInfo.id.ToString(), 0, 0, 0, 0 ) ;
				}else{
					WebView.create( "http://production.game.example/Server/v13010/Webviews/rareContinuousProbability", true, "/" + m_GachaInfo.id.ToString(), 0, 0, 0, 0 ) ;
				}
				// Buttons and shortcuts stay off while the view is open; RunWait polls only
				// WebViewAction until it closes.
				ButtonEnableAndShorcutOff( false ) ;
				m_bWebView = true ;
				m_LastSelectButton = m_SelectButton ;
				m_SelectButton = eButtonLocalId.None ;
				break ;

			case eButtonLocalId.Start :
				// While the gacha tutorial flag is still false, the tutorial gacha runs with no
				// stone check; otherwise it needs at least the cost in stones, or the shortage
				// dialog opens.
				if( GameManager.getTutorialFlag( GameManager.eTutorialFlag.eTutorialFlag_Gacha ) == false ){
					GachaAction() ;
				}else if( GetDia() >= GetCost() ){
					GachaAction() ;
				}else{
					DiaNotEnoughAction() ;
				}
				m_LastSelectButton = m_SelectButton ;
				m_SelectButton = eButtonLocalId.None ;
				break ;

			case eButtonLocalId.TradingAct :
				TradingActProc() ;
				m_LastSelectButton = m_SelectButton ;
				m_SelectButton = eButtonLocalId.None ;
				break ;

			case eButtonLocalId.PageChange :
				// Steps to the next entry and wraps around: with 3 entries index 2 becomes 3,
				// which is not below 3, so it returns to 0. m_LastSelectButton is left alone, so a
				// page change never alters the exit action.
				if( m_selectGachaUnitInfo == m_changeGachaUnitInfo ){
					m_changeGachaUnitInfo = m_selectGachaUnitInfo + 1 ;
					if( m_changeGachaUnitInfo >= m_gachaUnitInfoList.Count ){
						m_changeGachaUnitInfo = 0 ;
					}
					uiPartsRelease() ;
					if( m_objectGachaModel != null ){
						m_objectGachaModel.requestDead() ;
					}
					m_objectGachaModel = null ;
					m_selectGachaUnitInfo = m_changeGachaUnitInfo ;
					setPageLamp( m_selectGachaUnitInfo ) ;
					m_gachaModelChangeTimer = 0f ;
					m_SelectButton = eButtonLocalId.None ;
				}
				break ;

			case eButtonLocalId.CharaInfo :
				// キャラ詳細をWebViewで表示。
				WebView.create( "http://production.game.example/Server/v13010/Webviews/gachaRecommendList", true, "/" + m_gachaUnitInfoList[ m_selectGachaUnitInfo ].gachaId.ToString() + "/" + m_netGachaType.ToString(), 0, 0, 0, 0 ) ;
				ButtonEnableAndShorcutOff( false ) ;
				m_bWebView = true ;
				m_LastSelectButton = m_SelectButton ;
				m_SelectButton = eButtonLocalId.None ;
				break ;
		}
	}


	// 終了時に最後に押されたボタンに応じた処理。
	private void EndButtonAction()
	{
		switch( m_LastSelectButton )
		{
			case eButtonLocalId.Back :
				sendMessageScreen( screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.Top ) ;
				sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutEnable ) ;
				break ;

			case eButtonLocalId.Probability :
				sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutEnable ) ;
				break ;

			case eButtonLocalId.Start :
				if( GameManager.isFirstPlayClear() ){
					// The number of units the emission screen is told to expect is the continue
					// count plus the bonus count, e.g. 10 + 1 = 11.
					int numUnit = m_GachaInfo.continue_count + m_GachaInfo.bonus_count ;
					sendMessageScreen( screenGacha.eReceiveMessage.SetNumUnit, numUnit ) ;
					sendMessageScreen( screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.EmissionDirect ) ;
				}else{
					requestDead() ;
				}
				break ;

			case eButtonLocalId.TradingAct :
				sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutEnable ) ;
				break ;

			case eButtonLocalId.CharaInfo :
				sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutEnable ) ;
				break ;
		}
	}


	/// <summary>
	/// Fills the static labels once in initialize; the cost label is formatted with GetCost.
	/// </summary>
	private void WriteText()
	{
		m_UseUi.TitleText.text = SystemManager.getMessageManager().getMessageCode( EResourceMessage.GACHA_NAME_MESSAGE, ( ulong )m_GachaInfo.id ) ;
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 330 ) ) ;
		m_UseUi.LabelCost.text = ConvertFormatMassage( mypageMessage.ELabels.POSSESSION_COUNT, GetCost() ) ;
		m_UseUi.LeftButton.text = ConvertMessage( mypageMessage.ELabels.GACHA_CONFIRM_RARE_PROBAILITY ) ;
		m_UseUi.RightButton.text = ConvertMessage( mypageMessage.ELabels.GACHA_CONFIRM_RARE_BUTTON ) ;
		m_UseUi.TradingAct.text = ConvertMessage( mypageMessage.ELabels.TRADING_ACT_BUTTON ) ;
	}


	private string ConvertMessage( mypageMessage.ELabels in_LabelType )
	{
		return SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, ( int )in_LabelType ) ;
	}


	private string ConvertFormatMassage( mypageMessage.ELabels in_Label, params object[] in_Args )
	{
		return SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, ( int )in_Label, in_Args ) ;
	}


	// ガチャ1回分のコスト。
	private int GetCost()
	{
		if( m_GachaInfo != null ){
			return ( int )m_GachaInfo.cost ;
		}
		if( m_GachaType == GameManager.eGachaType.Rare ){
			return 5 ;
		}
		return 50 ;
	}


	// 所持Dia数。
	private int GetDia()
	{
		INetReqMypages_getSyncMypageData.SPlayerData player_data =
			( INetReqMypages_getSyncMypageData.SPlayerData )sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData ) ;
		return player_data.stone_total ;
	}


	/// <summary>
	/// Picks the tutorial request or the rare request (gacha id plus continue and bonus counts) and
	/// marks m_bGacha, which makes the exit a fade-out. After first play is cleared the flow is
	/// OutInit, OutWait, GachaWait; before that it goes to GachaWait directly.
	/// </summary>
	private void GachaAction()
	{
		int numUnit = m_GachaInfo.continue_count + m_GachaInfo.bonus_count ;

		if( GameManager.getTutorialFlag( GameManager.eTutorialFlag.eTutorialFlag_Gacha ) == false ){
			// チュートリアル用のガチャ。
			GameManager.getScreenResident().getIndicator().setDisp( true ) ;
			m_NetTutorial = new INetReqGachaes_tutorialGacha() ;
		}else{
			GameManager.getScreenResident().getIndicator().setDisp( true ) ;
			long gachaId = (long)m_GachaInfo.id ;
			m_Net = new INetReqGachaes_rareGacha( gachaId, ( uint )numUnit ) ;
		}
		m_bGacha = true ;

		if( GameManager.isFirstPlayClear() ){
			m_Phase = ePhase.OutInit ;
		}else{
			m_Phase = ePhase.GachaWait ;
		}
		sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable ) ;
	}


	// Dia不足ダイアログ表示。
	private void DiaNotEnoughAction()
	{
		if( m_DialogMediator != null ){
			return ;
		}

		string message = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 337 ) ;
		string[] buttons = new string[ 2 ] ;
		buttons[ 0 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 32 ) ;
		buttons[ 1 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 31 ) ;

		CommonDialog dialog = new CommonDialog() ;
		m_DialogMediator = dialog.getMediator() ;
		addObject( dialog, string.Empty ) ;
		m_DialogMediator.setupDialog( CommonDialog.Small, message, false, false, buttons ) ;
		m_DialogMediator.setToneDown( true ) ;
		m_DialogMediator.setButtonType( 1, CommonDialog.ButtonType.ColorRed ) ;
		m_DialogMediator.setBackButton( 0 ) ;

		sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable ) ;
	}


	// WebView表示中の処理。
	private void WebViewAction()
	{
		GameObject webView = Utility.getGameObject( null, "WebView" ) ;
		if( webView == null ){
			m_bCloseWebView = true ;
		}else{
			WebMediatorMessage webMessage = WebView.message ;
			if( ( object )webMessage != null ){
				GameManager.setWebViewMessageJump( webMessage ) ;
			}
		}

		// Closing turns the buttons back on and restores the shortcuts saved when the view opened.
		if( m_bCloseWebView ){
			m_bWebView = false ;
			m_bCloseWebView = false ;
			ButtonEnableAndShorcutOff( true ) ;
		}
	}


	// 特定商取引法の表示。
	private void TradingActProc()
	{
		if( m_bTradingActOpen == false ){
			ButtonEnableAndShorcutOff( false ) ;
			m_bTradingActOpen = true ;
			GameManager.openMobageDocument( 0, new DialogCompleteCallBackLib.onDismiss( EndTradingAct ) ) ;
		}
		m_SelectButton = eButtonLocalId.None ;
	}


	private void EndTradingAct()
	{
		ButtonEnableAndShorcutOff( true ) ;
		m_bTradingActOpen = false ;
	}


	/// <summary>
	/// Toggles both the UIButton state and the UIButtonMessage component for the same six buttons,
	/// so disabled buttons neither look active nor send messages.
	/// </summary>
	private void ButtonEnable( bool in_Flg )
	{
		getManageGameObject( ( int )eUiObject.BackButton ).GetComponent< UIButton >().isEnabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.LeftButton ).GetComponent< UIButton >().isEnabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.RightButton ).GetComponent< UIButton >().isEnabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.TradingActButton ).GetComponent< UIButton >().isEnabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.PageChangeButton ).GetComponent< UIButton >().isEnabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.CharaInfoButton ).GetComponent< UIButton >().isEnabled = in_Flg ;

		getManageGameObject( ( int )eUiObject.BackButton ).GetComponent< UIButtonMessage >().enabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.LeftButton ).GetComponent< UIButtonMessage >().enabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.RightButton ).GetComponent< UIButtonMessage >().enabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.TradingActButton ).GetComponent< UIButtonMessage >().enabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.PageChangeButton ).GetComponent< UIButtonMessage >().enabled = in_Flg ;
		getManageGameObject( ( int )eUiObject.CharaInfoButton ).GetComponent< UIButtonMessage >().enabled = in_Flg ;
	}


	/// <summary>
	/// Disabling first saves the shortcut state and then turns shortcuts off, and enabling restores
	/// that saved state, so false and true calls must come in pairs.
	/// </summary>
	private void ButtonEnableAndShorcutOff( bool in_Flg )
	{
		ButtonEnable( in_Flg ) ;
		if( in_Flg ){
			sendMessageScreen( screenMyPage.eReceiveMessage.RestoreShortcut, 0 ) ;
		}else{
			sendMessageScreen( screenMyPage.eReceiveMessage.BackupShortcut, 0 ) ;
			sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable ) ;
		}
	}


	// ---------------------------------------------------------
	// アニメーション
	// ---------------------------------------------------------
	private void PlayInAnim()
	{
		m_UseUi.AnimTop.Play( szUiAnimName[ ( int )eUiAnim.TopIn ] ) ;
		m_UseUi.AnimParts.Play( szUiAnimName[ ( int )eUiAnim.PartsIn ] ) ;
		m_ui12BgObject.getManageGameObject( 0 ).GetComponent< Animation >().Play( "ui_12_check-rare_board_in" ) ;
	}


	/// <summary>
	/// After a gacha start, the screen fades out instead of playing the exit animations.
	/// </summary>
	private void PlayOutAnim()
	{
		if( m_bGacha ){
			// ガチャ実行時はフェードアウト。
			GameManager.requestFadeOut() ;
		}else{
			m_UseUi.AnimTop.Play( szUiAnimName[ ( int )eUiAnim.TopOut ] ) ;
			m_UseUi.AnimParts.Play( szUiAnimName[ ( int )eUiAnim.PartsOut ] ) ;
			m_ui12BgObject.getManageGameObject( 0 ).GetComponent< Animation >().Play( "ui_12_check-rare_board_out" ) ;
		}
	}


	/// <summary>
	/// With a gacha started only the fade-out counts; otherwise all three board animations must
	/// have stopped.
	/// </summary>
	private bool isEndAnim()
	{
		if( m_bGacha ){
			return GameManager.isFadeOutEnd() ;
		}
		if( m_UseUi.AnimTop.isPlaying ){
			return false ;
		}
		if( m_UseUi.AnimParts.isPlaying ){
			return false ;
		}
		if( m_ui12BgObject.getManageGameObject( 0 ).GetComponent< Animation >().isPlaying ){
			return false ;
		}
		return true ;
	}


	// ---------------------------------------------------------
	// ガチャユニット情報
	// ---------------------------------------------------------
	private void createCachaUnitInfoList()
	{
		if( ( object )m_gachaUnitInfoList == null ){
			m_gachaUnitInfoList = new List< GachaUnitInfo >() ;
		}
		m_gachaUnitInfoList.Clear() ;

		if( ( object )m_GachaInfo.recommendList == null ){
			return ;
		}

		foreach( INetReqMypages_getAsyncMypageData.CGachaRecommend recommend in m_GachaInfo.recommendList ){
			GachaUnitInfo info = new GachaUnitInfo() ;
			MessageData.UnitMaster master = GameManager.getUnitMaster( recommend.unit_id ) ;
			info.unitId = recommend.unit_id ;
			info.gachaId = recommend.g_uid ;
			info.rarity = master.rarity ;
			info.imageNo = master.image_no ;
			info.attribute = master.attribute ;
			info.name = master.name ;
			info.message = SystemManager.getMessageManager().getMessageCode( EResourceMessage.GACHA_UNIT_BEST_MESSAGE, info.gachaId ) ;
			// The frame color text is parsed as hexadecimal, e.g. "3366CC" becomes 0x3366CC; text
			// that is not hex makes Convert.ToInt32 throw.
			int rgb = System.Convert.ToInt32( SystemManager.getMessageManager().getMessageCode( EResourceMessage.GACHA_UNIT_BEST_MESSAGE_FONT_FRAME_RGB, info.gachaId ), 16 ) ;
			info.fontFrameColor = getColor( rgb ) ;
			m_gachaUnitInfoList.Add( info ) ;
		}
	}


	/// <summary>
	/// Maps the unit attribute to its icon sprite name; any other value gives an empty name.
	/// </summary>
	private string getAttributeName( int attribute )
	{
		switch( ( CharaAttr )attribute )
		{
			case CharaAttr.Red :	return "element-red" ;
			case CharaAttr.Blue :	return "element-blue" ;
			case CharaAttr.Green :	return "element-green" ;
			case CharaAttr.Yellow :	return "element-yellow" ;
			case CharaAttr.Purple :	return "element-purple" ;
		}
		return string.Empty ;
	}


	// 星を中央揃えで並べた時のX座標。
	private float getStarRarePosX( int rarity, int index )
	{
		if( rarity <= 0 ){
			return 0f ;
		}
		return -35f * rarity * 0.5f + 35f * index + 17.5f ;
	}


	// 0xRRGGBB形式から色を作成。
	private Color getColor( int iColor )
	{
		return new Color( ( ( iColor & 0xFF0000 ) >> 16 ) / 255f, ( ( iColor & 0x00FF00 ) >> 8 ) / 255f, ( iColor & 0x0000FF ) / 255f ) ;
	}


	// ---------------------------------------------------------
	// ページランプ
	// ---------------------------------------------------------
	private void createPageLampObject( int num )
	{
		if( ( object )m_lampObjList == null ){
			m_lampObjList = new List< Base2DObject >() ;
		}
		m_lampObjList.Clear() ;

		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( ( int )eUiObject.Lamp ), false ) ;

		// 1ページ以下なら表示しない。
		if( num < 2 ){
			return ;
		}

		for( int i = 0 ; i < num ; i ++ ){
			Base2DObject lamp = getManageObject( ( int )eUiObject.Lamp, "lamp_" + i ) ;
			initializeImmediate( addObject( lamp, lamp.getRootGameObject() ) ) ;
			Vector3 lampPos = lamp.getGameObject().transform.localPosition ;
			lampPos.x = getPageLampPosX( num, i ) ;
			lamp.getGameObject().transform.localPosition = lampPos ;
			m_lampObjList.Add( lamp ) ;
		}
	}


	private float getPageLampPosX( int num, int index )
	{
		if( num <= 0 ){
			return 0f ;
		}
		// Example, 4 lamps: -50 + 12.5 gives -37.5, then -12.5, 12.5 and 37.5, centered on 0.
		return -25f * num * 0.5f + 25f * index + 12.5f ;
	}


	/// <summary>
	/// Highlights the lamp at the given index and resets every other lamp to its base sprite.
	/// </summary>
	private void setPageLamp( int index )
	{
		for( int i = 0 ; i < m_lampObjList.Count ; i ++ ){
			if( i == index ){
				m_lampObjList[ i ].getGameObject().GetComponent< UISprite >().spriteName = "lamp-effect" ;
			}else{
				m_lampObjList[ i ].getGameObject().GetComponent< UISprite >().spriteName = "lamp-base" ;
			}
		}
	}


	// ---------------------------------------------------------
	// ボイス
	// ---------------------------------------------------------
	private void playVoice( ulong unitId )
	{
		MessageData.UnitVoiceMaster voiceMaster = GameManager.getUnitVoiceMaster( unitId ) ;
		if( voiceMaster == null ){
			return ;
		}
		if( 0 < m_voiceHandle ){
			SystemManager.getSoundManager().StopVoice( m_voiceHandle, 0.5f ) ;
			m_voiceHandle = 0 ;
		}
		int voiceId = voiceMaster.unit_general ;
		if( voiceId != -1 ){
			m_voiceHandle = SystemManager.getSoundManager().PlayVoice( voiceId ) ;
		}
	}


	// ---------------------------------------------------------
	// メンバクラス／構造体／enum
	// ---------------------------------------------------------
	public class UseUi
	{
		public UILabel		TitleText ;
		public UITexture	CharaImage ;
		public UISprite		AttributeIcon ;
		public UILabel		Name ;
		public UILabel		LabelCost ;
		public UILabel		LeftButton ;
		public UILabel		RightButton ;
		public UILabel		TradingAct ;
		public Animation	AnimTop ;
		public Animation	AnimParts ;
		public Animation	AnimChara ;
		public Animation	AnimCharaName ;
		public Animation	AnimStarRare ;
		public Animation	AnimLabelChara ;
		public Animation	AnimEffect ;
	}

	// レア度星管理用。
	class StarRare {
		public Base2DObject obj ;	// 星UIオブジェクト。
		public bool validFlag ;		// 管理するデータが存在しているか。
		public bool animInFlag ;	// INアニメーション中かフラグ。
		public float startWait ;	// 演出開始までの時間差を作るため時間。
	}

	// ガチャユニット全部の情報。
	class GachaUnitInfo {
		public ulong unitId ;
		public ulong gachaId ;	// ガチャコメント番号。
		public int rarity ;
		public int imageNo ;
		public int attribute ;
		public string name ;
		public string message ;	// ガチャコメント。
		public Color fontFrameColor ;	// フォント枠色。
	}

	/// <summary>
	/// Entries are listed in eUiObject order, because getManageGameObject is called with those enum
	/// values as indices; adding an entry means adding an enum member at the same position.
	/// </summary>
	private readonly static string[] szUiObjectName
	= new string[]{
		/* 0 */		"title-bar_label",
		/* 1 */		"prev-button",
		/* 2 */		"Texture_chara",
		/* 3 */		"element_icon",
		/* 4 */		"label_name",
		/* 5 */		"page_rump_01",
		/* 6 */		"label_amount",
		/* 7 */		"label_picup",
		/* 8 */		"Texture_model",
		/* 9 */		"probability-button_rare",
		/* 10 */	"probability-button_label",
		/* 11 */	"wanted-button_rare",
		/* 12 */	"wanted-button_label",
		/* 13 */	"button-tokusho_check",
		/* 14 */	"button-tokusho_label",
		/* 15 */	"button_chara_change",
		/* 16 */	"button_chara_shousai",
		/* 17 */	"title-bar_rare",
		/* 18 */	"check-rare_object",
		/* 19 */	"Chara",
		/* 20 */	"charaname",
		/* 21 */	"str_rare_icon",
		/* 22 */	"Label_chara",
				"Eff",	// 背景のエフェクト。Lamp。
	} ;


	/// <summary>
	/// Entries are listed in eUiAnim order, since the code indexes this array with those enum
	/// values.
	/// </summary>
	private readonly static string[] szUiAnimName
	= new string[]{
		"ui_12_title-bar_in",
		"ui_12_title-bar_out",
		"ui_12_check-rare_in",
		"ui_12_check-rare_out",
		"ui_12_check-rare_chara_in",
		"ui_12_check-rare_star_in",
		"ui_12_check-rare_label_in",
	} ;

	/// <summary>
	/// Normal order is LoadInit through OutWait, then GachaWait and End; EndGacha is only reached
	/// from GachaWait when the server reports the gacha ended.
	/// </summary>
	private enum ePhase
	{
		LoadInit,
		LoadWait,
		InInit,
		InWait,
		RunInit,
		RunWait,
		OutInit,
		OutWait,
		GachaWait,
		EndGacha,
		End,
	}


	private enum eUiObject
	{
		TitleText,
		BackButton,
		CharaTexture,
		AttributeIcon,
		LabelName,
		Lamp,
		LabelCost,
		LabelPickup,
		ModelPos,
		LeftButton,
		LeftButtonText,
		RightButton,
		RightButtonText,
		TradingActButton,
		TradingActButtonText,
		PageChangeButton,
		CharaInfoButton,
		AnimTop,
		AnimParts,
		AnimChara,
		AnimCharaName,
		AnimStarRare,
		AnimLabelChara,
		AnimEffect,

		Max,
	}

	/// <summary>
	/// Values match the local ids that sendButtonMessage receives from input group 8 and casts
	/// directly.
	/// </summary>
	private enum eButtonLocalId
	{
		None			= 0,
		Probability		= 10,
		Start			= 11,
		TradingAct		= 12,
		Back			= 9,
		PageChange		= 48,
		CharaInfo		= 49,
	}


	private enum eUiAnim
	{
		TopIn,	// タイトル 下の演出
		TopOut,	// タイトル 下の演出
		PartsIn,	// ボタン色とか 海の色とか？
		PartsOut,	// ボタン色とか 海の色とか？
		CharaIn,	// キャラ、キャラ名、星、説明文 全部入場
		StarRareIn,	// 星
		LabelPickupIn,	// Pickup
	} 


	/// <summary>
	/// Star slot count; rarities above this value show only this many stars.
	/// </summary>
	private readonly static int m_objStarRareNum = 7 ;	// 星を作るオブジェクト数。


	enum eUiPartsPhase {
		None,
		Init,
		LoadWait,
		CharaImageInWait,
		StarRareInStart,
		StarRareInWait,
		PickupLabelInWait,
	}


	// ---------------------------------------------------------
	// メンバ変数
	// ---------------------------------------------------------
	private ePhase m_Phase = ePhase.LoadInit ;
	private eButtonLocalId m_SelectButton = eButtonLocalId.None ;		// 次フレームで処理したいボタンの種類
	private eButtonLocalId m_LastSelectButton = eButtonLocalId.None ;	// 最後に選択したボタンの種類
	/// <summary>
	/// Set by the Close message and read in RunWait and GachaWait.
	/// </summary>
	private bool m_bForceClose = false ;
	private CommonDialog.Mediator	m_dialog ;

	// 管理
	private UseUi		m_UseUi ;
	private bool m_bTradingActOpen = false ;

	/// <summary>
	/// Starts true so RunWait is not blocked before any shop has been opened.
	/// </summary>
	private bool m_ShopEnd = true ;

	INetReqMypages_getAsyncMypageData.CGachaInfo m_GachaInfo ;
	GameManager.eGachaType m_GachaType ;
	int m_netGachaType ;	// ネットワーク上で使用されるガチャの番号。

	/// <summary>
	/// True once GachaAction has run; it switches the exit to a fade and lets GachaWait poll the
	/// request.
	/// </summary>
	bool m_bGacha ;
	INetReqGachaes_rareGacha m_Net ;
	INetReqGachaes_tutorialGacha m_NetTutorial ;//チュートリアルネットワーク

	// WebView管理。
	bool m_bWebView ;	// WebViewを表示中か？
	bool m_bCloseWebView ;	// WebViewを閉じる瞬間。

	CommonDialog.Mediator m_DialogMediator;
	/// <summary>
	/// Id returned by addObject for the shop, checked each RunWait frame through isObjectAlive.
	/// </summary>
	uint m_ShopObject;
	
	objectGachaModel m_objectGachaModel ;	// キャラのモデルオブジェクト。
	Vector3	m_posGachaModel ;	// UIオブジェクト："Texture_model"位置。
	Base2DObject m_ui12BgObject ;

	uint m_charaImageTextureId ;	// キャラのテクスチャID。
	uint m_rareStarImageTextureId ;	// レア度テクスチャ。
	eUiPartsPhase m_uiPartsPhase ;
	StarRare[]	m_objStarRare ;
	/// <summary>
	/// Counts down only in RunWait and only while above zero; 0 means stopped.
	/// </summary>
	float m_gachaModelChangeTimer ;	// 次のキャラに変わるまでのタイマー。

	// ガチャユニットの情報リスト。
	List< GachaUnitInfo > m_gachaUnitInfoList ;
	/// <summary>
	/// Index into m_gachaUnitInfoList of the unit being shown; it always stays below the list count
	/// because PageChange wraps it to 0.
	/// </summary>
	int m_selectGachaUnitInfo ;	// 現在選択してるガチャ情報。
	int m_changeGachaUnitInfo ;	// 切り替え予定ガチャ情報。
	List< Base2DObject > m_lampObjList ;	// ランプオブジェクト。

	/// <summary>
	/// 0 means no voice is playing; both playVoice and release test for a nonzero value before
	/// stopping it.
	/// </summary>
	uint m_voiceHandle ;	// ガチャボイス。実行途中で停止するために保持。

	// Effect
	uint m_effectResourceId ;
	/// <summary>
	/// Nonzero only between InInit and release, which deletes the instance and resets it to 0.
	/// </summary>
	uint m_effectObjectId ;
}
