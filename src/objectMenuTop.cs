/*
 * Shows the menu's top page of buttons, fills their labels from message data, and plays its own in
 * and out animations alongside the title's. update runs a step machine one step per call. After
 * the in animations finish, it waits in Wait for a button, then plays the out animations and asks
 * the menu or my-page screen to switch category based on the choice. Some buttons instead open a
 * web view, an SDK dialog or an external page. Those move step_ to extra wait steps that return to
 * Wait when the web view is gone or closed, the invite object dies, or a dismiss callback runs.
 */
using System;
using UnityEngine;

/// <summary>
/// 抜けTOP
/// </summary>
public class objectMenuTop : Base2DObject
{
	/// <summary>
	/// アニメーションリソース.
	/// </summary>
	private const string IN_ANIM = "UI_19_top_in";
	/// <summary>
	/// Both clips play on topAnim_; initialize also uses the in clip to park the animation at frame
	/// zero.
	/// </summary>
	private const string OUT_ANIM = "UI_19_top_out";

	/// <summary>
	/// UIオブジェクト.
	/// </summary>
	private enum EUiObject
	{
		/// <summary>
		/// Indices into szUiObjectName, whose order must match; MenuTop is the animated root rather
		/// than a button and has no label entry.
		/// </summary>
		Player = 0,
		Info,
		Option,
		
		BookChara,
		BookEquip,
		BookItem,

		Code,
		HelpPage,
		Credit,
		
		Support,
		
		MenuTop,

		/// <summary>
		/// Equals the 11 names in szUiObjectName.
		/// </summary>
		Max,
	}

	/// <summary>
	/// Links a button object to the child name of its label and to the message id shown there; the
	/// enums are stored as int for the lookups in initialize.
	/// </summary>
	private struct LabelData
	{
	public LabelData(EUiObject obj, string label, mypageMessage.ELabels text)
		{
			obj_ = (int)obj;
			label_ = label;
			text_ = (int)text;
		}

		public int obj_;
		public string label_;
		public int text_;
	}

	/// <summary>
	/// ステップ
	/// </summary>
	private enum eStep
	{
		LoadInit = 0,
		Load,

		InInit,
		In,		// アニメーション中.

		WaitInit,
		Wait,	// ユーザー命令待ち.

		OutInit,
		Out,			// 終了アニメーション中.

		End,

		/// <summary>
		/// Side steps entered from sendButtonMessage during Wait; each returns to Wait, not End.
		/// </summary>
		WebViewWait,	// ウェブビュー待ち.
		InviteWait,	// お友達を招待.
		MobageSupportWait, // サポート待ち.
		MobageCommunityWait, // コミュニティサイト待ち.
	};

	/// <summary>
	/// ボタン
	/// </summary>
	private static readonly string[] szUiObjectName =
	{
		"button_player",
		"button_jouhou",
		"button_settei",

		"button_art",
		"button_item",
		"button_unit",

		"button_code",
		"button_help",
		"button_credit",

		"button_otoiawase",
		
		"button_menutop",
	};

	/// <summary>
	/// One entry per button except MenuTop; initialize writes each message text into the named
	/// child label.
	/// </summary>
	private static readonly LabelData[] szLabelObjectName =
	{
		new LabelData(EUiObject.Player, "Label", mypageMessage.ELabels.MENU_TOP_PLAYER),
		new LabelData(EUiObject.Info, "jouhou", mypageMessage.ELabels.MENU_TOP_INFO),
		new LabelData(EUiObject.Option, "Label", mypageMessage.ELabels.MENU_TOP_OPTION),
		
		new LabelData(EUiObject.BookChara, "Label", mypageMessage.ELabels.MENU_TOP_BOOK_CHARA),
		new LabelData(EUiObject.BookEquip, "Label", mypageMessage.ELabels.MENU_TOP_BOOK_EQUIP),
		new LabelData(EUiObject.BookItem, "Label", mypageMessage.ELabels.MENU_TOP_BOOK_ITEM),
		
		new LabelData(EUiObject.Code, "Label", mypageMessage.ELabels.MENU_TOP_CODE),
		new LabelData(EUiObject.HelpPage, "Label", mypageMessage.ELabels.MENU_TOP_HELP_PAGE),
		new LabelData(EUiObject.Credit, "Label", mypageMessage.ELabels.MENU_TOP_CREDIT),
		
		new LabelData(EUiObject.Support, "Label", mypageMessage.ELabels.MENU_TOP_SUPPORT),
	};
		
