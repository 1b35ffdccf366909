/*
 * Drives the friend menu top as a per-frame step machine. It animates in a title plate, a button
 * panel and, when friend requests are waiting, an apply icon; then it waits for a button, animates
 * them out and asks the owning screens to switch category. Whether requests exist is read once in
 * initialize and decides each show, animate and wait of the icon. sendButtonMessage records the
 * pressed button only during Wait, and messageCallback records close requests and reports End. Two
 * extra steps follow a web view and an invite object and return to Wait afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

//! @brief フレンドメニュー.
public class objectFriendTop : Base2DObject{
	// UIオブジェクト名.
	private enum EUiObject
	{
		/// <summary>
		/// Order must match szUiObjectName, since values index the managed objects; for example
		/// ApplyIcon = 6 picks "no_display".
		/// </summary>
		Plate = 0,
		Button,
		LabelTitle,
		LabelList,
		LabelApply,
		LabelSearch,
		ApplyIcon,Max
	};
	private static readonly string[] szUiObjectName =
	{
		"friend_title_plate",
		"friend_top_button",
		"friend_title_text",		
		"list_text",
		"apply_text",
		"search_text",
		"no_display",
		};

	// Animation name.
	private static string AnimationPlateIn = "UI_18_high_in";
	private static string AnimationPlateOut = "UI_18_high_out";
	private static string AnimationButtonIn = "UI_18_right_in";
	private static string AnimationButtonOut = "UI_18_right_out";

	//! @brief Button LocalId.
	private enum eButtonLocalId
	{
		/// <summary>
		/// BackButton is 1 and the rest count up, so FriendSearch is 4 and FriendShop is 5;
		/// sendButtonMessage casts iLocalId_ directly to this enum.
		/// </summary>
		BackButton = 1,						//!< 戻る
		FriendList,
		FriendApply,
		FriendSearch,
		FriendShop,							//!< フレンドショップ.
	};
	
	// 選んだボタン.
	private enum eSelectButton
	{
		None = 0,
		BackButton,
		FriendList,
		FriendApply,
		FriendSearch,
		FriendShop,
	};

	//! @brief ステップ
	private enum eStep
	{
		/// <summary>
		/// Up to End, the steps run in order through step_++ and direct jumps. WebViewWait and
		/// InviteWait come after End and are entered only by assignment.
		/// </summary>
		LoadInit = 0,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End	,
		WebViewWait,
		InviteWait,
	};

	private eStep step_; 							//!< Step.
	private eSelectButton selectButton_;			//!< 選択したボタン.
	private bool close_;
	/// <summary>
	/// True when the my page friend receive list had entries at initialize; it does not change
	/// afterwards.
	/// </summary>
	private bool isReceiveCount_;
	/// <summary>
	/// Object id returned by addObject for the invite object, checked through
	/// getScreen().isObjectAlive.
	/// </summary>
	private uint inviteWait_;
	private ResourceIdContainer resourceIdContainer_= new ResourceIdContainer();

	/**
	 * Initialize.
	 */
	public override void initialize()
	{
		base.initialize();

		MessageManager messageManager = SystemManager.getMessageManager();
		
		// UI取得.
		setupManageObjects(szUiObjectName);
		getManageGameObject((int)EUiObject.Plate).animation.playAutomatically = false;
		getManageGameObject((int)EUiObject.Button).animation.playAutomatically = false;

		// 全部消しておく.
		setActiveDefaultScreen(false);
		// setActiveDefaultScreen(false) runs while isReceiveCount_ is still false, so it leaves
		// the icon alone, and the icon is hidden explicitly below. The object itself stays active
		// from the start.
		setActiveFlag(true);

		// テキスト設定.
		getManageGameObject((int)EUiObject.LabelTitle).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 516);
		getManageGameObject((int)EUiObject.LabelList).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 517);
		getManageGameObject((int)EUiObject.LabelApply).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 518);
		getManageGameObject((int)EUiObject.LabelSearch).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 519);

		// 申請あり通知初期設定.
		setManageObjectVisible((int)EUiObject.ApplyIcon, false);
		// An empty list keeps the icon hidden; two waiting requests, for example, set
		// isReceiveCount_, which makes InInit show and animate the icon.
		var getList = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriendReceiveList) as List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive>;
		if(getList.Count > 0) {
			isReceiveCount_ = true;
		} else {
			isReceiveCount_ = false;
		}

		selectButton_ = eSelectButton.None;

		step_ = eStep.LoadInit;

	}

	/**
	 * Initialize.
	 */
	public override void _initialize()
	{
		// ヘルプデータ表示.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage,new object[] {SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 537)});

		// Help message 537 is sent to the my page screen before base initialization.
		base._initialize();
	}

	/**
	 * Update.
	 */
	public override void update()
	{
		base.update();
		switch( step_ ){
		case eStep.LoadInit:
			step_++;
			break;
			
		case eStep.Load:
			step_++;
			break;
			
		case eStep.InInit:
			// Shows the plate and buttons, plus the icon when requests exist, with their clips
			// stopped before the in clips start.
			setActiveDefaultScreen(true);

			playAnimation(EUiObject.Plate, AnimationPlateIn);
			playAnimation(EUiObject.Button, AnimationButtonIn);
			if(isReceiveCount()) {
				playAnimation(EUiObject.ApplyIcon, AnimationButtonIn);
			}
			step_++;
			break;
			
		case eStep.In:
			// Either in clip still playing holds the step.
			if(isPlayingAnimation(EUiObject.Plate, AnimationPlateIn)) {
				break;
			}
			if(isPlayingAnimation(EUiObject.Button, AnimationButtonIn)) {
				break;
			}
			if(isReceiveCount() && isPlayingAnimation(EUiObject.Button, AnimationButtonIn)) {
				break;
			}
			step_++;
			break;

		case eStep.WaitInit:

			// Wait needs no setup here, so the step moves straight on.
			step_ = eStep.Wait;
			break;
		case eStep.Wait:
			{
				// 終了指示が来たら抜ける.
				if( close_ == false )
				{
					// 終了しておらず、ボタン選択もしていなければ抜ける.
					if( selectButton_ == eSelectButton.None )
					{
						break;
					}
				}
			}

			// Leaves Wait once a choice is set or close_ arrives.
			step_ = eStep.OutInit;
			break;
			
		case eStep.OutInit:
			// The icon is hidden at once, so it is not seen during the out animation even when its
			// clip is started.
			setManageObjectVisible((int)EUiObject.ApplyIcon, false);

			playAnimation(EUiObject.Plate, AnimationPlateOut);
			playAnimation(EUiObject.Button, AnimationButtonOut);
			if(isReceiveCount()) {
				playAnimation(EUiObject.ApplyIcon, AnimationButtonOut);
			}
			step_ = eStep.Out;
			break;

		case eStep.Out:
			if(isPlayingAnimation(EUiObject.Plate, AnimationPlateOut)) {
				break;
			}
			if(isPlayingAnimation(EUiObject.Button, AnimationButtonOut)) {
				break;
			}
			if(isReceiveCount() && isPlayingAnimation(EUiObject.Button, AnimationButtonOut)) {
				break;
			}

			// 終了指示が来ていなければ.
			if( close_ == false ) {
				// ボタン選択を評価する.
				switch( selectButton_ ) {
				// BackButton returns the my page screen to Home, and the three friend choices
				// switch the friend screen's category. FriendShop sends nothing, and nothing is
				// sent when close_ is set.
				case eSelectButton.BackButton:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,new object[] {screenMyPage.eCategory.Home});
					break;
				case eSelectButton.FriendList:
					sendMessageScreen(screenFriend.eReceiveMessage.ChangeCategory,new object[] {screenFriend.eCategory.List});
					break;
				case eSelectButton.FriendApply:
					sendMessageScreen(screenFriend.eReceiveMessage.ChangeCategory,new object[] {screenFriend.eCategory.Apply});
					break;
				case eSelectButton.FriendSearch:
					sendMessageScreen(screenFriend.eReceiveMessage.ChangeCategory,new object[] {screenFriend.eCategory.Search});
					break;
				case eSelectButton.FriendShop:
					break;
				}
			}
			// Every path through Out ends at End, whatever was chosen.
			step_ = eStep.End;
			break;
		case eStep.End:
			setActiveFlag(false);
			break;
		case eStep.WebViewWait:		// WebViewウィンドウを介した終了待ち状態.
			// Looks for a GameObject named WebView. If it is gone, the shortcut is restored and
			// the menu returns to Wait.
			GameObject webViewGameObject = Utility.getGameObject(null, "WebView");
			if(null == webViewGameObject) {
				// 終わってしまった場合は見なかったことに.
				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[] {0});
				step_ = eStep.Wait;
			}
			else {
				WebMediatorMessage mediatorMessage = WebView.message;
				// A null message means nothing has arrived yet, and the view is polled again on
				// the next update.
				if(null != mediatorMessage) {
					// None acts only on a path starting with /close, and Jump always releases the
					// view. The two invite results create an objectFriendInvite that is
					// initialized at once, and its id is kept for InviteWait. Any other result
					// leaves step_ unchanged.
					GameManager.WebViewMessageResult webViewMessageResult = GameManager.setWebViewMessageJump(mediatorMessage);
					switch(webViewMessageResult) {
					case GameManager.WebViewMessageResult.None:		// 移動しない.
						if(mediatorMessage.path.StartsWith("/close")) {
							// 閉じる.
							WebView.release();
							sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[] {0});
							step_ = eStep.Wait;
						}
						break;
					case GameManager.WebViewMessageResult.Jump:		// 移動指示.
						WebView.release();
						sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[] {0});
						step_ = eStep.Wait;
						break;
					case GameManager.WebViewMessageResult.SNS:
						inviteWait_ = addObject(new objectFriendInvite(webViewMessageResult), string.Empty);
						initializeImmediate(inviteWait_);
						step_ = eStep.InviteWait;
						break;
					case GameManager.WebViewMessageResult.MobageInvite:
						inviteWait_ = addObject(new objectFriendInvite(webViewMessageResult), string.Empty);
						initializeImmediate(inviteWait_);
						step_ = eStep.InviteWait;
						break;
					}
				}
			}
			break;
		case eStep.InviteWait:	// 別モジュールの待ち受け状態.
			{
				// When isObjectAlive reports true for the stored id, the invitation instance is
				// released, the shortcut restored and the menu goes back to Wait.
				if(getScreen().isObjectAlive(inviteWait_)) {
					invitationSNS.instance.Release();
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[] {0});
					step_ = eStep.Wait;
				}
			}
			break;
		}
	}

	/**
	 * 描画直前に呼ばれます.
	 */
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	public override void prepareProg()
	{
		base.prepareProg();
	}

	/**
	 * 終了確認.
	 * @retval  true    // 終了してよい.
	 * @retval  false    // まだ動いてる.
	 */
	public override bool dead()
	{
		return base.dead();
	}

	/**
	 * 解放.
	 */
	public override void release()
	{
		// 念のためここでも消去.
		setActiveFlag(false);

		// リソース解放.
		resourceIdContainer_.ReleaseResourceAll();

		base.release();
	}

	/**
	 * @brief ボタンのメッセージを受け取る.
	 * 
	 * @param[in,out]  pParam	パラメータ.
	 * @retval  true    // 処理済み.
	 * @retval  false   // 未処理.
	 */
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only Wait accepts input. FriendShop is matched but leaves selectButton_ at None, so
		// pressing it does nothing. The system back key is consumed by returning true, while
		// friend buttons still go on to base.
		if(step_ == eStep.Wait) {
			// 待ち受け中のみ操作を受け付ける.
			if(pParam.iId_ == (int)eButtonUniqueId.Friend) {
				// フレンド画面のメニューの操作.
				switch((eButtonLocalId)pParam.iLocalId_) {
				// 戻る.
				case eButtonLocalId.BackButton:
					selectButton_ = eSelectButton.BackButton;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					break;
				case eButtonLocalId.FriendList:
					selectButton_ = eSelectButton.FriendList;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;
				case eButtonLocalId.FriendApply:
					selectButton_ = eSelectButton.FriendApply;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;
				case eButtonLocalId.FriendSearch:
					selectButton_ = eSelectButton.FriendSearch;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;
				case eButtonLocalId.FriendShop:
					break;
				}
			}
			else if(pParam.iId_ == (int)eButtonUniqueId.System) {
				switch((eButtonSystemLocalId)pParam.iLocalId_) {
				case eButtonSystemLocalId.Back:			// 戻る.
					selectButton_ = eSelectButton.BackButton;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
		}
		
		return base.sendButtonMessage(pParam);
	}

	/**
	 * メッセージ受信コールバック.
	 * @param[in] message   メッセージ.
	 * @param[in] args      パラメータ.
	 */
	public override object messageCallback(object message, object[] args)
	{
		// Close only sets close_ for update to act on; IsClose reports whether End has been
		// reached.
		if(message is screenFriend.eSendMessage) {
			switch((screenFriend.eSendMessage)message) {
			case screenFriend.eSendMessage.Close:
				close_ = true;
				return null;
			case screenFriend.eSendMessage.IsClose:
				// 終っていたらtrue.
				return(step_ == eStep.End);
			}
		}
		return base.messageCallback(message, args);
	}

	/**
	 * 申請情報があるか.
	 */
	private bool isReceiveCount() {
		return(isReceiveCount_);
	}

	/**
	 * デフォルト状態にする.
	 */
	private void setActiveDefaultScreen(bool flag)
	{
		// Shows or hides the plate and button objects and stops their clips. The apply icon is
		// shown and stopped only when requests exist, and it is not hidden here.
		Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Plate), flag);
		Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Button), flag);
		stopAnimation(EUiObject.Plate);
		stopAnimation(EUiObject.Button);
		if(isReceiveCount()) {
			// Show apply info.
			setManageObjectVisible((int)EUiObject.ApplyIcon, true);
			stopAnimation(EUiObject.ApplyIcon);
		}
	}

	/// Play animation.
	private void playAnimation(EUiObject eUiObject ,string animationName) 
	{
		// Same legacy Animation helpers as the search panel, indexed by this file's EUiObject.
		getManageGameObject((int)eUiObject).animation.Play(animationName);
	}
	private bool isPlayingAnimation(EUiObject eUiObject, string animationName) 
	{
		return getManageGameObject((int)eUiObject).animation.IsPlaying(animationName);
	}
	private void stopAnimation(EUiObject eUiObject)
	{
		getManageGameObject((int)eUiObject).animation.Stop();
	}
}
