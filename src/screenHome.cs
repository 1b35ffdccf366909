/*
 * Runs the home tab of the my-page screen through the BaseScreen lifecycle. load and loadwait
 * bring in the UI_04 scene and hide its roots. start picks up the UI objects and starts the home
 * data request. readywait waits for the response, builds three copies each of the stage and sky
 * prefabs, and records which login bonus and which notice screens are pending. update then runs a
 * step machine: it plays the login bonus, opens the pending notices one at a time, and rebuilds
 * the local view or forwards a category change to the parent screen whose id arrives through
 * messageCallback. Shortcut buttons stay disabled while any notice or overlay is up, and a white
 * background overlay fades every frame in updateBg.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Mobage;

public class screenHome : BaseScreen {

	/// <summary>
	/// Length of each background fade, measured in the same units that updateBg adds from
	/// Iphys.getDelta() each frame; the parent screen receives the same value for its own fades.
	/// </summary>
	public const float BG_COLOR_TIMER = 0.5f;

	/// <summary>
	/// Targets accepted by ChangeCategory. Only Home, Present and ProfileFootprint build a local
	/// object in createCategory; the others are forwarded to the parent screen, and None and _Max
	/// match no case, so they do nothing.
	/// </summary>
	public enum eCategory {
		None = 0,
		Home,
		QuestSelect,
		Quest,
		CityOfTheDead,// 死者の都
		Arena,
		Menu,
		Present,
		ProfileFootprint,
		GachaRare,
		GachaRare10,
		GachaNormal,
		Unit,
		Shop,
		Friend,
		SubQuest,	// イベント中の番外クエストで使用
		Pub,
		Raid,
		
		_Max
	}
	/// <summary>
	/// Stages of readywait. ErrorRebootWait never leaves, because that case always returns true.
	/// </summary>
	public enum eReadyWaitStep {
		HomeNetWait = 0,			  // 通信待ち
		LoginReturnNetWait,           // リターン通信
		StageLoadWait,                // ステージロード待ち
		ErrorRebootWait,              // 通信エラーによるリブート待ち
		_Max,
	}
	/// <summary>
	/// Queries and commands that messageCallback answers for this screen's own enum type.
	/// </summary>
	public enum eReceiveMessage {
		ChangeCategory = 0,
		GetResponce,
		GetBannerList,
		GetTeropList,
		GetHabitBonusData,
		GetLimitedBonusData,
		MainActive,
		IsBgBusy,
		SetPresentNumber,
		IsLoginBonus,
		GetWallPaper,
		IsHomeInputEnable,
		IsNoticeDialog,
	}
	/// <summary>
	/// Sent to the current category object: end uses Close, and endwait polls IsClose.
	/// </summary>
	public enum eSendMessage {
		Close = 0,
		IsClose,
	}
	/// <summary>
	/// States of update. update has no case for None or _Max, so in those states only the
	/// background fade runs.
	/// </summary>
	public enum eStep {
		None = 0,
		Login,
		Ready,
		Idle,
		WebviewWait,
		InviteWait,
		_Max,
	}

	/// <summary>
	/// update compares this field with iNextCategory while in Idle; any difference triggers a
	/// release and rebuild of the category.
	/// </summary>
	private eCategory iCurrentCategory;
	private eCategory iNextCategory;
	private eStep iStep;
	private eReadyWaitStep iReadyWaitStep;
	/// <summary>
	/// Resource handles in load order: index 0 is the stage prefab and index 1 is the sky prefab.
	/// readywait relies on this order.
	/// </summary>
	private List<uint> listResourceUniqueId;
	
	/// <summary>
	/// Parent screen id, set by the ScreenId message; nearly every sendMessage call in this class
	/// targets it.
	/// </summary>
	private uint iMyPageScreenId;
	/// <summary>
	/// Object built for the current category; 0 means none, which is the case for every category
	/// that only forwards to the parent.
	/// </summary>
	private uint uiObjectId_;                                           // ホーム
	/// <summary>
	/// The Login step waits on this bonus object and, once it has died, may create the limited
	/// bonus object.
	/// </summary>
	private uint uiHabitObjectId_;                                      // 連続ログインボーナス
	private uint uiLimitedObjectId_;                                    // 限定ログインボーナス

	private INetReqHomes_getHomeData iNetReqHomes;						// ネット処理
	private INetReqMypages_endLoginBonus iNetReqEndLoginBonus;			// ログインボーナス終了ネットワーク処理

	private bool bLoginBonusEnable;
	/// <summary>
	/// Invite object created from a WebView reply; InviteWait polls it until it dies.
	/// </summary>
	private uint inviteWait_;
	/// <summary>
	/// Notice screen ids; 0 means never started, which the isEnd checks treat as finished.
	/// </summary>
	private uint iScreenMissionNotice_;
	private uint iScreenLimitedTimeLoginNotice_;
	private uint iScreenArenaRankingNotice_;
	private uint iScreenRaidNotice_;
	private uint iScreenUserTitleNotice_;
	/// <summary>
	/// Each notice flag is set in readywait from the response and cleared when its notice screen
	/// starts.
	/// </summary>
	private bool bMissionNoticeEnable;
	/// <summary>
	/// True while the shortcuts are disabled and still need setShortcutEnable to turn them back on.
	/// </summary>
	private bool bShortcutWaitEnable;
	private bool bArenaRankingNoticeEnable;
	private bool bLimitedTimeLoginNoticeEnable;
	private bool bRaidNoticeEnable;
	private bool bUserTitleNoticeEnable;

	/// <summary>
	/// Three copies each, offset side by side under the stage anchor; release destroys them.
	/// </summary>
	private GameObject[] pStage;										// ステージオブジェクト
	private GameObject[] pSky;											// ステージスカイオブジェクト

	private GameObject mainHome;										// メインホーム
	private GameObject bonusHome;										// ログインボーナスホーム

	/// <summary>
	/// Clone of the my-page background, placed under the bonus root and tinted by updateBg.
	/// </summary>
	private GameObject objectBg;										// 背景
	private GameObject objectBonus;										// ログインボーナスの背景
	private GameObject objectBgTouch;									// ログインボーナスの背景
	/// <summary>
	/// Fade state: bgDelta above 0 means a fade is running, bgTimer is the time elapsed, and the
	/// colour moves from bgColorStart toward bgColorDestination.
	/// </summary>
	private bool bBgEnableFlag;   										// 背景Enableフラグ
	private float bgTimer;												// 背景カウント
	private float bgDelta;												// 背景タイム
	private Color bgColor = new Color(1.0f, 1.0f, 1.0f, 0f);			// 背景色態
	private Color bgColorDestination = new Color(0f, 0f, 0f, 0f);		// 背景色終着指
	private Color bgColorStart = new Color(0f, 0f, 0f, 0f);				// 背景色開始時

	/// <summary>
	/// Taken from the parent screen in readywait and handed to the limited-time login notice
	/// screen.
	/// </summary>
	List<INetReqMypages_getSyncMypageData.SLimitedTimeLoginData> limitedTimeLoginDataList_;

	/// <summary>
	/// Opens on the Home category by default.
	/// </summary>
	public screenHome() : this(eCategory.Home){}
	/// <summary>
	/// Both category fields start equal, so Idle sees no change until a ChangeCategory message
	/// arrives; all object ids stay 0 until objects are created.
	/// </summary>
	public screenHome(eCategory category) : base(){
		DebugLog.Print ("Create MyPage Home" , DebugLog.Category.ALL);

		listResourceUniqueId = new List<uint>();

		iCurrentCategory = category;
		iNextCategory = iCurrentCategory;
		
		iStep = eStep.Login;
		iReadyWaitStep = eReadyWaitStep.HomeNetWait;

		bLoginBonusEnable = false;
		bMissionNoticeEnable = false;
		bArenaRankingNoticeEnable = false;
		bLimitedTimeLoginNoticeEnable = false;
		bRaidNoticeEnable = false;
		bUserTitleNoticeEnable = false;
	}

	/// <summary>
	/// Reports handled only for a click on button id 1; any other input returns false.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam){

		if(pParam.iInputType_ == eInputType.Click){				// 入力方法：クリック
			if(pParam.iId_ == 1){								// ボタン１を押したら
			  return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 新しいカテゴリを生成する
	/// </summary>
	private void createCategory(){
		// Builds whatever iNextCategory names. Local views register an object under a UI_04 root
		// and tell the parent to clear or whiten its background; navigation categories only send
		// ChangeCategory to the parent and leave uiObjectId_ at 0.
		switch(iNextCategory){

		// オブジェクト
		case eCategory.Home:
			// Home hides the parent background, while Present and ProfileFootprint fade it to
			// white over BG_COLOR_TIMER.
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetBgDisable, BG_COLOR_TIMER);
			uiObjectId_ = addObject(new objectHome(),        Utility.getGameObject(ResourceManager.getLoadedGameObject("UI_04"), "UI_04_home-main_Root"));     break;			// ホーム
		case eCategory.Present:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetBgEnable, Color.white, BG_COLOR_TIMER);
			uiObjectId_ = addObject(new objectPresentBox(),  Utility.getGameObject(ResourceManager.getLoadedGameObject("UI_04"), "UI_04_gift_Root")); 	    break;          // プレゼントボックス
		case eCategory.ProfileFootprint:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetBgEnable, Color.white, BG_COLOR_TIMER);
			// The footprint object is added with an empty path and sent OpenComment straight away,
			// using objectProfile's message enum.
			uiObjectId_ = addObject(new objectHomeFootprint(), string.Empty);
			sendMessageObject(uiObjectId_, objectProfile.eReceiveMessage.OpenComment);
			break;



		// 画面遷移
		case eCategory.QuestSelect:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.QuestSelect);
			break;		// クエスト選択
		case eCategory.Quest:
			// Quest and CityOfTheDead both open the parent's Quest category but pass 1 and 3 as an
			// extra argument; SubQuest passes none.
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Quest, 1);
			break;			// クエスト
		case eCategory.CityOfTheDead:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Quest, 3);
			break;			// 死者の都
		case eCategory.Arena:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.ArenaMenu);
			break;			// 闘技場
		case eCategory.Menu:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Menu);
			break;			// メニュー
		case eCategory.GachaRare:
			{
				// Each gacha variant sets the global gacha type before sending the same Gacha
				// category to the parent.
				GameManager.setGachaType(GameManager.eGachaType.Rare);
				sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Gacha);
			} break;	// ガチャ
		case eCategory.GachaRare10:
			{
				GameManager.setGachaType(GameManager.eGachaType.Rare10);
				sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Gacha);
			} break;	// ガチャ
		case eCategory.GachaNormal:
			{
				GameManager.setGachaType(GameManager.eGachaType.Normal);
				sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Gacha);
			} break;	// ガチャ
		case eCategory.Unit:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
			break;					// ユニット
		case eCategory.Shop:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
			break;					// ショップ
		case eCategory.Friend:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Friend);
			break;					// フレンド
		case eCategory.SubQuest:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Quest);
			break;					// イベント番外
		case eCategory.Pub:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub);
			break;					// パブ
		case eCategory.Raid:
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.RaidMenu);
			break;					// レイド
		}
	}

	/// <summary>
	/// カテゴリ解放
	/// </summary>
	private void releaseCategory(){
		// Kills the current object and resets the id to 0, so that release and endwait never act
		// on the old object. It also drops any network error callback that is still registered and
		// warns if one was.
		if(0 < uiObjectId_){
			sendObjectDead(uiObjectId_);
      uiObjectId_ = 0;
		}
		if(!NetBaseObject.isReleasedErrorCallback()){
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
	}

	private void setMainActive(bool bFlag){
		Utility.setActiveFlagGameObject(mainHome, bFlag);
	}
	private void setBonusActive(bool bFlag){
		Utility.setActiveFlagGameObject(bonusHome, bFlag);
	}

	/// <summary>
	/// Starts a fade from whatever colour is showing now. Turning the overlay on activates it at
	/// once; turning it off hides it only when the fade finishes inside updateBg.
	/// </summary>
	private void setBgEnable(bool bFlag, Color color, float timer){
		bBgEnableFlag = bFlag;
		bgTimer = 0;
		bgDelta = timer;
		bgColorStart = bgColor;
		bgColorDestination = color;
		if(bBgEnableFlag)
		{
			Utility.setActiveFlagGameObject(objectBg, true);
		}
	}
	/// <summary>
	/// True while a fade is running; readywait's Ready handling and the IsBgBusy message both wait
	/// on it.
	/// </summary>
	private bool isBgBusy(){
		if(0f < bgDelta)
		return true;
		return false;
	}
	/// <summary>
	/// Interpolates linearly. For example, a fade from alpha 1 to alpha 0 over 0.5 gives alpha 0.5
	/// at bgTimer 0.25. Once bgTimer reaches bgDelta the colour snaps to the destination and
	/// bgDelta returns to 0. The colour is applied every frame, even when no fade is running.
	/// </summary>
	private void updateBg(){
		if(0 < bgDelta){
			bgTimer += Iphys.getDelta();
			if(bgDelta <= bgTimer){
				bgColor = bgColorDestination;
				bgTimer = 0;
				bgDelta = 0;
				if(!bBgEnableFlag){
					Utility.setActiveFlagGameObject(objectBg, false);
				}
			}else{
				bgColor = bgColorStart + ((bgColorDestination - bgColorStart) * (bgTimer / bgDelta));
			}
		}
		Utility.setColorGameObject(objectBg, bgColor);
	}

	/// <summary>
	/// True only if some entry in bonus_list has get_state Get; a null bonus or an empty list
	/// yields false.
	/// </summary>
	private bool isLimitedBonus(INetReqMypages_getLoginBonus.CLimitedBonus data){
		if(null == data )
			return false;

		if( 0 == data.bonus_list.Count )
			return false;
		
		for(int i = 0; i < data.bonus_list.Count; i++){
			if( INetReqMypages_getLoginBonus.EGetState.Get == data.bonus_list[i].get_state )
				return true;
		}
		return false;
	}

	/// <summary>
	/// ミッションお知らせ開始
	/// </summary>
	private void startMissionNotice() {
		// Opens the notice screen with the mission list and keeps its id so the isEnd check can
		// poll it.
		BaseScreen objectScreen = new screenMissionNotice(iNetReqHomes._data.mission_list);
		iScreenMissionNotice_ = SystemManager.addScreen(ref objectScreen, "MissionNotice");
	}
	/// <summary>
	/// ミッションお知らせ終了確認
	/// </summary>
	private bool isEndMissionNotice() {

		if(0 == iScreenMissionNotice_) {
			return true;
		}

		var	screen = SystemManager.getScreen(iScreenMissionNotice_);
		return null == screen;
	}
	/// <summary>
	/// 期間限定ログインお知らせ開始
	/// </summary>
	private void startLimitedTimeLoginNotice() {
		// Besides the login list, this screen also receives the parent screen id.
		BaseScreen objectScreen = new screenLimitedTimeLoginNotice(limitedTimeLoginDataList_, iMyPageScreenId);
		iScreenLimitedTimeLoginNotice_ = SystemManager.addScreen(ref objectScreen, "LimitedTimeLoginNotice");
	}
	/// <summary>
	/// 期間限定ログインお知らせ終了確認
	/// </summary>
	private bool isLimitedTimeLoginNotice() {

		if(0 == iScreenLimitedTimeLoginNotice_) {
			return true;
		}

		var	screen = SystemManager.getScreen(iScreenLimitedTimeLoginNotice_);
		return null == screen;
	}
	/// <summary>
	/// ランキングお知らせ開始
	/// </summary>
	private void startArenaRankingNotice() {
		// Passes the arena rank data; readywait only sets the flag that leads here when that data
		// is non-null.
		BaseScreen objectScreen = new screenArenaRankingNotice(iNetReqHomes._data.arena_event_rank);
		iScreenArenaRankingNotice_ = SystemManager.addScreen(ref objectScreen, "ArenaRankingNotice");
	}
	/// <summary>
	/// ランキングお知らせ終了確認
	/// </summary>
	private bool isEndArenaRankingNotice() {

		if(0 == iScreenArenaRankingNotice_) {
			return true;
		}

		var	screen = SystemManager.getScreen(iScreenArenaRankingNotice_);
		return null == screen;
	}
	/// <summary>
	/// レイドお知らせ開始
	/// </summary>
	private void startRaidNotice() {
		// Passes the raid rank data; the flag that leads here is set only when that data is
		// non-null.
		BaseScreen objectScreen = new screenRaidNotice(iNetReqHomes._data.raid_rank);
		iScreenRaidNotice_ = SystemManager.addScreen(ref objectScreen, "RaidNotice");
	}
	/// <summary>
	/// レイドお知らせ終了確認
	/// </summary>
	private bool isEndRaidNotice() {

		if(0 == iScreenRaidNotice_) {
			return true;
		}

		var	screen = SystemManager.getScreen(iScreenRaidNotice_);
		return null == screen;
	}
	/// <summary>
	/// ユーザー称号お知らせ開始
	/// </summary>
	private void startUserTitleNotice() {
		// Passes the title list; the flag that leads here is set only when that list is non-empty.
		BaseScreen objectScreen = new screenUserTitleNotice(iNetReqHomes._data.title_list);
		iScreenUserTitleNotice_ = SystemManager.addScreen(ref objectScreen, "UserTitleNotice");
	}
	/// <summary>
	/// ユーザー称号お知らせ終了確認
	/// </summary>
	private bool isEndUserTitleNotice() {

		if(0 == iScreenUserTitleNotice_) {
			return true;
		}

		var	screen = SystemManager.getScreen(iScreenUserTitleNotice_);
		return null == screen;
	}
	/// <summary>
	/// おしらせ全終了
	/// </summary>
	private bool isEndNotice() {
		// チュートリアル中はごまかす
		screenTutorial objScreenTutorial = GameManager.getScreenTutorial();
		if (objScreenTutorial != null && objScreenTutorial.IsTutorial() == true) {
			return false;
		}
		if(!isEndMissionNotice()) {
			return false;
		}
		if(!isEndArenaRankingNotice()) {
			return false;
		}
		if(!isLimitedTimeLoginNotice()) {
			return false;
		}
		if(!isEndRaidNotice()) {
			return false;
		}
		if(!isEndUserTitleNotice()) {
			return false;
		}

		return true;
	}
	/// <summary>
	/// Casts each index from 0 to 6 to eShortcut and enables it once, skipping _Max if that index
	/// falls in range, then resets the parent's auto-change wait.
	/// </summary>
	private void setShortcutEnable() {
		for(int i = 0; i < 7; i++) {
			screenMyPage.eShortcut shortcut = (screenMyPage.eShortcut)i;
			if(shortcut                      == screenMyPage.eShortcut._Max) continue;
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetOnceShortcutEnable, shortcut);
		}
		sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ResetAutoChangeShortcutWait);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void update(){
		// 遷移開始
		switch(iStep){
		// Does anything only while a bonus is pending. The habit bonus plays first; when its
		// object dies, the limited bonus object is created if some entry is Get. The limited bonus
		// object is then waited on in the same way. After both are gone, the overlay fades to
		// transparent white and the main root is activated.
		case eStep.Login:
			{
				if(bLoginBonusEnable){

					if(0 < uiHabitObjectId_){
						if(isObjectAlive(uiHabitObjectId_)){
							break;
						}else{
							uiHabitObjectId_ = 0;
							// 限定ログインボーナスが存在するなら、初期化
							if(null != iNetReqHomes._data.limitedBonus && isLimitedBonus(iNetReqHomes._data.limitedBonus) ){
								// An object created here is alive immediately, so the check below
								// breaks out on this same frame.
								uiLimitedObjectId_ = addObject(new objectLoginBonus(), "UI_04");
							}
						}
					}

					if (
						null != iNetReqHomes._data.limitedBonus 
						&& 0 < iNetReqHomes._data.limitedBonus.bonus_list.Count
						&& 0 < uiLimitedObjectId_
						){
						if(isObjectAlive(uiLimitedObjectId_)){
							break;
						}else{
							uiLimitedObjectId_ = 0;
						}
					}
					
					setBgEnable(true, new Color(1f, 1f, 1f, 0), BG_COLOR_TIMER);
					sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetActiveRoot, true);
					setMainActive(true);
				}
     
				// Without a bonus, Login passes straight through. readywait also sets Ready
				// directly when there is no bonus.
				iStep = eStep.Ready;
				break;
			}

		// Notices start here only when a tutorial screen id exists. At most one starts per pass,
		// in this priority: raid, arena, mission, title, startup WebView, limited-time login.
		case eStep.Ready:
			{
				bool bWaitWebview = false;

				//  ログインボーナスがあるとき
				if(bLoginBonusEnable){
					// 背景が薄くなるまで待つ
					if(isBgBusy()) break;
					// お知らせレイヤー非表示
					Utility.setActiveFlagGameObject(objectBonus, false);
					Utility.setActiveFlagGameObjectInChildren(objectBgTouch, false);
					// ログインボーナスの表示ok
					bLoginBonusEnable = false;
				}

				// 画面移動演出管理
				if(GameManager.getScreenTutorialId()>0){
					screenTutorial pScreenTutorial = GameManager.getScreenTutorial();
					if(pScreenTutorial != null){
						// Reserve is set and then read back; this block goes on only if the
						// tutorial screen keeps it. Home switches the category to ExplainStart,
						// and that skips the notices.
						pScreenTutorial.SetCategory(screenTutorial.eCategory.Reserve);
						if(pScreenTutorial.GetCategory() == screenTutorial.eCategory.Reserve){
							//	チュートリアルだけはNoticeないしExplainを表示させない
							if(iNextCategory == eCategory.Home){
								pScreenTutorial.SetCategory(screenTutorial.eCategory.ExplainStart);
							}

							if(pScreenTutorial.GetCategory() == screenTutorial.eCategory.Reserve){
								
								if(bRaidNoticeEnable)
								{
									startRaidNotice();
									bRaidNoticeEnable = false;
								}
								else if(bArenaRankingNoticeEnable) {
									startArenaRankingNotice();
									bArenaRankingNoticeEnable = false;
								}
								else if(bMissionNoticeEnable) {
									startMissionNotice();
									bMissionNoticeEnable = false;
								}
								else if(bUserTitleNoticeEnable) {
									startUserTitleNotice();
									bUserTitleNoticeEnable = false;
								}
								else if(GameManager.getStartupNotice()){
									WebView.create("http://production.game.example/Server/v13010/Webviews/mypageNotice", true, 0, 0, 0, 0);
									GameManager.clearStartupNotice();
									bWaitWebview = true;
								}
								else if(bLimitedTimeLoginNoticeEnable) {
									startLimitedTimeLoginNotice();
									bLimitedTimeLoginNoticeEnable = false;
								}
							}
						}
						// The tutorial step advances whether or not a notice was opened.
						pScreenTutorial.AddStep();
					}
				}

				// Re-enables the shortcuts that readywait disabled.
				if(bShortcutWaitEnable) {
					setShortcutEnable();
					bShortcutWaitEnable = false;
				}

				iCurrentCategory = iNextCategory;
				// When the startup WebView opened, shortcuts are backed up and disabled;
				// bShortcutWaitEnable stays true so Idle re-enables them after the WebView closes.
				if(bWaitWebview){
					sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.BackupShortcut, 0);
					sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
					bShortcutWaitEnable = true;
					iStep = eStep.WebviewWait;
				}else{

					// If a notice screen just opened, shortcuts stay disabled until Idle sees
					// every notice closed.
					if(!isEndNotice()) {
						sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
						bShortcutWaitEnable = true;
					}

					iStep = eStep.Idle;
				}
				break;
			}

		// カテゴリ切り替え待ち
		case eStep.Idle:
			{
				// A category change takes precedence: the old view is released, the new one built,
				// and Ready runs again. Otherwise at most one pending notice starts, and only once
				// no other notice is open, in the same priority order as Ready.
				if(iNextCategory != iCurrentCategory){
					releaseCategory();
					createCategory();
					iStep = eStep.Ready;
					break;
				}else if(bRaidNoticeEnable) {
					if(isEndNotice()) {
						startRaidNotice();
						bRaidNoticeEnable = false;

						if(!bShortcutWaitEnable) {
							sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
							bShortcutWaitEnable = true;
						}
					}
				}
				else if(bArenaRankingNoticeEnable) {

					if(isEndNotice()) {

						startArenaRankingNotice();
						bArenaRankingNoticeEnable = false;

						if(!bShortcutWaitEnable) {
							sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
							bShortcutWaitEnable = true;
						}
					}
				}
				else if(bMissionNoticeEnable) {

					if(isEndNotice()) {

						startMissionNotice();
						bMissionNoticeEnable = false;

						if(!bShortcutWaitEnable) {
							sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
							bShortcutWaitEnable = true;
						}
					}
				}
				else if(bUserTitleNoticeEnable) {

					if(isEndNotice()) {

						startUserTitleNotice();
						bUserTitleNoticeEnable = false;

						if(!bShortcutWaitEnable) {
							sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
							bShortcutWaitEnable = true;
						}
					}
				}
				else if(GameManager.getStartupNotice()){

					// The startup WebView leaves Idle at once; the break skips the re-enable check
					// at the bottom.
					if(isEndNotice()) {
						WebView.create("http://production.game.example/Server/v13010/Webviews/mypageNotice", true, 0, 0, 0, 0);
						GameManager.clearStartupNotice();

						sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.BackupShortcut, 0);

						iStep = eStep.WebviewWait;

						if(!bShortcutWaitEnable) {
							sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
							bShortcutWaitEnable = true;
						}
						break;
					}
				}
				else if( bLimitedTimeLoginNoticeEnable ) {

					if(isEndNotice()) {

						startLimitedTimeLoginNotice();
						bLimitedTimeLoginNoticeEnable = false;

						if(!bShortcutWaitEnable) {
							sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
							bShortcutWaitEnable = true;
						}
					}
				}

				// Example: with raid and arena both pending, raid opens on one frame. When it
				// closes, arena opens on that same frame before this check runs, so isEndNotice
				// stays false and the shortcuts remain disabled.
				if( (isEndNotice()) && (bShortcutWaitEnable) ) {
					setShortcutEnable();
					bShortcutWaitEnable = false;
				}
			}
			break;
		case eStep.WebviewWait:
			{
				// When the WebView object has disappeared, its shortcuts are restored and the step
				// returns to Idle.
				GameObject goWebview = Utility.getGameObject(null, "WebView");
				if( null == goWebview ) {
					sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.RestoreShortcut, 0);
					iStep = eStep.Idle;
				}
				else {
					// WebViewからの選択待ち
					WebMediatorMessage webMessage = WebView.message;
					if ( webMessage != null ) {
			
						// ゲーム内メッセージチェック.
						GameManager.WebViewMessageResult WVmessageResult = GameManager.setWebViewMessageJump(webMessage);
						// GameManager classifies the message. None closes only on a path starting
						// with "/close", a Jump closes the WebView, and SNS or invite requests
						// hand over to an invite object without restoring shortcuts yet.
						switch(WVmessageResult) {
						case GameManager.WebViewMessageResult.None:
							if ( webMessage.path.StartsWith("/close") ) { // /close/{id}の特殊パス
								WebView.release();
								sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.RestoreShortcut, 0);
								iStep = eStep.Idle;
							}
							break;
						case GameManager.WebViewMessageResult.Jump:
							WebView.release();
							sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.RestoreShortcut, 0);
							iStep = eStep.Idle;
							break;
						case GameManager.WebViewMessageResult.SNS:
						case GameManager.WebViewMessageResult.MobageInvite:
							inviteWait_ = addObject(new objectFriendInvite(WVmessageResult));
							// Initialised immediately so that InviteWait can poll whether it is
							// alive from the next frame on.
							initializeImmediate(inviteWait_);
							iStep = eStep.InviteWait;
							break;
						}
					}
				}
			} break;
		case eStep.InviteWait:
			// This step stays here while the invite object is alive; once it is dead the step
			// moves on.
			if(isObjectAlive(inviteWait_)) {
				break;
			}
			// Releases the invitation singleton before restoring shortcuts; the restore pairs with
			// the BackupShortcut sent when the WebView opened.
			invitationSNS.instance.Release();
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.RestoreShortcut, 0);
			iStep = eStep.Idle;
			break;
		}

		// Every break in the switch ends up here, so the fade advances on every frame whatever the
		// step.
		updateBg();
	}

	/// <summary>
	/// 遷移開始
	/// </summary>
	public override void end(){
		// Asks the current object to close and the parent to fade its background to white; endwait
		// then polls both.
		if(isObjectAlive(uiObjectId_)){
			sendMessageObject(uiObjectId_ , eSendMessage.Close);
		}
		if( SystemManager.isScreenAlive(iMyPageScreenId) ) {
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetBgEnable, Color.white, BG_COLOR_TIMER);
		}
	}

	/// <summary>
	/// 遷移終了待ち
	/// </summary>
	public override bool endwait(){
		// Keeps waiting while the mission, arena, limited-time or raid notice is still open, while
		// the object's IsClose reply is the bool false, or while the parent's fade reports 1. The
		// return-to-title flag bypasses every check. A reply that is not a bool does not block.
		if(!isEndMissionNotice() && !GameManager.getReturnTitleSkipEndFlag()) {
			return true;
		}
		if(!isEndArenaRankingNotice() && !GameManager.getReturnTitleSkipEndFlag()) {
			return true;
		}
		if(!isLimitedTimeLoginNotice() && !GameManager.getReturnTitleSkipEndFlag()) {
			return true;
		}
		if(!isEndRaidNotice() && !GameManager.getReturnTitleSkipEndFlag()) {
			return true;
		}
		if(isObjectAlive(uiObjectId_) && !GameManager.getReturnTitleSkipEndFlag()){
			object o = sendMessageObject(uiObjectId_ , eSendMessage.IsClose);
			if(o is bool && !(bool)o){
				return true;
			}
		}
		if( SystemManager.isScreenAlive(iMyPageScreenId) && !GameManager.getReturnTitleSkipEndFlag() ) {
			object oRet = sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.IsBgBusy);
			if(oRet != null) {
				int iRet = (int)oRet;
				if(iRet == 1) {
					return true;
				}
			}
		}
		
		// Drops any network error callback still registered, warning first if one remains.
		if(!NetBaseObject.isReleasedErrorCallback()){
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
		return false;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override bool readywait()
	{
		// Returns true to be called again. The first stage waits for the home response and
		// requests the stage and sky prefabs, the second builds the stage and reads the pending
		// flags, the third waits for the end-of-login-bonus request, and the finishing code after
		// the switch hands data to the parent.
		switch(iReadyWaitStep){
		case eReadyWaitStep.HomeNetWait: {
				// ネットワーク待ち
				if(null != iNetReqHomes && !iNetReqHomes.isEnd()){
					return true;
				}

				// On error or cancel the game is flagged to return to title; this call returns
				// false once, and later calls sit in ErrorRebootWait returning true.
				if( (null != iNetReqHomes && iNetReqHomes.isError()) || iNetReqHomes.isCanceled() ){
					DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- HomeNetWait");
					GameManager.setReturnTitleOn();
					iReadyWaitStep = eReadyWaitStep.ErrorRebootWait;
					return false;
				}

				int bg_image_no = iNetReqHomes._data.bg_image_no;

				// A number of 0 or less is only logged; the loads below still use it.
				if(bg_image_no <= 0){
					Debug.Log( "Error : Screen Home Stage No = " + bg_image_no);
				}

				string stage = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StagePrefab, bg_image_no);
				string sky   = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StageSkyPrefab, bg_image_no);

				// The stage id is added before the sky id, which fixes the 0/1 indexing used in
				// StageLoadWait.
				uint stageUniqueId = ResourceManager.requestLoad(stage, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false);
				uint skyUniqueId   = ResourceManager.requestLoad(sky,   EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false);

				listResourceUniqueId.Add(stageUniqueId);
				listResourceUniqueId.Add(skyUniqueId);

				// 闘技場タイマー初期化
				ArenaMenuTimer arenaMenuTimer = (ArenaMenuTimer)sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.GetArenaMenuTimer);
				arenaMenuTimer.initialize(iNetReqHomes._data.arena_event_data);

				// レイドタイマー初期化
				RaidMenuTimer raidTimer = (RaidMenuTimer)sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.GetRaidMenuTimer);
				raidTimer.initialize(iNetReqHomes._data.raid_event_data);

				iReadyWaitStep = eReadyWaitStep.StageLoadWait;
				return true;
		}
		// Waits until both prefabs have loaded and the stage anchor exists in the scene.
		case eReadyWaitStep.StageLoadWait: {
				if(null != listResourceUniqueId){
					foreach(uint id in listResourceUniqueId){
						if( !ResourceManager.isLoaded(id) ){
							return true;
						}
					}
				}

				GameObject objectBase = GameObject.Find("MyPage_3d_Root/Anchor/ModelRoot/Stage");
				if( null == objectBase ){
					return true;
				}

				// The anchor scale of 640 makes one local unit span 640 in the parent's space,
				// which the x offsets below rely on.
				objectBase.transform.localPosition	= new Vector3( 0, 180, 0 );
				objectBase.transform.localScale		= new Vector3( 640, 640, 1 );

				pStage = new GameObject[3];
				pSky   = new GameObject[3];
				
				GameObject template = ResourceManager.getPrefab(listResourceUniqueId[0]) as GameObject;
				GameObject skyTemplate = ResourceManager.getPrefab(listResourceUniqueId[1]) as GameObject;

				for(int i = 0; i < 3; ++i){
					pStage[i]			    = GameObject.Instantiate(template) as GameObject;
					pStage[i].name			= template.name;
					pStage[i].transform.parent = objectBase.transform;
					Vector3 pos				= pStage[i].transform.localPosition;
					// Offsets the copies by i - 1, so i = 0, 1, 2 land at x - 1, x and x + 1 from
					// the prefab's own position: one copy each side of the centre one.
					pos.x					+= i - 1;
					pStage[i].transform.localPosition = pos;
					pStage[i].transform.localScale		= new Vector3( 1, 1, 1 );
					pStage[i].transform.localRotation	= pStage[i].transform.localRotation;
					
					// レイヤーを変更
					Utility.changeLayer(pStage[i] , 18);
					
					pSky[i]				= GameObject.Instantiate(skyTemplate) as GameObject;
					pSky[i].name		= skyTemplate.name;
					pSky[i].transform.parent = objectBase.transform;
					pos						= pSky[i].transform.localPosition;
					pos.x					+= i - 1;
					pSky[i].transform.localPosition = pos;
					pSky[i].transform.localScale		= new Vector3( 1, 1, 1 );
					pSky[i].transform.localRotation	= pSky[i].transform.localRotation;
					
					// レイヤーを変更
					Utility.changeLayer(pSky[i] , 18);
				}

				// ログインボーナス
				// 常設ログインボーナスがあるなら、それ、を優先で表示する
				if(null != iNetReqHomes._data.habitBonus){
					bLoginBonusEnable = true;
				// 常設が無くて、期間限定が出現中境界を超えてるならば、
				}else if(null != iNetReqHomes._data.limitedBonus && isLimitedBonus(iNetReqHomes._data.limitedBonus)){
					bLoginBonusEnable = true;
				}

				if((null != iNetReqHomes._data.mission_list) && (0 < iNetReqHomes._data.mission_list.Count)){
					bMissionNoticeEnable = true;
				}

				if((null != iNetReqHomes._data.title_list) && (0 < iNetReqHomes._data.title_list.Count)){
					bUserTitleNoticeEnable = true;
				}
				
				// Comes from the parent rather than the home response.
				limitedTimeLoginDataList_ = (List<INetReqMypages_getSyncMypageData.SLimitedTimeLoginData>)sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.GetLimitedTimeLoginList);
				if((null != limitedTimeLoginDataList_) && (0 < limitedTimeLoginDataList_.Count) ) {
					bLimitedTimeLoginNoticeEnable = true;
				}

				// ランキング情報をリセット
				if(null != iNetReqHomes._data.arena_event_rank) {
					bArenaRankingNoticeEnable = true;
				}

				// レイド情報をリセット
				if(null != iNetReqHomes._data.raid_rank) {
					bRaidNoticeEnable = true;
				}

				// With a bonus pending, the server is told the bonus has been handled and
				// readywait comes back to wait for that request.
				if(bLoginBonusEnable){
					iNetReqEndLoginBonus = new INetReqMypages_endLoginBonus();
					iReadyWaitStep = eReadyWaitStep.LoginReturnNetWait;
					return true;
				}
			} break;

		case eReadyWaitStep.LoginReturnNetWait: {
				if(null != iNetReqEndLoginBonus){
					if(!iNetReqEndLoginBonus.isEnd()){
						return true;
					}else if(iNetReqEndLoginBonus.isError()){
						return true;
					}
				}
				
				// リザルト
				iNetReqEndLoginBonus = null;
			} break;

		case eReadyWaitStep.ErrorRebootWait: {
				return true;
		}
		}

		// Hides the indicator that start showed while the request was in flight.
		screenResident screenResident = GameManager.getScreenResident();
		if( screenResident != null ) {
			objectIndicator indicator = screenResident.getIndicator();
			if( indicator != null ) {
				indicator.setDisp(false);
			}
		}

		// 通信開放
		if(null != iNetReqHomes){
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetRankingData, iNetReqHomes._data.arena_event_data);
			if( null != iNetReqHomes._data.arenaRefData ) {
				sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetArenaData, iNetReqHomes._data.arenaRefData);
			}

			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetRaidEvent, iNetReqHomes._data.raid_event_data);
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetCommentData, iNetReqHomes._data.comment_data);
		}

		// Builds the initial category given to the constructor.
		createCategory();

		// 常設ログインボーナスチェック
		if(bLoginBonusEnable){
			// Creates the bonus object that the Login step waits on. If the limited bonus has no
			// Get entry, the bonus is cancelled here.
			if(null != iNetReqHomes._data.habitBonus){
				uiHabitObjectId_ = addObject(new objectTotalBonus(), "UI_04");
			// 期間限定が出現中境界を超えていない(isLimitedBonus(iNetReqHomes._data.limitedBonus))ならば
			}else if( null != iNetReqHomes._data.limitedBonus){
				if(isLimitedBonus(iNetReqHomes._data.limitedBonus)){
					uiLimitedObjectId_ = addObject(new objectLoginBonus(), "UI_04");
				}else{
					bLoginBonusEnable = false;
				}
			}

			// ログインボーナスがまだあるなら演出準備
			if(bLoginBonusEnable){
				// Fades the overlay to opaque white behind the bonus and shows the bonus layer and
				// its touch children.
				setBgEnable(true, new Color(1f, 1f, 1f, 1f), BG_COLOR_TIMER);
				
				Utility.setActiveFlagGameObject(objectBonus, true);
				Utility.setActiveFlagGameObjectInChildren(objectBgTouch, true);
			}
		}else {
			//　ログインボーナスが無いなら待たずにReady
			iStep = eStep.Ready;
		}

		// Shortcuts stay disabled until Ready re-enables them through bShortcutWaitEnable.
		sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetShortcutDisable);
		sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetAutoChangeShortcutWait);
		bShortcutWaitEnable = true;

		// false means readiness is done.
		return false;
	}

	/// <summary>
	/// ロード開始
	/// </summary>
	public override void start(){
		// 子要素追加

		// ホーム
		GameObject homeRoot = ResourceManager.getLoadedGameObject("UI_04");
		// bonusHome and objectBonus resolve to the same UI_04_bonus_Root object.
		mainHome = Utility.getGameObject(homeRoot, "UI_04_home-main_Root");
		bonusHome = Utility.getGameObject(homeRoot, "UI_04_bonus_Root");

		// ステージ
		GameObject mypage = ResourceManager.getLoadedGameObject("UI_03_mypage");
		GameObject bgRoot = Utility.getGameObject(mypage, "UI_03_bg_Root");
		GameObject bgTempl = Utility.getGameObject(bgRoot, "UI_03_bg");			// テンプレートからクローン作成
		objectBonus = Utility.getGameObject(homeRoot, "UI_04_bonus_Root");
		GameObject anchor = Utility.getGameObject(objectBonus, "Anchor");

		// The clone is named with a "_home" suffix, parented under the bonus Anchor without
		// changing its transform, and given depth 0.
		objectBg = Utility.cloneGameObject(bgTempl, bgTempl.name + "_home", true);
		Utility.setGameObjectHierarchyParentFixTransform(objectBg, anchor);
		Utility.setDepth(objectBg, 0);

		// Starts transparent and hidden, so the first fade begins from alpha 0.
		bgColor.a = 0f;
		Utility.setActiveFlagGameObject(objectBg, false);
		Utility.setActiveFlagGameObject(objectBonus, false);
		objectBgTouch = Utility.getGameObject(objectBonus, "taouch-button");


		
		screenResident screenResident = GameManager.getScreenResident();
		if( screenResident != null ) {
			objectIndicator indicator = screenResident.getIndicator();
			if( indicator != null ) {
				indicator.setDisp(true);
			}
		}

		// readywait and CanStartAsync both depend on this request finishing.
		iNetReqHomes = new INetReqHomes_getHomeData();
	}

	/// <summary>
	/// ロード待ち
	/// </summary>
	public override bool loadwait(){
		// ロードが完了するまで待って(ロードが終わったら初期化)

		if(!isLoadedScene("UI_04", "UI_04_home_Root")){
			return true;
		}

		object obj = sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.OldScreeAlive);
		if(null != obj){
			int iOldScreenAlive = (int)obj;
			if(iOldScreenAlive == 1){
				return true;
			}
		}

		// フリック可能距離設定
		SystemManager.SetSceneScreenSize( new string[] {"UI_04_home_Root/UI_04_home-main_Root/Camera/Anchor", "UI_04_home_Root/UI_04_bonus_Root/Camera/Anchor", "UI_04_home_Root/UI_04_gift_Root/Camera/Anchor"} );
		// The main and gift roots start hidden; createCategory and the Login step make the main
		// root visible again.
		GameObject RootMenu = Utility.getGameObject(ResourceManager.getLoadedGameObject("UI_04"), "UI_04_home-main_Root");
		RootMenu.SetActive(false);

		// プレゼントボックス
		GameObject RootPresent = Utility.getGameObject(ResourceManager.getLoadedGameObject("UI_04"), "UI_04_gift_Root");
		RootPresent.SetActive(false);

		return false;
	}

	/// <summary>
	/// ロード開始
	/// </summary>
	public override void load(){
		// Requests the scene that loadwait then polls.
		requestLoadScene("UI_04", "UI_04_home_Root", true);
  }

  public override void initialize(){
	}
	
	/// <summary>
	/// 開放
	/// </summary>
	public override void release(){
		// Kills the category and bonus objects, destroys the stage and sky copies and the
		// background clone, then releases every resource handle and clears the list.
		sendObjectDead(uiObjectId_);
		if(0 != uiHabitObjectId_){
			sendObjectDead(uiHabitObjectId_);
		}
		if(0 != uiLimitedObjectId_){
			sendObjectDead(uiLimitedObjectId_);
		}

		DebugLog.Print ("Release MyPage Home" , DebugLog.Category.ALL);
		
		if(null != pStage){
			foreach(GameObject obj in pStage){
				Utility.DestroyImmediate(obj);
			}
			pStage = null;
		}

		if(null != pSky){
		  foreach(GameObject obj in pSky){
			Utility.DestroyImmediate(obj);
		  }
		  pSky = null;	
		}
		if(null != objectBg){
			Utility.DestroyImmediate(objectBg);
		}
		
		pStage = null;
		pSky   = null;	
		objectBg = null;

		if(null != listResourceUniqueId){
			foreach(uint id in listResourceUniqueId){
				ResourceManager.release(id);
			}
		}

		listResourceUniqueId.Clear();
	}

	/// <summary>
	/// メッセージコールバック
	/// </summary>
	/// <returns>リターンデータ</returns>
	/// <param name="message">メッセージ</param>
	/// <param name="args">引数配列</param>
	protected override object messageCallback(object message, object[] args){
		// Routes messages by enum type. The parent's receive messages are forwarded to the parent,
		// the parent's send messages are handled here, dialog messages go to the current object,
		// and this screen's own enum is answered below.
		if(message is screenMyPage.eReceiveMessage){
			return sendMessage(iMyPageScreenId, message, args);
		}else if(message is screenMyPage.eSendMessage){
			switch((screenMyPage.eSendMessage)message){
			case screenMyPage.eSendMessage.ScreenId:{
					if(!Utility.typeCheck(args, typeof(uint))){
						DebugLog.PrintError("argument error" , DebugLog.Category.ALL);
					}else{
						// From here on iMyPageScreenId targets the parent for every sendMessage
						// call.
						iMyPageScreenId = (uint)args[0];
					}
				}return null;
			case screenMyPage.eSendMessage.Disp:{
					if(!Utility.typeCheck(args, typeof(bool))){
						DebugLog.PrintError("argument error" , DebugLog.Category.ALL);
					}else{
						setMainActive((bool)args[0]);
					}
				}return null;
			case screenMyPage.eSendMessage.CanStartAsync:{
					// True only once the home request exists and has ended.
					if(null == iNetReqHomes){
						return false;
					}
					if(iNetReqHomes.isEnd()){
						return true;
					}
				}return false;
			}
		}else if(message is objectUnitSpaceDialog.eSendMessage){
			// Space dialog messages go to the current category object, which is 0 for forwarding
			// categories.
			return sendMessageObject(uiObjectId_, message, args);
		}else if(message is objectItemSpaceDialog.eSendMessage){
			return sendMessageObject(uiObjectId_, message, args);
		}else if(message is objectEquipSpaceDialog.eSendMessage){
			return sendMessageObject(uiObjectId_, message, args);
    }else if (message is eReceiveMessage) {
      switch ((eReceiveMessage)message) {
      case eReceiveMessage.ChangeCategory:
        if (!Utility.typeCheck(args, typeof(eCategory))) {
          DebugLog.PrintError("argument error" , DebugLog.Category.ALL);
        } else {
          iNextCategory = (eCategory)args[0];
        }
        return null;
      case eReceiveMessage.GetResponce:
		  // Each data query returns null until the home request has ended.
		  if( null == iNetReqHomes || !iNetReqHomes.isEnd() ) return null;
          return iNetReqHomes._data;
      case eReceiveMessage.GetBannerList:
		  if( null == iNetReqHomes || !iNetReqHomes.isEnd() ) return null;
          return iNetReqHomes._data.banner_list;
      case eReceiveMessage.GetTeropList:
		  if( null == iNetReqHomes || !iNetReqHomes.isEnd() ) return null;
          return iNetReqHomes._data.terop_list;
      case eReceiveMessage.GetHabitBonusData:
		  if( null == iNetReqHomes || !iNetReqHomes.isEnd() ) return null;
          return iNetReqHomes._data.habitBonus;
      case eReceiveMessage.GetLimitedBonusData:
		  if( null == iNetReqHomes || !iNetReqHomes.isEnd() ) return null;
          return iNetReqHomes._data.limitedBonus;
      case eReceiveMessage.MainActive:
        if (!Utility.typeCheck(args, typeof(bool))) {
          DebugLog.PrintError("argument error" , DebugLog.Category.ALL);
        } else {
          setMainActive((bool)args[0]);
        }
        return null;
	  case eReceiveMessage.IsBgBusy:
		// Answers with ints 1 and 0 rather than a bool; endwait reads the parent's IsBgBusy reply
		// in the same form.
		if(isBgBusy()) return 1;
		return 0;
	  case eReceiveMessage.SetPresentNumber:
		if(!Utility.typeCheck(args, typeof(int))) {
			DebugLog.PrintError("argument error" , DebugLog.Category.ALL);
		} else {
			// Updates the cached response and also forwards the count to the parent.
			iNetReqHomes._data.present_num = (int)args[0];
			sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.SetPresentNum, (int)args[0]);
		}
		return null;
	  case eReceiveMessage.IsLoginBonus:
		if(bLoginBonusEnable) return 1;
		return 0;
      case eReceiveMessage.IsNoticeDialog:
		// True while a login bonus is pending or a notice screen is open, and always true during a
		// tutorial because of isEndNotice.
		if(bLoginBonusEnable) {
			return true;
		}
		if( !isEndNotice() ) {
			return true;
		}
		return false;
	  case eReceiveMessage.GetWallPaper:
		  // Unlike the other queries, this one checks only that the request exists, not that it
		  // has ended.
		  if( null == iNetReqHomes ) return null;
        return iNetReqHomes._data.wallpaper;
      case eReceiveMessage.IsHomeInputEnable:
        // Home input is allowed only in the Idle step.
        return eStep.Idle == iStep;
      }
    }
		return null;
	}
}