	/// <summary>
	/// sendButtonMessage acts only while this equals Wait.
	/// </summary>
	eStep step_;
	/// <summary>
	/// The choice that ends Wait; None keeps waiting.
	/// </summary>
	screenMenu.eButtonLocalId selectButton_;

	/// <summary>
	/// Animation on the MenuTop object that plays the page's own in and out clips.
	/// </summary>
	Animation topAnim_;

	// screenMenuからの命令によるCloseか否か.
	bool close_;

	/// <summary>
	/// Object id returned by addObject for the invite object; InviteWait polls it with
	/// isObjectAlive.
	/// </summary>
	uint inviteWait_;

	//--------------------------------------------------------------------------------
	/*!
		@breif	初期化.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void initialize()
	{
		base.initialize();

		// メッセージデータ取得.
		MessageManager msgmng = SystemManager.getMessageManager();
		
		setupManageObjects(szUiObjectName);

		// Autoplay is turned off before activation so the clip does not start by itself; the in
		// clip is then held at its first frame until InInit plays it.
		topAnim_ = getManageGameObject((int)EUiObject.MenuTop).animation;
		topAnim_.playAutomatically = false;
		
		setActiveFlag(true);
		
		Utility.setAnimZeroFrame(topAnim_, IN_ANIM);

		// メニュー右のタイトル.
		sendMessageScreen(objectMenu.eReceiveMessage.SetTitleText, msgmng.getMessage(EResourceMessage.START_AUTO, 550));
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, msgmng.getMessage(EResourceMessage.START_AUTO, 562));


		// Finds each label by child name under its button and sets its text from message id text_.
		for(int i0 = 0 ; i0 < szLabelObjectName.Length ; ++i0)
		{
			GameObject go = Utility.getGameObject( getManageGameObject(szLabelObjectName[i0].obj_) , szLabelObjectName[i0].label_ );
			go.GetComponent<UILabel>().text = msgmng.getMessage(EResourceMessage.START_AUTO , szLabelObjectName[i0].text_);
		}

		// ステップ初期化.
		step_ = eStep.LoadInit;

		sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutDisable, screenMyPage.eShortcut.Profile);
	}
	
	//--------------------------------------------------------------------------------
	/*!
		@breif	2次初期化.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void _initialize()
	{
		base._initialize();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	更新.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void update()
	{
		base.update();

		// ここに更新系を記述.

		switch(step_)
		{
			// ロード開始.
			case eStep.LoadInit:
			{
				// 今は何もロードしません.
				step_ = eStep.Load;
			}
			break;
			
			// ロード中.
			case eStep.Load:
			{
				step_ = eStep.InInit;
			}
			break;
			
			// Inアニメーション初期化.
			case eStep.InInit:
			{
				sendMessageScreen(objectMenu.eReceiveMessage.TitleIn);
				
				topAnim_.Play(IN_ANIM);
				step_ = eStep.In;
			}
			break;
			
			// Inアニメーション中.
			case eStep.In:
			{
				// In waits until both the title animation and the top clip have stopped.
				if((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
					break;
					
				if(topAnim_.isPlaying)
					break;
					
				// ここでアニメーション終了を待つ.
				// 終了したらWaitへ.
				
				step_ = eStep.WaitInit;
			}
			break;
			
			
			// メニューTOP選択待ち初期化.
			case eStep.WaitInit:
			{
				step_ = eStep.Wait;
			}
			break;
			
			// メニューTOP選択待ち.
			case eStep.Wait:
			{
				// A Close request from the menu screen leaves Wait without a selection.
				if(close_ == false)
				{
					// ボタンを押したら抜ける.
					if(selectButton_ == screenMenu.eButtonLocalId.None)
						break;
				}
				
				step_ = eStep.OutInit;
			}
			break;
			
			
			// Outアニメーション初期化.
			case eStep.OutInit:
			{
				sendMessageScreen(objectMenu.eReceiveMessage.TitleOut);
				
				topAnim_.Play(OUT_ANIM);
				step_ = eStep.Out;
			}
			break;
			
			// Outアニメーション中.
			case eStep.Out:
			{
				// Out likewise waits for both animations before choosing where to go.
				if((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
					break;
					
				if(topAnim_.isPlaying)
					break;
				
				// ここでアニメーション終了を待つ.
				// 終了したらEndへ.
				step_ = eStep.End;

				// After a Close request no category change is sent; the step stays at End for
				// IsClose.
				if(close_ == false)
				{
					switch(selectButton_)
					{
					// Back leaves for the my-page Home category; each other listed choice maps to
					// the menu category of the same name.
					case screenMenu.eButtonLocalId.Back:
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
						break;
					case screenMenu.eButtonLocalId.PlayerInfo:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.PlayerInfo);
						break;
					case screenMenu.eButtonLocalId.NewInfo:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.NewInfo);
						break;
					case screenMenu.eButtonLocalId.Option:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Option);
						break;
					case screenMenu.eButtonLocalId.CharaBook:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.CharaBook);
						break;
					case screenMenu.eButtonLocalId.EquipBook:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.EquipBook);
						break;
					case screenMenu.eButtonLocalId.ItemBook:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.ItemBook);
						break;
					case screenMenu.eButtonLocalId.Code:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Code);
						break;
					case screenMenu.eButtonLocalId.Help:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Help);
						break;
					case screenMenu.eButtonLocalId.Credit:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Credit);
						break;
					case screenMenu.eButtonLocalId.OpDemo:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.OpDemo);
						break;
					case screenMenu.eButtonLocalId.Support:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Support);
						break;
					
					// Any unmapped value clears the selection and replays the in animations.
					default:
						{
							selectButton_ = screenMenu.eButtonLocalId.None;
							
							step_ = eStep.InInit;
						}
						break;
					}
				}
			}
			break;
			
			// 終了.
			case eStep.End:
			break;
			
			// ウェブビュー待ち.
			case eStep.WebViewWait:
			{
				// The web view is looked up by object name on every call; once it is gone,
				// shortcuts are restored and input is accepted again.
				GameObject wv = Utility.getGameObject( null, "WebView" );
				if(wv == null)
				{
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
					step_ = eStep.Wait;
				}
				else
				{
					// A pending web view message goes to setWebViewMessageJump, and its result
					// decides what happens next.
					WebMediatorMessage message = WebView.message;
					if (message != null)
					{
						var wvMsgRes = GameManager.setWebViewMessageJump(message);
						switch (wvMsgRes) {
						case GameManager.WebViewMessageResult.None:
							// Without a jump, only a path starting with /close releases the web
							// view; other messages keep this step waiting.
							if( message.path.StartsWith("/close") )
							{
								WebView.release();
								sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
								step_ = eStep.Wait;
							}
							break;
						// A jump also releases the web view and returns to Wait.
						case GameManager.WebViewMessageResult.Jump:
							WebView.release();
							sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
							step_ = eStep.Wait;
							break;
						case GameManager.WebViewMessageResult.SNS:
						case GameManager.WebViewMessageResult.MobageInvite:
							//お友達を紹介
							inviteWait_ = addObject( new objectFriendInvite(wvMsgRes),string.Empty);
							initializeImmediate(inviteWait_);
							step_ = eStep.InviteWait;
							break;
						}
					}
				}
			}
			break;

			// お友達を招待中.
			case eStep.InviteWait:
			{
				// Once the invite object is no longer alive, the invitation singleton is released
				// and shortcuts are restored.
				if(getScreen().isObjectAlive(inviteWait_))
					break;
				invitationSNS.instance.Release();
				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
				step_ = eStep.Wait;
			}
			break;

			// サポート中.
			case eStep.MobageSupportWait:
			{
			}
			// Nothing happens here; the EndMobageSupport dismiss callback sets step_ back to Wait.
			break;

			// コミュニティ中.
			case eStep.MobageCommunityWait:
			{
			}
			// Nothing happens here; the EndMobageCommunity dismiss callback sets step_ back to
			// Wait.
			break;
		}
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	描画前処理.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	実行前処理.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void prepareProg()
	{
		base.prepareProg();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	消滅前処理.

		@param[in]	なし
		
		@retval	true 消滅可.
	 */
	//--------------------------------------------------------------------------------
	public override bool dead()
	{
		return base.dead();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	解放.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void release()
	{
		setActiveFlag(false);
		
		base.release();
	}

	//-------------------------------------------------------------------
	/*!
	@breif	ボタンメッセージ送信.

	@param[in]	pParam パラメータ.
	
	@retval	true 送信完了.
*/
	//-------------------------------------------------------------------
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only Wait handles input; in any other step everything goes to the base handler.
		if(step_ == eStep.Wait)
		{
			if(pParam.iId_ == (int)eButtonUniqueId.Menu)
			{
				screenMenu.eButtonLocalId localId = (screenMenu.eButtonLocalId)pParam.iLocalId_;
				switch(localId)
				{
				// Each handled menu button returns true so the base handler never sees it; plain
				// choices store selectButton_ and leave the out animation to update.
				case screenMenu.eButtonLocalId.Back:
					selectButton_ = screenMenu.eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				case screenMenu.eButtonLocalId.PlayerInfo:
					selectButton_ = screenMenu.eButtonLocalId.PlayerInfo;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.NewInfo:
					// Web view buttons back up and disable the shortcuts, then enter WebViewWait;
					// selectButton_ stays None, so no out animation runs.
					WebView.create("https://game-server.example/Server/v13010/Webviews/playingGuide",true,0,0,0,0);
					sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
					step_ = eStep.WebViewWait;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.Option:
					selectButton_ = screenMenu.eButtonLocalId.Option;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.CharaBook:
					selectButton_ = screenMenu.eButtonLocalId.CharaBook;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.EquipBook:
					selectButton_ = screenMenu.eButtonLocalId.EquipBook;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.ItemBook:
					selectButton_ = screenMenu.eButtonLocalId.ItemBook;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.Code:
					WebView.create("https://game-server.example/Server/v13010/Webviews/mobageTakeover",true,0,0,0,0);
					sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
					step_ = eStep.WebViewWait;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.Help:
					WebView.create("https://game-server.example/Server/v13010/Webviews/help",true,0,0,0,0);
					sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
					step_ = eStep.WebViewWait;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.Credit:
					WebView.create("https://game-server.example/Server/v13010/Webviews/credit",true,0,0,0,0);
					sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
					step_ = eStep.WebViewWait;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case screenMenu.eButtonLocalId.OpDemo:
					return true;
				case screenMenu.eButtonLocalId.Support:
					// Opens the SDK FAQ document and stays in MobageSupportWait until its dismiss
					// callback runs.
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					step_ = eStep.MobageSupportWait;
					GameManager.openMobageDocument(DialogCompleteCallBackLib.mobageSDKOpenMode.FAQ, new DialogCompleteCallBackLib.onDismiss(EndMobageSupport));
					return true;
				case screenMenu.eButtonLocalId.Mobage:
					// Opens the SDK community screen and stays in MobageCommunityWait until its
					// dismiss callback runs.
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					step_ = eStep.MobageCommunityWait;
					GameManager.openMobageShowCommunityUI(new DialogCompleteCallBackLib.onDismiss(EndMobageCommunity));
					return true;
				case screenMenu.eButtonLocalId.PrivacyPolicy:
					// Opens an external page while the step stays at Wait.
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					GameManager.OpenURL("http://mbga.jp/_pf_privacy_policy?app_id=YOUR_APP_ID");
					return true;
				}
			}
			else if(pParam.iId_ == (int)eButtonUniqueId.System)
			{
				// System Back plays the cancel sound and selects Back, just like the menu Back
				// button.
				eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
				if(localId == eButtonSystemLocalId.Back)
				{
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					selectButton_ = screenMenu.eButtonLocalId.Back;
					return true;
				}
			}
		}
		return   base.sendButtonMessage(pParam);
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	他クラスからのメッセージ送信用関数.

		@param[in]	msg		メッセージ.usage.
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override object messageCallback(object message, object[] args)
	{
		// Close only sets close_, which Wait and Out read; IsClose reports whether End has been
		// reached.
		if(message is screenMenu.eSendMessage)
		{
			switch((screenMenu.eSendMessage)message)
			{
			// 閉じる.
			case screenMenu.eSendMessage.Close:
				{
					close_ = true;
					return null;
				}
				
			// 終了判定.
			case screenMenu.eSendMessage.IsClose:
				{
					return step_ == eStep.End;
				}
			}
		}
		
		return base.messageCallback(message, args);
	}

	/// <summary>
	/// Dismiss callback for the FAQ document; returning to Wait lets buttons work again.
	/// </summary>
	private void EndMobageSupport()
	{
		step_ = eStep.Wait;
	}
	/// <summary>
	/// Dismiss callback for the community screen; returning to Wait lets buttons work again.
	/// </summary>
	private void EndMobageCommunity()
	{
		step_ = eStep.Wait;
	}
}
