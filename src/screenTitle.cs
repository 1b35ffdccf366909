/*
 * Runs the title screen as a per-frame state machine. update() first waits until the system
 * messages are readable and the optional title background image has been handled, then dispatches
 * on state_ to one sub-machine: logo and title display, login and tutorial-flag requests,
 * background download, resource download, tutorial setup, recovery of an interrupted battle, or a
 * storage error. Input from sendButtonMessage only changes stateTitle_, and clickButton resets the
 * Network, BackgroundDownload and Download sub-states before moving to Network. Each sub-machine
 * passes control by assigning state_ (Network, BackgroundDownload, Download, Tutorial, Recovery,
 * End), and End calls requestDead; release() then picks the next screen from m_battleNowFlag and
 * bFirstPlay. All dialogs share dialogMediator_ and iDialogId_, so only the most recently created
 * dialog is tracked.
 */
using UnityEngine;
using System;
using System.Text;

public class screenTitle : BaseScreen
{
	/// <summary>
	/// Compared with logoTimer_, which grows by Iphys.getDelta() on each LogoWait frame. The logo
	/// fades out once the total passes 2.0 or a logo tap sets bLogoSkip_.
	/// </summary>
	public const float LOGO_TIME = 2.0f;						//!< ロゴ表示時間
	public const float MOVIE_TIME = 20.0f;					//!< ムービー再生時間

	private const string INFO_URL = "http://production.game-server.example/Server/WebView/index.html" ;

	/// <summary>
	/// Opened through GameManager.OpenURL when the HomePageUrl button is tapped on the idle title.
	/// </summary>
	private const string HOME_PAGE_URL = "https://xn--k9jua138t92jzvon1w76p.gamematome.jp/game/949/wiki" ;//解放マスの裏技のリンク先

	/// <summary>
	/// Voice ids for the one-off title voice. PlayBgm picks an index with Random.Range(0, Length);
	/// the integer overload excludes the upper bound, so with 22 entries the index is 0 to 21.
	/// </summary>
	private static readonly int[] szTitleVoice = new int[]{
															10000,
															10001,
															10005,
															10006,
															10010,
															10011,
															10015,
															10016,
															10025,
															10026,
															10030,
															10031,
															10040,
															10041,
															10045,
															10046,
															10050,
															10051,
															10060,
															10061,
															10065,
															10066,
														};

	/// <summary>
	/// Top-level phase; update() switches on it each frame. Movie has an empty handler and MAX has
	/// no case, so state_ is never meant to rest there.
	/// </summary>
	public enum eState
	{
		Title,
		Movie,
		Network,
		BackgroundDownload,
		Download,
		Tutorial,
		Recovery,
		FreeStorageErrorDialog,
		End,
		MAX
	};

	/// <summary>
	/// Sub-states of eState.Title: login wait, logo fade and timer, title fade-in, BGM start, idle
	/// input, quit dialog, web view wait and re-download dialog.
	/// </summary>
	public enum eStateTitle
	{
		LoginWait,
		Logo,
		LogoWait,
		LogoFadeWait,
		NormalStart,
		NormalReady,
		PlayBgm,
		Normal,
		QuitDialog,
		QuitDialogWait,
		Quit,
		WebViewWait,
		ReDownloadDialog,
		ReDownloadDialogWait,
		Max
	};

	/// <summary>
	/// Login (create player) request, then tutorial flag request. RestartWait idles until the
	/// return-title branch in update() resets the screen.
	/// </summary>
	public enum eStateNetwork
	{
		Start,
		Wait,
		TutorialFlagStart,
		TutorialFlagWait,
		RestartWait,
		Max
	};

	/// <summary>
	/// Only runs a visible step when a background download screen id is registered; otherwise Start
	/// goes straight to End.
	/// </summary>
	public enum eStateBackgroundDownload
	{
		Start,
		StartFadeoutWait,
		Wait,
		WaitFadeOut,
		End
	};

	/// <summary>
	/// Resource download flow: count the files needed, check storage, download under a fade,
	/// rebuild messages and effects, or show an error dialog and return to the title.
	/// </summary>
	public enum eStateDownload
	{
		DownloadFileCheckStart,
		DownloadFileCheck,
		LoadFadeOut,
		LoadFadeIn,
		Download,
		EndFadeOut,
		ReadyReadMessage,
		WaitReadMessage,
		DownloadErrorDialogInit,
		DownloadErrorDialogWait,
		DownloadWriteErrorDialogInit,
		DownloadWriteErrorDialog,
		ReturnTitle,
		Max
	};
	
	public enum eStateTutorial
	{
		Start,
		End,
		Max,
	};

	/// <summary>
	/// Resumes a battle recorded in the common save: read the flag, load the save data, ask the
	/// server, then optionally confirm with a dialog.
	/// </summary>
	public enum eStateRecovery
	{
		Check,
		Load,
		NetStart,
		NetWait,
		Dialog,
		RecoveryNormal,
		RecoveryNormalDialog,
		End,
		Max
	};
	
	private enum eStateFreeStorageErrorDialog
	{
		Init,
		Wait,
		AppEnd,
		Max
	};

	/// <summary>
	/// Compared with InputReceiveParam.iLocalId_ for clicks whose iId_ is eButtonUniqueId.Title.
	/// </summary>
	private enum eButtonLocalId
	{
		HomePageUrl = 3,
		Info = 4,
		ScreenTouch = 5,
		LogoTouch = 6,
		ReDownload = 7,
		Takeover = 8,
	}

	/// <summary>
	/// Steps of the title background fetch. update() runs nothing else until this reaches LoadEnd,
	/// and start() resets it to Start.
	/// </summary>
	private enum eStepTitleBgDL
	{
		Start = 0,
		NetWait,
		CheckCRC,
		LoadWait,
		LoadEnd,
	};

	/// <summary>
	/// Created in start(); beginDownload/endDownload bracket the download UI in both the background
	/// and the normal download paths.
	/// </summary>
	private objectDownload dataDownload_;
	/// <summary>
	/// Null until DownloadFileCheckStart fetches it; DownloadFileCheck keeps asking SystemManager
	/// for it while it is still null.
	/// </summary>
	private ResourceThread resourceThread_;
	/// <summary>
	/// False makes update() return early until the SYSTEM message file is ready; it is cleared
	/// again on the return-title path so the reloaded messages are awaited.
	/// </summary>
	private bool readSystemMessage_;
	private INetReqLogins_createPlayer netCreatePlayerReq_;
	private screenResident resident_;
	/// <summary>
	/// True while this screen has turned the resident indicator on, so restart() and release() know
	/// to switch it off.
	/// </summary>
	private bool bIndicator;
	private INetReqTitleScreen_getData netTitleScreenReq_;
	private WWW wwwTitleBg_;
	private WWW wwwTitleBgCRC_;
	/// <summary>
	/// Starts as the base image name, then gains "_" plus the checksum text in CheckCRC; the final
	/// name is also the cache file name.
	/// </summary>
	private string titleBgFilename_;
	private eStepTitleBgDL stepTitleBgDL_;
	/// <summary>
	/// Set in CheckCRC when no cached copy exists, so LoadWait writes the downloaded bytes to the
	/// cache folder.
	/// </summary>
	private bool isTitleBgSaveCache_;
	private eState state_;
	private eStateTitle stateTitle_;
	private eStateNetwork stateNetwork_;
	private eStateBackgroundDownload stateBackgroundDownload_;
	private eStateDownload stateDownload_;
	private eStateTutorial stateTutorial_;
	private eStateRecovery stateRecovery_;
	private eStateFreeStorageErrorDialog stateFreeDtorageErrorDialg_;
	/// <summary>
	/// Sizes taken in DownloadFileCheck and shown by the storage error dialog; useSize_ goes
	/// through getUseMegaByteDownloadSize and freeSize_ comes from FreeStoragePlugin.getMByte().
	/// </summary>
	private long useSize_;
	private long freeSize_;
	private bool bLogoSkip_;
	/// <summary>
	/// Constructor argument. When true, start() skips the login wait and logo and opens directly at
	/// NormalStart.
	/// </summary>
	private bool bReturn_;
	/// <summary>
	/// Limits the random title voice to one play; it is reset when the tutorial flag arrives, so a
	/// later return to the title plays one again.
	/// </summary>
	private bool bTitleVoice_;

	private GameObject topLogo_;
	private GameObject topTitle_;
	private GameObject titleBg_;
	private float logoTimer_;
	private CommonDialog.Mediator dialogMediator_  = null;
	/// <summary>
	/// Object id of the last dialog added; isDialogAlive uses it to wait until the dialog object is
	/// gone.
	/// </summary>
	private uint   iDialogId_   = 0;
	/// <summary>
	/// Set in UpdateTutorial when the first play is not cleared. release() then skips battle
	/// recovery and routes through the background download screen.
	/// </summary>
	private bool   bFirstPlay   = false;

	private INetReqTutorials_getFlag _iNetReqTutorial = null;
	private INetReqQuests_restartQuest _iNetReqRestartNormal = null;
	private INetReqRaids_restartBattle _iNetReqRestartRaid = null;

	/// <summary>
	/// Passes false to the base constructor and only stores flags; scene objects are looked up
	/// later in start().
	/// </summary>
	public screenTitle( bool bReturn ) : base( false ){
		bReturn_ = bReturn;
		bTitleVoice_ = false;
		GameManager.setStartupNotice();
	}

	/// <summary>
	/// Handles clicks only in the Title state: a logo tap during LogoWait, or title buttons and the
	/// system Back key during Normal. Returns true when the input is consumed; everything else
	/// falls through to the base handler.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam ){
		if(state_ == eState.Title){
			if(stateTitle_ == eStateTitle.LogoWait){
				if( pParam.iInputType_ == eInputType.Click && pParam.iId_ == (int)eButtonUniqueId.Title ){
					eButtonLocalId iLocalId = (eButtonLocalId)pParam.iLocalId_;
					if(iLocalId == eButtonLocalId.LogoTouch) {
						// Only raises a flag; UpdateTitle reads it on the next LogoWait frame and
						// starts the fade-out.
						bLogoSkip_ = true;
						GameManager.playSe( GameManager.eSeType.SeType_DecisionL ) ;
						return true ;
					}
				}
			}
			else if(stateTitle_ == eStateTitle.Normal){
				if( pParam.iInputType_ == eInputType.Click ){
                                        if(pParam.iId_==(int)eButtonUniqueId.Title){
                                                switch ((eButtonLocalId)pParam.iLocalId_){
                                                        case eButtonLocalId.Info:		// 'お知らせ'ボタンタッチ
                                                                // Opens an in-app web view and parks the title in
                                                                // WebViewWait, which returns to Normal once the view
                                                                // object is gone or reports a /close path.
                                                                WebView.create("http://production.game-server.example/Server/v13010/Webviews/mypageNotice" ) ;
                                                                GameManager.playSe( GameManager.eSeType.SeType_DecisionM ) ;
                                                                stateTitle_ = eStateTitle.WebViewWait ;
                                                                return true ;
                                                        case eButtonLocalId.ScreenTouch:		// 画面タッチ
                                                                // Starts the login and download chain by switching
                                                                // state_ to Network.
                                                                clickButton();
                                                                return true;
							case eButtonLocalId.HomePageUrl:		// 解放マスの裏技URLタッチ
								GameManager.OpenURL(HOME_PAGE_URL);
								return true;
							case eButtonLocalId.ReDownload:
								// The dialog itself is built on the next UpdateTitle frame in
								// ReDownloadDialog.
								stateTitle_ = eStateTitle.ReDownloadDialog;
								GameManager.playSe( GameManager.eSeType.SeType_DecisionM ) ;
								return true ;
                                                        case eButtonLocalId.Takeover:
                                                                WebView.create("http://production.game-server.example/Server/v13010/Webviews/mobageTakeover" );
                                                                GameManager.playSe( GameManager.eSeType.SeType_DecisionM ) ;
                                                                stateTitle_ = eStateTitle.WebViewWait ;
                                                                return true ;
                                                }
                                        }else if( pParam.iId_ == (int)eButtonUniqueId.System ){       // 予約済みのバックキーが押されかどうか
                                        eButtonSystemLocalId iLocalId = (eButtonSystemLocalId)pParam.iLocalId_;
                                                if(iLocalId == eButtonSystemLocalId.Back){
                                                        // The quit dialog is tracked through
                                                        // dialogMediator_; QuitDialog polls it for the
                                                        // result.
                                                        createDialog();
                                                        stateTitle_ = eStateTitle.QuitDialog;
                                                        return true;
                                                }
                                        }
                               }
			}
		}

		return base.sendButtonMessage( pParam );
	}


	public override void update(){
		//	システムメッセージが読める状態か
		if( readSystemMessage_ == false ){
			// Until the SYSTEM messages are ready, no other step runs, because dialogs later read
			// their text from this file.
			if( SystemManager.getMessageManager().isWasReadyMessage( EResourceMessage.SYSTEM ) == true ){
				//	システムメッセージを作成する
				SystemManager.getMessageManager().createData( EResourceMessage.SYSTEM );
				//	システムメッセージを読み込みにする
				readSystemMessage_ = true;
			}
			else{
				return;
			}
		}

		//タイトル背景のダウンロード
		if (stepTitleBgDL_ != eStepTitleBgDL.LoadEnd)
		{
			// The whole state machine waits until the background step reaches LoadEnd; every
			// failure path in updateTitleBgDownload also ends at LoadEnd.
			updateTitleBgDownload();
			return;
		}

		// Return-title request, raised by a failed network step or a download error dialog: resets
		// the UI, releases resources and messages, and requests the SYSTEM messages again.
		if( GameManager.getReturnTitle() == true ){

			DebugLog.CrittercismLeaveBreadcrumb(this.GetType().Name + " setReturnTitle Reset");
			GameManager.setReturnTitle(false);

			restart();
			// Cleared so the next frames wait for the SYSTEM messages requested just below before
			// any state runs again.
			readSystemMessage_ = false;
			ResourceManager.releaseAll(); //	リソース類をすべて解放する
			//	システムメッセージの解除
			SystemManager.getMessageManager().deleteDataAuto();
			SystemManager.getMessageManager().deleteData( EResourceMessage.SYSTEM );

			SystemManager.getMessageManager().releaseMessageAuto();
			SystemManager.getMessageManager().releaseMessage( EResourceMessage.SYSTEM );

			// システムメッセージを明示的に読み込む
			SystemManager.getMessageManager().requestLoadMessage( EResourceMessage.SYSTEM );

			// 共通エフェクトの削除
			Common.GlobalWork.CloseCommonEffect();
			Common.GlobalWork.CloseDegreeTitleIcon();
			
			// リソースキャッシュのクリア
			ResourceManager.clearCache();
		}
		else{
			// Dispatch runs only when no return-title request is pending. End keeps calling
			// requestDead on every frame while it stays in End.
			switch( state_ ){
				case eState.Title:				UpdateTitle();					break;
				case eState.Movie:				UpdateMovie();					break;
				case eState.Network:			UpdateNetwork();				break;
				case eState.BackgroundDownload:	UpdateBackgroundDownload();		break;
				case eState.Download:			UpdateDownload();				break;
				case eState.Tutorial:			UpdateTutorial();				break;
				case eState.Recovery:			UpdateRecovery();				break;
				case eState.FreeStorageErrorDialog:	UpdateFreeStorageErrorDialog();		break;
				case eState.End:				requestDead();		break;
			}
		}
	}

	/// <summary>
	/// Polls one step per call: request the background id, fetch the checksum text, load from the
	/// cache or from the image path, then apply the texture to title_bg.
	/// </summary>
	private void updateTitleBgDownload()
	{
		switch(stepTitleBgDL_)
		{
			case eStepTitleBgDL.Start:
			{
				netTitleScreenReq_ = new INetReqTitleScreen_getData();
				stepTitleBgDL_ = eStepTitleBgDL.NetWait;
				break;
			}

			case eStepTitleBgDL.NetWait:
			{
				// Stays 0 when the request fails, so the step goes straight to LoadEnd and
				// title_bg keeps its existing texture.
				int bgImgId = 0;
				if (netTitleScreenReq_.isError())
				{
					DebugLog.PrintError("ERROR!!", DebugLog.Category.ALL);
				}
				else
				if (netTitleScreenReq_.isEnd())
				{
					bgImgId = netTitleScreenReq_._data.bg_img_id;
				}
				else
				{
					// Request neither failed nor finished yet: poll again next frame.
					break;
				}
				
				if (bgImgId > 0)
				{
					// Zero-pads the id to five digits, e.g. 42 gives "UI_back_title_00042".
					titleBgFilename_ = string.Format("UI_back_title_{0:00000}", bgImgId);
					String filePath = FileLoadWork.GetTitleBgImagePath() + "/" + titleBgFilename_ + ".txt";
					// The text file's contents become part of the cache file name, so a changed
					// image gets a new name instead of reusing an old cached file.
					wwwTitleBgCRC_ = FileLoadWork.LoadFileWWW(filePath, false);
					stepTitleBgDL_ = eStepTitleBgDL.CheckCRC;
				}
				else
				{
					stepTitleBgDL_ = eStepTitleBgDL.LoadEnd;
				}
				break;
			}

			case eStepTitleBgDL.CheckCRC:
			{
				if (wwwTitleBgCRC_.isDone == false)
				{
					break;
				}

				// Set to LoadEnd first so that a failure or exception ends the fetch; only a
				// non-null filePath moves on to LoadWait.
				stepTitleBgDL_ = eStepTitleBgDL.LoadEnd;
				isTitleBgSaveCache_ = false;
				string filePath = null;
				if(wwwTitleBgCRC_.error == null)
				{
					try
					{
						String crcString = System.Text.Encoding.UTF8.GetString(wwwTitleBgCRC_.bytes);
						// Line breaks are stripped before the name is built, e.g. contents
						// "1a2b\r\n" with id 42 give "UI_back_title_00042_1a2b".
						crcString = crcString.Replace("\r", string.Empty).Replace("\n", string.Empty);
						titleBgFilename_ = titleBgFilename_ + "_" + crcString;
						filePath = FileLoadWork.GetTitleBgCacheFolder() + "/" + titleBgFilename_;
						// A cached file with this exact name is loaded locally; otherwise the
						// .assetbundle under the image path is loaded and marked to be saved.
						if(System.IO.File.Exists(filePath) == false)
						{
							isTitleBgSaveCache_ = true;
							filePath = FileLoadWork.GetTitleBgImagePath() + "/" + titleBgFilename_ + ".assetbundle";
						}
					}
					catch( System.Exception ex) {
						DebugLog.PrintError(ex.Message, DebugLog.Category.ALL);
					}
				}
				else
				{
					DebugLog.PrintError(wwwTitleBgCRC_.error, DebugLog.Category.ALL);
				}
				if (filePath != null)
				{
					wwwTitleBg_ = FileLoadWork.LoadFileWWW(filePath, false);
					stepTitleBgDL_ = eStepTitleBgDL.LoadWait;
				}
				// The checksum request is disposed on every path once it is done.
				wwwTitleBgCRC_.Dispose();
				DebugLog.Print("TitleBgImageURL = " + filePath, DebugLog.Category.ALL);
				break;
			}
			
			case eStepTitleBgDL.LoadWait:
			{
				if (wwwTitleBg_.isDone == false){break;}
				
				if ( wwwTitleBg_.error == null )
				{
					UnityEngine.Object imageObj = null;
					// Writes the raw bundle bytes under the cache folder with the checksum name
					// and no extension, which is the path CheckCRC tests on the next run.
					if (isTitleBgSaveCache_)
					{
						try
						{
							String bgImageCachePath = FileLoadWork.GetTitleBgCacheFolder();
							if (!System.IO.File.Exists(bgImageCachePath))
							{
								System.IO.Directory.CreateDirectory(bgImageCachePath);
							}
							String savePath = bgImageCachePath + "/" + titleBgFilename_;
							System.IO.File.WriteAllBytes(savePath, wwwTitleBg_.bytes);
						}
						catch (System.Exception ex) {
							// A failed save is only logged; the bundle below is still used for
							// display.
							imageObj = null;
							DebugLog.PrintError(ex.Message, DebugLog.Category.ALL);
						}
					}
					// mainAsset is read before Unload(false), which frees the bundle but keeps the
					// loaded asset usable as the texture.
					AssetBundle assetBundle = wwwTitleBg_.assetBundle;
					if (assetBundle != null)
					{
						imageObj = assetBundle.mainAsset;
						assetBundle.Unload(false);
					}

					if ( imageObj != null )
					{
						titleBg_.GetComponent<UITexture>().mainTexture = imageObj as UnityEngine.Texture;
					}
				}
				else
				{
					DebugLog.PrintError(wwwTitleBg_.error, DebugLog.Category.ALL);
				}
				wwwTitleBg_.Dispose();
				// Reached on success and on error alike, which releases update() to run the main
				// state machine.
				stepTitleBgDL_ = eStepTitleBgDL.LoadEnd;
				break;
			}
		}
		
	}

	///	<summary>
	///	状態タイトル、タイトル表示中。
	///	</summary>
	private void UpdateTitle(){
		switch( stateTitle_ ){

		case eStateTitle.LoginWait:
			// Waits for a login to set a user id before showing anything.
			if(NetworkManager.Instance.UserID == null){
				break;
			}

			// Shows only the company logo and fades it in; the title objects stay hidden until
			// NormalStart.
			bLogoSkip_ = false;
			GameManager.requestFadeIn();
			Utility.setActiveFlagGameObjectInChildren( topLogo_, true );
			Utility.setActiveFlagGameObjectInChildren( topTitle_, false );
			stateTitle_ = eStateTitle.Logo;
			break;
		case eStateTitle.Logo:	//! フェード終了待ち
			// The logo timer starts only after the fade-in ends, so the fade time is not counted.
			if( GameManager.isFadeBusy() ){ break; }
			logoTimer_ = 0.0f;
			stateTitle_ = eStateTitle.LogoWait;
			break;

		case eStateTitle.LogoWait:	//! ロゴ表示処理
			logoTimer_ += Iphys.getDelta();
			// Example: with a delta of 0.016 the total first passes 2.0 on frame 126 (2.016),
			// unless a tap sets bLogoSkip_ earlier.
			if( (LOGO_TIME < logoTimer_) || (bLogoSkip_ == true) ) {
				GameManager.requestFadeOut();
				stateTitle_ = eStateTitle.LogoFadeWait;
			}
			break;

		case eStateTitle.LogoFadeWait:	//! フェード終了待ち
			if( GameManager.isFadeBusy() ){ break; }
			stateTitle_ = eStateTitle.NormalStart;
			break;

		case eStateTitle.NormalStart:	//! タイトル表示開始
			// Swaps the logo for the title objects, then fades in; the fade end moves to PlayBgm
			// via NormalReady.
			Utility.setActiveFlagGameObjectInChildren( topLogo_, false );
			Utility.setActiveFlagGameObjectInChildren( topTitle_, true );
			GameManager.requestFadeIn();
			stateTitle_ = eStateTitle.NormalReady;
			break;

		case eStateTitle.NormalReady:	//! フェード終了待ち
			if( GameManager.isFadeBusy() ){ break; }
			stateTitle_ = eStateTitle.PlayBgm;
			break;

		case eStateTitle.PlayBgm:	//! タイトルBGM開始
			GameManager.playBgm( GameManager.eBgmType.BgmType_Start );

			//	起動時にボイスをランダムで再生する
			if( bTitleVoice_ == false ) {
				// Random index into szTitleVoice; bTitleVoice_ then blocks further voices, so
				// returning to NormalReady from a dialog replays only the BGM.
				int Bonus = UnityEngine.Random.Range(0, szTitleVoice.Length);
				if(Bonus < szTitleVoice.Length){
					GameManager.playVoice(szTitleVoice[Bonus]);
					bTitleVoice_ = true;
				}
			}

			stateTitle_ = eStateTitle.Normal;
			break;

		case eStateTitle.Normal:	//! ボタン入力待ち
			// Idle; only sendButtonMessage moves the title out of Normal.
			break;

		case eStateTitle.QuitDialog :	//! 終了ダイアログ
			{
				// Result 1 is the red second button set up in createDialog and quits. Any other
				// value, including -1 when there is no mediator, returns to NormalReady.
				if( isDialogEnd() == true ){
					if( getDialogResult() == 1 ){ //yes
						stateTitle_ = eStateTitle.QuitDialogWait;
					}
					else{ //no
						stateTitle_ = eStateTitle.NormalReady;
					}
				}
			}
			break;

		case eStateTitle.QuitDialogWait :	//! ダイアログが閉じれてから次へ
			{
				// Application.Quit is called only after the dialog object is gone; Quit then
				// idles.
				if( isDialogAlive() == false ){
					Application.Quit() ;
					stateTitle_ = eStateTitle.Quit;
				}
			}
			break;

		case eStateTitle.Quit:				break ;

		case eStateTitle.WebViewWait :		//! WebViewウィンドウが閉じられるのを待つ
			{
				// The web view is found by object name; its absence means it was already closed.
				GameObject go = Utility.getGameObject( null, "WebView" ) ;

				if( null == go ){						// WebView終了済み
					stateTitle_ = eStateTitle.Normal ;
				}else{
					WebMediatorMessage wmm = WebView.message ;			// WebViewのプロパティからWebMediatorMessageを得る
					if( wmm != null ){
						// A None result with a path starting "/close" releases the view here.
						// Jump, SNS and invite results keep waiting until the view object
						// disappears.
						GameManager.WebViewMessageResult res = GameManager.setWebViewMessageJump( wmm ) ;
						switch( res){
							case GameManager.WebViewMessageResult.None :			// 特別な状態では無い
								if( wmm.path.StartsWith( "/close" ) ){
									WebView.release() ;
									stateTitle_ = eStateTitle.Normal ;
								}
								break ;
							case GameManager.WebViewMessageResult.Jump :			// スクリーン遷移した
							case GameManager.WebViewMessageResult.SNS :				// SNS投稿開始
							case GameManager.WebViewMessageResult.MobageInvite :	// mobageインバイト
								break ;
						}
					}
				}
			}
			break ;
		case eStateTitle.ReDownloadDialog:
			createReDownloadDialog();
			stateTitle_ = eStateTitle.ReDownloadDialogWait;
			break;
		case eStateTitle.ReDownloadDialogWait:
			{
				// Result 1 removes every file in the cache data folder and the .v and .cpk files
				// in the temporary cache data folder. clickButton then restarts the login chain,
				// so the download check finds those files missing.
				if( isDialogEnd() == true ){
					if( getDialogResult() == 1 ){ //yes
						// DL済みリソースの削除
						string folder = FileLoadWork.GetCacheFolder() + "/data";
						if(System.IO.Directory.Exists(folder)) {
							string[] files = System.IO.Directory.GetFiles(folder, "*");
							foreach(string w in files) {
								if(System.IO.File.Exists(w)) {
									System.IO.File.Delete(w);
								}
							}
						}
						if(System.IO.Directory.Exists(Application.temporaryCachePath + "/data")) {
							string[] files;
							files = System.IO.Directory.GetFiles(Application.temporaryCachePath + "/data", "*.v");
							foreach(string w in files) {
								if(System.IO.File.Exists(w)) {
									System.IO.File.Delete(w);
								}
							}
							files = System.IO.Directory.GetFiles(Application.temporaryCachePath + "/data", "*.cpk");
							foreach(string w in files) {
								if(System.IO.File.Exists(w)) {
									System.IO.File.Delete(w);
								}
							}
						}
						clickButton();
						// state_ is already Network after clickButton, so this title sub-state
						// only takes effect when the screen comes back to Title.
						stateTitle_ = eStateTitle.NormalReady;
					}
					else{ //no
						stateTitle_ = eStateTitle.NormalReady;
					}
				}
			}
			break;
		}
	}

	///	<summary>
	///	アドコロニー・ロゴ表示中。
	///	</summary>
	private void UpdateMovie(){}

	///	<summary>
	///	ネットワーク接続中。
	///	</summary>
	private void UpdateNetwork(){
		switch( stateNetwork_ ){

		case eStateNetwork.Start:		//! ネットワーク接続開始
			// bIndicator records that this screen turned the indicator on, so restart() and
			// release() can turn it off.
			GameManager.getScreenResident().getIndicator().setDisp(true);
			bIndicator	=	true;

			// ログインから始める
			netCreatePlayerReq_ = new INetReqLogins_createPlayer();
			stateNetwork_ = eStateNetwork.Wait;
			break;

		case eStateNetwork.Wait:		//! ネットワーク接続待ち
			if( netCreatePlayerReq_.isEnd() == false ){ break; }

			if( netCreatePlayerReq_.isError() || netCreatePlayerReq_.isCanceled() ){
				DebugLog.CrittercismLeaveBreadcrumb(this.GetType().Name + " setReturnTitle --- Wait[UpdateNetwork]");
				GameManager.setReturnTitleOn() ;
				stateNetwork_ = eStateNetwork.RestartWait;
			}
			else{
				stateNetwork_ = eStateNetwork.TutorialFlagStart;
			}
			break;

		case eStateNetwork.TutorialFlagStart:
			// チュートリアルのフラグを問い合わせる
			_iNetReqTutorial = new INetReqTutorials_getFlag();
			stateNetwork_ = eStateNetwork.TutorialFlagWait;
			break;
			
		case eStateNetwork.TutorialFlagWait:
			// Waits for the tutorial flag request, then applies the flags to GameManager. The same
			// error and cancel handling as the login request applies.
			if( _iNetReqTutorial != null && _iNetReqTutorial.isEnd() == false ){break;}
			if(_iNetReqTutorial.isError() || _iNetReqTutorial.isCanceled()) {
				DebugLog.CrittercismLeaveBreadcrumb(this.GetType().Name + " setReturnTitle --- TutorialFlagWait[UpdateNetwork]");
				GameManager.setReturnTitleOn() ;
				stateNetwork_ = eStateNetwork.RestartWait;
				break;
			}
			GameManager.TutorialFlagInitialize( _iNetReqTutorial );
			
			// 継続クリアのフラグを反映
			GameManager.TutorialQuestInitialize( _iNetReqTutorial );
			
			// 継続クリアだった場合は、味方選択画面を完成済みとして認識する
			if( GameManager.isFirstPlayClear() == false ){
				// Runs only when the first play is not cleared.
				Common.GlobalSave.InitializeUnitScreen();
			}
			
			bTitleVoice_ = false;
			// stateBackgroundDownload_ was already set to Start by clickButton, so the background
			// download flow begins fresh.
			state_ = eState.BackgroundDownload;
			break;
			
		case eStateNetwork.RestartWait:
			break;
		}
	}

	///	<summary>
	///	アセットバンドルのバックグラウンドダウンロード中。
	///	</summary>
	private void UpdateBackgroundDownload(){
		switch( stateBackgroundDownload_ ){

		case eStateBackgroundDownload.Start:		//! 開始
			// A non-zero screen id means a background download screen exists. Without one, the
			// flow goes straight to End and then to Download.
			if( GameManager.getScreenBackgroundDownloadId() != 0 ){
				GameManager.requestFadeOut();
				stateBackgroundDownload_ = eStateBackgroundDownload.StartFadeoutWait;
			}
			else{
				stateBackgroundDownload_ = eStateBackgroundDownload.End;
			}
			break;
		case eStateBackgroundDownload.StartFadeoutWait:	//! バックグラウンド用のフェードアウト待ち
			if( GameManager.isFadeOutEnd( eFadeList.Normal ) ){
				// The download UI is started while the screen is black, the background screen's
				// dialog is enabled, and the indicator is hidden before fading back in.
				dataDownload_.beginDownload();

				stateBackgroundDownload_ = eStateBackgroundDownload.Wait;
				screenBackgroundDownload screen = GameManager.getScreenBackgroundDownload();
				if( screen != null ){
					screen.setDialogEnable( true );
				}
				GameManager.getScreenResident().getIndicator().setDisp(false);
				GameManager.requestFadeIn( eFadeList.Normal );
			}
			break;

		case eStateBackgroundDownload.Wait:					//! バックグラウンドダウンロード終了の説明を見たらタッチしてもらう
			// Three conditions must hold together: the fade-in is finished, the background screen
			// id has dropped to 0, and the player has touched the screen.
			if( GameManager.isFadeInEnd( eFadeList.Normal ) &&
				GameManager.getScreenBackgroundDownloadId() == 0 &&
				SystemManager.getInputManager().isTrigger() > 0 ){
				GameManager.requestFadeOut( eFadeList.Normal );
				stateBackgroundDownload_ = eStateBackgroundDownload.WaitFadeOut;
			}
			break;
		case eStateBackgroundDownload.WaitFadeOut:			//! バックグラウンド用のフェードアウト待ち
			if( GameManager.isFadeOutEnd( eFadeList.Normal ) ){
				stateBackgroundDownload_ = eStateBackgroundDownload.End;
				//	バックグラウンド用のダウンロードオブジェクトの消去
				dataDownload_.endDownload();
				GameManager.getScreenResident().getIndicator().setDisp(true);
			}
			break;
		case eStateBackgroundDownload.End:					//! 終了
			state_ = eState.Download;
			break;
		}
	}

	///	<summary>
	///	ダウンロード中。
	///	</summary>
	private void UpdateDownload(){
		switch( stateDownload_ ){

		case eStateDownload.DownloadFileCheckStart:		//! スレッド取得
			GameManager.requestFadeOut();
			// Starts the entry count: false when the first play is cleared, true otherwise.
			// COUNT_WAIT is set here and polled in DownloadFileCheck until the count leaves it.
			resourceThread_ = SystemManager.getResourceThread();
			if( null != resourceThread_ ){
				if( GameManager.isFirstPlayClear() ){
					resourceThread_.StartDownloadEntry( false );
				}else{
					resourceThread_.StartDownloadEntry( true );
				}
				ResourceManager.eDownloadState = ResourceManager.EDownloadState.COUNT_WAIT;
			}
			
			stateDownload_ = eStateDownload.DownloadFileCheck;
			break;

		case eStateDownload.DownloadFileCheck:		//! ダウンロードするファイルがあるかどうか判定
			// Without a thread, this step asks SystemManager for it again on every frame and never
			// leaves DownloadFileCheck meanwhile.
			if( null != resourceThread_ ){
				if( ResourceManager.eDownloadState == ResourceManager.EDownloadState.COUNT_WAIT ){
					break;
				}
				
				GameManager.getScreenResident().getIndicator().setDisp(false);
				bIndicator = false;
				
				long useByte = ResourceManager.GetDownLoadRequestByte();
				useSize_ = ResourceManager.getUseMegaByteDownloadSize( useByte );
				freeSize_ = FreeStoragePlugin.getMByte();
				// With zero bytes needed, the download UI is skipped and the flow goes straight to
				// rebuilding the messages.
				if( useByte > 0 ){
					//DLするファイルがあった場合は各種判定後にダウンロードに進める
					//スペースチェック
					if( ResourceManager.isAliveDownloadSpace( useByte ) == false ){
						//ストレージエラーへ
						state_ = eState.FreeStorageErrorDialog;
						stateFreeDtorageErrorDialg_ = eStateFreeStorageErrorDialog.Init;
					}else{
						stateDownload_ = eStateDownload.LoadFadeOut;
					}
				}else{
					stateDownload_ = eStateDownload.ReadyReadMessage;
				}
			}else{
				resourceThread_ = SystemManager.getResourceThread();
			}
			break;

		case eStateDownload.LoadFadeOut:			//! フェードアウト完了待ち
			if( GameManager.isFadeOutEnd( eFadeList.Normal ) ){
				// The download UI is started under the fade-out, then faded in; Download waits for
				// the fade-in to end.
				beginDownload();

				stateDownload_ = eStateDownload.LoadFadeIn;
				GameManager.requestFadeIn( eFadeList.Normal );
			}
			break;

		case eStateDownload.LoadFadeIn:				//! フェードイン完了待ち
			if( GameManager.isFadeInEnd( eFadeList.Normal ) ){
				stateDownload_ = eStateDownload.Download;
			}
			break;

		case eStateDownload.Download:				//! ダウンロード待ち
			//	ダウンロード失敗
			if( ResourceManager.bErrorDownload == true ){
				stateDownload_ = eStateDownload.DownloadErrorDialogInit;
			}
			//	ダウンロードファイル保存失敗
			else if( ResourceManager.bErrorDownloadWrite == true ){
				stateDownload_ = eStateDownload.DownloadWriteErrorDialogInit;
			}
			//	通常ダウンロード
			else{
				if( dataDownload_.isEnd() ){
					//	ダウンロードが完了した場合
					stateDownload_ = eStateDownload.EndFadeOut;
				}
			}
			break;

		case eStateDownload.EndFadeOut:				//! フェードアウト完了待ち
			// Requests a fade-out only if no fade is running, and moves on either way;
			// WaitReadMessage waits for the fade-out to end.
			if( GameManager.isFadeBusy( eFadeList.Normal ) == false ){
				GameManager.requestFadeOut( eFadeList.Normal );
			}
			stateDownload_ = eStateDownload.ReadyReadMessage;
			break;

		case eStateDownload.ReadyReadMessage:		//! リソース読み込み準備
			//	各種メッセージを再構成する
			SystemManager.getMessageManager().deleteDataAuto();
			SystemManager.getMessageManager().releaseMessageAuto();
			SystemManager.getMessageManager().requestLoadMessageAuto();

			// 共通エフェクトの削除と再ロード（ダウンロード後のファイルからロードするため)
			Common.GlobalWork.CloseCommonEffect();
			Common.GlobalWork.LoadCommonEffect();

			Common.GlobalWork.CloseDegreeTitleIcon();
			Common.GlobalWork.LoadDegreeTitleIcon();

			//	ここから先はレジデントの処理で管理する
			resident_.getIndicator().setDisp( true );
			bIndicator = true;

			stateDownload_ = eStateDownload.WaitReadMessage;
			break;

			case eStateDownload.WaitReadMessage:		//! リソース読み込み終了待ち
			// Returns every frame until the fade-out has ended, both message sets are ready and no
			// explicit load is in progress.
			if( GameManager.isFadeOutEnd( eFadeList.Normal ) == false ){
				return;
			}

			if( SystemManager.getMessageManager().isWasReadyMessage( EResourceMessage.SYSTEM ) == false ){
				return;
			}

			if( SystemManager.getMessageManager().isWasReadyMessageAuto() == false ){
				return;
			}

			//	明示のロード要求がある間はダウンロードをしない
			if( ResourceManager.isLoading() == true ){
				return;
			}

			// Builds message data only after both message sets report ready; effect and SE numbers
			// are linked after that.
			SystemManager.getMessageManager().createData( EResourceMessage.SYSTEM );

			//	自動メッセージファイル
			SystemManager.getMessageManager().createDataAuto();

			// エフェクトとSE番号の紐付を行う
			Common.GlobalWork.SetEffectSeNo();

			//	ここから先はレジデントの処理で管理する
			dataDownload_.endDownload();
			resident_.getIndicator().setDisp( false );
			bIndicator = false;

			state_ = eState.Tutorial;
			stateTutorial_ = eStateTutorial.Start;

			// Adx2Managerが初期化されていなかった場合に備えて初期化する。
			Adx2Manager adx2Manager = Adx2Manager.GetInstance();
			// Sets up the audio cue sheets if the audio manager instance exists.
			if( adx2Manager != null ){
				adx2Manager.SetupCueSheet();
			}

			break ;

		
		case eStateDownload.DownloadErrorDialogInit:		//! ダウンロード失敗ダイアログを作る
			createDownloadErrorDialog();
			stateDownload_ = eStateDownload.DownloadErrorDialogWait;
			break;
		case eStateDownload.DownloadErrorDialogWait:		//! ダウンロード失敗ダイアログ終了待ち
			if(isDialogEnd() == true){
				// Result 0 sets the return-title flag and idles in ReturnTitle. Any other result,
				// including -1 from a missing mediator, retries and goes back to polling Download.
				if( getDialogResult() == 0)		//中断
				{
					DebugLog.CrittercismLeaveBreadcrumb(this.GetType().Name + " setReturnTitle --- DownloadErrorDialogWait[UpdateDownload]");
					GameManager.setReturnTitle(true);
					resourceThread_.ResetDownloadError();
					stateDownload_ = eStateDownload.ReturnTitle;
				}
				else							//リトライ
				{
					resourceThread_.StartDownloadRetry();
					stateDownload_ = eStateDownload.Download;
				}
			}
			break;

		case eStateDownload.DownloadWriteErrorDialogInit:	//! ダウンロード失敗ダイアログを作る
			// The error flag is cleared before the dialog is shown, so Download does not raise it
			// again; closing the dialog always returns to the title.
			resourceThread_.ResetDownloadError();
			createDownloadWriteErrorDialog();
			stateDownload_ = eStateDownload.DownloadWriteErrorDialog;
			break;

		case eStateDownload.DownloadWriteErrorDialog:		//! ダウンロードファイル保存失敗ダイアログを終了待つ
			if( isDialogEnd() == true ){
				DebugLog.CrittercismLeaveBreadcrumb(this.GetType().Name + " setReturnTitle --- DownloadWriteErrorDialog[UpdateDownload]");
				GameManager.setReturnTitle(true);
				resourceThread_.ResetDownloadError();
				stateDownload_ = eStateDownload.ReturnTitle;
			}
			break;

		case eStateDownload.ReturnTitle:										//！タイトルへの戻り待ち
			break;
		}
	}

	///	<summary>
	///	起動手順制御中
	///	</summary>
	private void UpdateTutorial(){
		switch( stateTutorial_ ){

		case eStateTutorial.Start:		//! 開始
			// チュートリアルが終っていない場合はチュートリアル用の画面を表示
			if( GameManager.isTutorialClear() == false ){
				// Adds the tutorial screen when the tutorial is not cleared and registers its id;
				// initialize() on a later title screen kills it again.
				BaseScreen screen = new screenTutorial();
				uint screenId = SystemManager.addScreen( ref screen, "Tutorial" );
				GameManager.setScreenTutorialId( screenId );
			}

			if( GameManager.isFirstPlayClear() == false ){
				// bFirstPlay makes release() skip battle recovery and open MyPage through the
				// background download screen.
				bFirstPlay = true;
				//	共通セーブの中のフラグと現在のフラグを初期化
				Common.GlobalSave.InitBattleNowFlag();
			}
			stateTutorial_ = eStateTutorial.End;
			break;

		case eStateTutorial.End:		//! 終了
			state_ = eState.Recovery;
			stateRecovery_ = eStateRecovery.Check;
			break;
		}
	}

	///	<summary>
	///	復帰チェック中
	///	</summary>
	private void UpdateRecovery(){
		switch( stateRecovery_ ){
			
		case eStateRecovery.Check:
			// A flag above 0 means a battle was in progress. The code treats 1 as a normal quest
			// and any other positive value as a raid.
			Common.GlobalSave.LoadBattleNowFlag();
			if( Common.GlobalWork.m_battleNowFlag > 0 ){
				stateRecovery_ = eStateRecovery.Load;		//	共通セーブの中のフラグが立っていたので共通セーブデータをロードする
			}else{
				stateRecovery_ = eStateRecovery.End;		//	共通セーブの中のフラグが立っていなったので復帰しない
			}
			break;
			
		case eStateRecovery.Load:
			// A true return is handled as nothing to resume: the flag is reset and recovery ends.
			if( SystemManager.getSystemSaveLoad().LoadGameData() == true ){
				//	ロードするものが無かったので復帰しない
				Common.GlobalSave.InitBattleNowFlag();
				stateRecovery_ = eStateRecovery.End;
			}else{
				//	ロードできたので復帰をする
				Common.GlobalWork.m_return_key = SystemManager.getSystemSaveLoad().saveData.returnKey;
				stateRecovery_ = eStateRecovery.NetStart;
			}
			break;
			
		case eStateRecovery.NetStart:
			// Starts the communicating overlay; the failure, no-restart and dialog paths end it
			// again.
			communicatingScreenManager.beginCommunicating( false );
			if( Common.GlobalWork.m_battleNowFlag == 1 ){
				_iNetReqRestartNormal = new INetReqQuests_restartQuest(Common.GlobalWork.m_return_key);
			}else{
				_iNetReqRestartRaid = new INetReqRaids_restartBattle(Common.GlobalWork.m_return_key);
			}
			stateRecovery_ = eStateRecovery.NetWait;
			break;
		case eStateRecovery.NetWait:
			{
				// 正しく復活できた場合にゲーム画面を初期化する
				// 失敗やリスタート無しの場合は保存されていたフラグをクリア
				bool bRestart = false;

				// クエスト失敗のダイアログを作成する
				bool bDialog = false;

				//	クエスト復帰
				if( Common.GlobalWork.m_battleNowFlag == 1 ){
					// Normal quest: a restart the server allows goes to a confirmation dialog.
					// Otherwise it falls through with bRestart false, which clears the flag.
					if( _iNetReqRestartNormal != null && _iNetReqRestartNormal.isEnd() == false){break;}

					if(_iNetReqRestartNormal._data.is_restart == true){
						// クエスト報酬受取画面へ遷移
						stateRecovery_ = eStateRecovery.RecoveryNormal;
						break;
					}
				}
				//	レイド復帰
				else{
					if( _iNetReqRestartRaid != null && _iNetReqRestartRaid.isEnd() == false){break;}

					// Raid: OK prepares the restart and keeps the overlay. The two lost-room
					// states build a one-button dialog, and any other state ends recovery without
					// a restart.
					if(_iNetReqRestartRaid._data.is_restart == true){
						switch( _iNetReqRestartRaid._data.room_state ){
						case INetReqRaids_startBattle.ERoomState.OK:
							GameManager.SetRestartQuest( _iNetReqRestartRaid._data, Common.GlobalWork.m_return_key );
							bRestart = true;
							break;
						case INetReqRaids_startBattle.ERoomState.BOSS_ID_DEAD:	// 既に死亡済みのから復帰しようとしたのでダイアログを出してクエストを閉じる
						case INetReqRaids_startBattle.ERoomState.TIME_ID_OVER:
							bDialog = true;

							MessageManager messageManager = SystemManager.getMessageManager();
							string msg;
							if( _iNetReqRestartRaid._data.room_state == INetReqRaids_startBattle.ERoomState.TIME_ID_OVER ){
								msg = messageManager.getMessage( EResourceMessage.SYSTEM, 160 );
							}else{
								msg = messageManager.getMessage( EResourceMessage.SYSTEM, 161 );
							}

							// One button, red, and also used as the back button, so the back key
							// closes the dialog too.
							string[] buttons_dead = new string[]{ messageManager.getMessage( EResourceMessage.SYSTEM, 2 ) };
							CommonDialog dialog_dead = new CommonDialog();
							dialogMediator_ = dialog_dead.getMediator() ;
							addObject( dialog_dead, string.Empty );
							dialogMediator_.setupDialog( CommonDialog.Small, msg, false, false, buttons_dead );
							dialogMediator_.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
							dialogMediator_.setBackButton( 0 ) ;
							break;
						default:
							// ルームが閉じられていた場合はリスタート状態では無く、通常タイトル画面へ戻す。
							break;
						}
					}
				}

				if(bDialog)
				{
					stateRecovery_ = eStateRecovery.Dialog;
				}
				else
				{
					// Without a restart, the saved flag is reset and the overlay closed; with one,
					// both are left for the game screen.
					if( bRestart == false ){
						Common.GlobalSave.InitBattleNowFlag();
						if( communicatingScreenManager.isActiveCommunicating() ){
							communicatingScreenManager.endCommunicating();
						}
					}
					stateRecovery_ = eStateRecovery.End;
				}
			}
			break;
			
		case eStateRecovery.Dialog:
			// Waits for the player to close the lost-room dialog, then clears the flag and the
			// overlay.
			if( dialogMediator_.close == false ){break;}
			dialogMediator_ = null ;

			Common.GlobalSave.InitBattleNowFlag();
			if( communicatingScreenManager.isActiveCommunicating() )
			{
				communicatingScreenManager.endCommunicating();
			}


			stateRecovery_ = eStateRecovery.End;
			break;
			
		case eStateRecovery.RecoveryNormal:
			{
				// Two-button confirmation; button 1 is red. RecoveryNormalDialog reads the result.
				MessageManager messageManager = SystemManager.getMessageManager();
					
				string str;
				string[] buttons = new string[2] ;
				CommonDialog dialog;
					
				str = messageManager.getMessage( EResourceMessage.SYSTEM, 175 );
				buttons[ 0 ] = messageManager.getMessage( EResourceMessage.SYSTEM, 177 ) ;
				buttons[ 1 ] = messageManager.getMessage( EResourceMessage.SYSTEM, 176 ) ;
				dialog = new CommonDialog();
				dialogMediator_ = dialog.getMediator() ;
				addObject( dialog, string.Empty );
				dialogMediator_.setupDialog( CommonDialog.Small, str, false, false, buttons );
				dialogMediator_.setButtonType( 1, CommonDialog.ButtonType.ColorRed );
				
				stateRecovery_ = eStateRecovery.RecoveryNormalDialog;
			}
			break;
		case eStateRecovery.RecoveryNormalDialog:
			if( dialogMediator_.close == false ){break;}
				
			// Result 0 discards the interrupted quest. Any other result passes the normal restart
			// data and return key to SetRestartQuest.
			if( dialogMediator_.result == 0 ){
				//	共通セーブの中のフラグと現在のフラグを初期化
				Common.GlobalSave.InitBattleNowFlag();
			}else{
				GameManager.SetRestartQuest( _iNetReqRestartNormal._data, Common.GlobalWork.m_return_key );
			}
				
			stateRecovery_ = eStateRecovery.End;
			break;

		case eStateRecovery.End:		//! 終了
			// End makes update() call requestDead, and release() then chooses the next screen.
			state_ = eState.End;
			break;
		}
	}


	/// <summary>
	/// Shows the storage dialog with the sizes from DownloadFileCheck, waits for its object to
	/// disappear, then quits; AppEnd idles.
	/// </summary>
	private void UpdateFreeStorageErrorDialog(){
		switch( stateFreeDtorageErrorDialg_ ){
			
		case eStateFreeStorageErrorDialog.Init:		//! ストレージエラーダイアログを作る
			createFreeStorageErrorDialog(useSize_, freeSize_);
			stateFreeDtorageErrorDialg_ = eStateFreeStorageErrorDialog.Wait;
			break;
			
		case eStateFreeStorageErrorDialog.Wait:		//! ストレージエラーダイアログ終了待ち
			if(isDialogAlive() == false){
				Application.Quit() ;
				stateFreeDtorageErrorDialg_ = eStateFreeStorageErrorDialog.AppEnd;
			}
			break;
			
		}
	}
	
	public override void end(){}
	public void beginDownload(){ dataDownload_.beginDownload(); }

	/// <summary>
	/// Entry point of the login and download chain, called by the screen touch and by a confirmed
	/// re-download. It resets all three sub-states so a repeated run starts from the beginning.
	/// </summary>
	public void clickButton(){
		state_ = eState.Network;
		stateNetwork_ = eStateNetwork.Start;
		stateBackgroundDownload_ = eStateBackgroundDownload.Start;
		stateDownload_ = eStateDownload.DownloadFileCheckStart;

		// アプリ利用開始ログタグ送信
		NetworkManager.Instance.setApprovalPlatformLogin();

		GameManager.playSe( GameManager.eSeType.SeType_DecisionL ) ;
	}

	///	<summary>
	///	初期化待ち。
	///	</summary>
	public override bool readywait(){		return false;	}

	///	<summary>
	///	開始。
	///	</summary>
	public override void start(){
		// Runs the same teardown as the return-title branch of update(), then builds the download
		// object and looks up the logo, title and background objects.
		bFirstPlay = false;

		readSystemMessage_ = false;

		ResourceManager.releaseAll(); //!	リソース類をすべて解放する
		SystemManager.getMessageManager().deleteDataAuto();
		SystemManager.getMessageManager().deleteData( EResourceMessage.SYSTEM );

		SystemManager.getMessageManager().releaseMessageAuto();
		SystemManager.getMessageManager().releaseMessage( EResourceMessage.SYSTEM );

		// システムメッセージを明示的に読み込む
		SystemManager.getMessageManager().requestLoadMessage( EResourceMessage.SYSTEM );

		// リソースキャッシュのクリア
		ResourceManager.clearCache();

		// ここから各オブジェクトを制御する
		dataDownload_ = new objectDownload( "UI_download_Root" );
		addObject( dataDownload_, "UI_02", "UI_download_Root" );

		
		
		// 依存リソースのロードが失敗して遷移したりすると残ってしまっているのでとりあえず削除を行っておく
		UnityEngine.Object.Destroy( UnityEngine.GameObject.Find( "FillScreen" ) );
		
		GameObject go = ResourceManager.getLoadedGameObject("UI_02");
		topLogo_	=	Utility.getGameObject( go, "UI_02_syamei_hyoki" );
		topTitle_	=	Utility.getGameObject( go, "UI_02_title" );

		titleBg_	=	Utility.getGameObject( topTitle_, "title_bg" );

		// バージョン名の表示
		GameObject ver	=	Utility.getGameObject( topTitle_, "version" );
		if( ver != null ) {
			// The version label is optional; it is filled only when the object exists.
			ver.GetComponent<UILabel>().text = Common.GlobalWork.GetAppVersionString();
		}

		resourceThread_ = null;
		logoTimer_ = 0.0f;
		// Resetting the background step makes update() fetch the title image before any state
		// runs.
		stepTitleBgDL_ = eStepTitleBgDL.Start;
		// A return from elsewhere skips the login wait and logo. A fresh start hides both groups
		// until LoginWait shows the logo.
		if( bReturn_ ){
			state_ = eState.Title;
			stateTitle_ = eStateTitle.NormalStart;
		}else{
			Utility.setActiveFlagGameObjectInChildren( topLogo_, false );
			Utility.setActiveFlagGameObjectInChildren( topTitle_, false );
			state_ = eState.Title;
			stateTitle_ = eStateTitle.LoginWait;
		}
		}
		
		///	<summary>
		///	リソースロードの終了を待つ。
		///	</summary>
	public override bool loadwait(){
		// Returns true while either scene is still loading. The 3D root is then scaled by 1 /
		// (screen height × 0.5), e.g. a height of 1136 gives 1/568 ≈ 0.00176.
		if( isLoadedScene( "Title3dRoot", "Title_3d_Root" ) == false ) return true;
			if( isLoadedScene( "UI_02", "UI_02_Root" ) == false ) return true;

			GameObject go = ResourceManager.getLoadedGameObject("Title3dRoot");
			
			float scale = 1.0f / ( SystemManager.getScreenHeight() * 0.5f );
			Utility.setActiveFlagGameObject( go, true );
			Utility.setScaleGameObject( Utility.getGameObject( go, "Title_3d_Root" ), new Vector3( scale, scale, scale ) );

			
			// Applies screen-size handling to the anchors of the 3D root and both UI roots.
			SystemManager.SetSceneScreenSize( new string[] {"Title_3d_Root/Anchor", "UI_02_Root/UI_download_Root/Camera/Anchor", "UI_02_Root/UI_title_Root/Camera/Anchor"} ) ;

			return false;
		}
		
	///	<summary>
	///	リソースのロード。
	///	</summary>
	public override void load(){
		// Requests both scenes that loadwait polls, and stops any BGM still playing from the
		// previous screen.
		requestLoadScene( "Title3dRoot", "Title_3d_Root", true );
		requestLoadScene( "UI_02", "UI_02_Root", true );
		if( GameManager.getPlayBgmType() != GameManager.eBgmType.BgmType_NONE ){
			GameManager.stopBgm();
		}
	}

	///	<summary>
	///	初期化。
	///	</summary>
	public override void initialize(){
		// Clears the resident indicator and keeps a reference to the resident screen, which
		// restart() and release() use.
		GameManager.getScreenResident().getIndicator().clearDisp();
		resident_ = GameManager.getScreenResident();

		//	チュートリアル画面を破棄する事で本編に戻った設定にする
		screenTutorial screen = GameManager.getScreenTutorial();
		// Killing the tutorial screen and zeroing its id marks the return to the main game.
		if( screen != null ){
			screen.requestDead();
			GameManager.setScreenTutorialId( 0 );
		}
	}

	///	<summary>
	///	再開。
	///	</summary>
	public void restart(){
		// Ends the download UI and shows the title objects. If the normal fade-out has ended it
		// restarts at NormalStart, which fades in; otherwise it goes straight to Normal.
		dataDownload_.endDownload();

		Utility.setActiveFlagGameObjectInChildren( topLogo_, false );
		Utility.setActiveFlagGameObjectInChildren( topTitle_, true );

		if( bIndicator == true ){
			bIndicator = false;
			resident_.getIndicator().setDisp( false );
		}
		
		if( GameManager.isFadeOutEnd( eFadeList.Normal ) ){
			state_ = eState.Title;
			stateTitle_ = eStateTitle.NormalStart;
		}else{
			state_ = eState.Title;
			stateTitle_ = eStateTitle.Normal;
		}
	}

	///	<summary>
	///	解放。
	///	</summary>
	public override void release(){
		// Turns off the indicator if this screen owns it and ends the download UI before choosing
		// the next screen.
		if( bIndicator == true ){
			bIndicator = false;
			resident_.getIndicator().setDisp( false );
		}

		BaseScreen pScreen = null;

		if( dataDownload_ != null ){
			dataDownload_.endDownload();
		}

		// チュートリアル後の最初の遷移は最初の背景ダウンロードの確認を行う
		if( bFirstPlay == false && Common.GlobalWork.m_battleNowFlag > 0 ){
			if( Common.GlobalWork.m_battleNowFlag == 1 ){
				pScreen = new GameScreen( Game.Utility.PlayMode.Normal ) ;
			}else{
				pScreen = new GameScreen( Game.Utility.PlayMode.Raid );
			}
			requestNextScreen( ref pScreen, "Game" );
		}else
		{
			if( bFirstPlay ){
				// First play: the background download screen is added alongside and its id
				// registered, then MyPage opens in its StartWait category.
				pScreen = new screenBackgroundDownload();
				uint screenId = SystemManager.addScreen( ref pScreen, "BackgroundDownload" );
				GameManager.setScreenBackgroundDownloadId( screenId );
				GameManager.setScreenNo(18);
				pScreen = new screenMyPage( screenMyPage.eCategory.StartWait );
			}else{
				pScreen = new screenMyPage();
			}
			requestNextScreen( ref pScreen, "MyPage" );
		}

		// 戻ってきた時にムービーを再生するか
		GameManager.setReturnTitleSkipEndFlag( false ) ;

		Texture tex = titleBg_.GetComponent<UITexture>().mainTexture;
		tex = null;
		UnityEngine.Object.Destroy(tex);
		tex = null;
		
	}
	
	///	<summary>
	///	ゲーム終了ダイアログを作る。
	///	</summary>
	private void createDialog(){
		// Quit confirmation. Button 1 (red) returns result 1, which QuitDialog treats as quitting;
		// button 0 is also the back button.
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject( dialog, "UI_00" );

		dialogMediator_ = dialog.getMediator() ;

		string[] buttons = new string[2] ;
		buttons[ 0 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 3 ) ;
		buttons[ 1 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 83 ) ;
		dialogMediator_.setupDialog( CommonDialog.Small, SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 81 ),
										false, false, buttons ) ;
		dialogMediator_.setButtonType( 1, CommonDialog.ButtonType.ColorRed ) ;
		dialogMediator_.setToneDown( true ) ;
		dialogMediator_.setBackButton( 0 ) ;
		
		// バックキー使用予約
		// 00.キャンセル
	}

	///	<summary>
	///	ダウンロード失敗ダイアログを作る。
	///	</summary>
	private void createDownloadErrorDialog(){
		// Two buttons with button 1 red. DownloadErrorDialogWait treats result 0 as returning to
		// the title and any other result as a retry.
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject( dialog, "UI_00" );
		
		dialogMediator_ = dialog.getMediator() ;
		
		string[] buttons = new string[2] ;
		buttons[ 0 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 151 ) ;
		buttons[ 1 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 152 ) ;
		dialogMediator_.setupDialog( CommonDialog.Small,
										SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 150 ),
										false, false, buttons ) ;
		dialogMediator_.setButtonType( 1, CommonDialog.ButtonType.ColorRed ) ;
		dialogMediator_.setToneDown( true ) ;
		dialogMediator_.setBackButton( 0 ) ;
		
		// バックキー使用予約
		// 00.リトライ
		// 01.中断
	}

	///	<summary>
	///	ダウンロードファイル書き出し失敗ダイアログを作る。
	///	</summary>
	private void createDownloadWriteErrorDialog(){
		// A single red button that is also the back button; any close returns to the title.
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject( dialog, "UI_00" );
		
		dialogMediator_ = dialog.getMediator() ;
		
		string[] buttons = new string[1] ;
		buttons[ 0 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 154 ) ;
		dialogMediator_.setupDialog( CommonDialog.Small,
										SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 153 ),
										false, false, buttons ) ;
		dialogMediator_.setButtonType( 0, CommonDialog.ButtonType.ColorRed ) ;
		dialogMediator_.setToneDown( true ) ;
		dialogMediator_.setBackButton( 0 ) ;
		
		// バックキー使用予約
		// 00.OK
	}

	///	<summary>
	///	フルセットダウンロードをするか確認するダイアログを作る。
	///	</summary>
	private void createReDownloadDialog(){
		// Result 1 from the red button deletes the downloaded files in ReDownloadDialogWait.
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject( dialog, "UI_00" );
		
		dialogMediator_ = dialog.getMediator() ;
		
		string[] buttons = new string[2] ;
		buttons[ 0 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 156 ) ;
		buttons[ 1 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 157 ) ;
		dialogMediator_.setupDialog( CommonDialog.Small,
										SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 155 ),
										false, false, buttons ) ;
		dialogMediator_.setButtonType( 1, CommonDialog.ButtonType.ColorRed ) ;
		dialogMediator_.setToneDown( true ) ;
		dialogMediator_.setBackButton( 0 ) ;
		
		// バックキー使用予約
		// 00.はい
		// 01.やめる
	}

	///	<summary>
	///	ストレージ不足失敗ダイアログを作る。
	///	</summary>
	private void createFreeStorageErrorDialog( long useSize, long freeSize ){
		// The message is a format string filled with useSize and freeSize in that order.
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject( dialog, "UI_00" );

		dialogMediator_ = dialog.getMediator() ;

		string[] buttons = new string[1] ;
		buttons[ 0 ] = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 173 ) ;

		dialogMediator_.setupDialog( CommonDialog.Small,
										SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 172, new object[] { useSize, freeSize } ),
										false, false, buttons ) ;
		dialogMediator_.setButtonType( 0, CommonDialog.ButtonType.ColorRed ) ;
		dialogMediator_.setToneDown( true ) ;
		dialogMediator_.setBackButton( 0 ) ;
	}

	/// <summary>
	/// Used after a dialog has closed to wait until its object is gone before quitting.
	/// </summary>
	private bool isDialogAlive() { return isObjectAlive( iDialogId_ ); }

	private bool isDialogEnd() {
		// A missing mediator counts as closed, so a state waiting on a dialog never stalls on it.
		if( dialogMediator_ == null ) { return true ; }
		if( dialogMediator_.close == true ) { return true ; }

		return false ;
	}

	private int getDialogResult(){
		if( dialogMediator_ != null ) { return dialogMediator_.result ; }

		// -1 when there is no mediator. It takes the retry branch in DownloadErrorDialogWait and
		// the "no" branches in the title dialogs.
		return -1 ;
	}
	
}
