/*
 * Opens a "Profile" screen on top of the my-page screen and drives the profile pages through a
 * phase machine, one step per update call. It waits for the screen to be ready, fetches profile
 * data for the player at the head of a short history, and then creates the close, top and
 * footprint page objects plus a footprint input object under the UI anchor. Each page runs an
 * In/Wait/Out cycle through UpdatePhase messages. The page changes when a page's Wait answer,
 * OpenProfile, OpenComment or ChangeUser sets a new target, and a user change loops back to the
 * fetch. Player IDs and title info are kept newest-first in two linked lists trimmed to
 * PLAYER_ID_MAX. A Close request sets close_, which the phases check on the way to EndInit.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------------------
// @brief プロフィールボタンを押したとき
//----------------------------------------------------------------------
/// プロフィールボタンを押したとき
public class objectProfile : Base2DObject
{
	#region enum

	/// <summary>
	/// Stored by SetNextScene and returned by GetNextScene; this class only holds the value and
	/// never acts on it.
	/// </summary>
	public enum NextScene
	{
		Close = 0
			,
		Record = 1 //!< レコード画面に遷移
	}

	/// オブジェクトの状態
	private enum Phase
	{
		ScreenInit = 0	//!< 画面の準備待ち
			,
		ProfileNetInit	//!< プロフィールネットワーク初期化

			,
		ProfileNet		//!< プロフィールネットワーク


			,
		ObjectRelease 	//!< プロフィールUIの破棄

			,
		ObjectInit 		//!< プロフィールUIの準備
			,
		InInit			//!< INの初期化
			,
		In				//!< IN
			,
		WaitInit		//!< Waitの初期化
			,
		Wait			//!< Wait
			,
		OutInit			//!< OUTの初期化
			,
		Out				//!< OUT
			,
		EndInit			//!< 終了処理
			,
		End				//!< 終了
	};

	public enum eReceiveMessage
	{
		OpenProfile = 0,		//!< プロフィールページを開く
		OpenComment = 1,		//!< 足跡ページを開く
		Close = 2,				//!< 閉じる
		IsClose = 3,			//!< 閉じきっているか

		GetProfileData = 4,		//!< プロフィールの取得

		GetProfileUserId = 5,	//!< プロフィールのプレイヤーIDを取得する

		SetNextScene = 6,		//!< 特定の要素が、閉じた後の遷移先を指定する
		GetNextScene = 7,		//!< 閉じた後の遷移先を取得

		ChangeFootprints = 8,		//!< 足跡データの変更
		ChangeFootprintsTelop = 9,	//!< 足跡テロップのデータ変更

		AnimIn = 10,			//!< オープンアニメーション
		AnimOut = 11,			//!< クローズアニメーション
		ChangeUser = 12,		//!< ユーザーの足跡を見る

		SetNickname = 13,		//!< ニックネーム設定
		GetNickname = 14,		//!< ニックネーム取得

		GetView = 15,			//!< 現在表示しているページ取得

		IsInputEnable = 16,		//!< 入力可能か
		SetInputEnable = 17,	//!< 入力可能、不可能化

		//! ユーザー称号情報取得
		GetUserTitleTimer = 18,			/// 引数なし  profileUserTitleTimer
		UpdateUserTitle = 19,	//!< ユーザ称号情報の更新

		// MypageTop の CharaData の情報
		GetTitleInfo = 20,
		SetTitleInfo = 21,
	};

	#endregion

	#region member assertion

	#region const

	/// playerIDを表示できる最大個数
	private const int PLAYER_ID_MAX = 2;
	#endregion

	#region private
	/// <summary>
	/// Replaced on every fetch in ProfileNetInit; its _data is what GetProfileData hands to the
	/// pages and what ChangeFootprintsTelop edits in place.
	/// </summary>
	private INetReqMenus_getProfileData profileNet_;

	/// <summary>
	/// Page object IDs filled in ObjectInit in the order close, top, footprints, with 0 meaning not
	/// created; ObjectId indexes this by the view's integer value, so the order must follow
	/// UIProfile.View.
	/// </summary>
	private uint[]		objectId_ = new uint[3];

	/// マイページの画面ID。
	private uint iMyPageScreenId_ = 0;

	/// <summary>
	/// ID of the registered Profile screen; release only requests its death when this is nonzero.
	/// </summary>
	private uint screenId_ = 0;

	/// 閉じた後の遷移先
	private NextScene nextScene_;

	/// UIのアンカー
	private GameObject anchorObject_;

	/// <summary>
	/// Advanced by update at most one step per call; End is terminal.
	/// </summary>
	private Phase phase_;

	/// <summary>
	/// Page now being run through the In/Wait/Out cycle.
	/// </summary>
	private UIProfile.View view_ = UIProfile.View.Close;

	/// <summary>
	/// Page shown before view_, passed to the In phases; In uses it with view_ to detect the end of
	/// a closing pass.
	/// </summary>
	private UIProfile.View oldView_ = UIProfile.View.Close;

	/// <summary>
	/// Target page; Wait leaves its loop once this differs from view_.
	/// </summary>
	private UIProfile.View nextView_ = UIProfile.View.Close;

	/// 閉じるか
	private bool close_ = false;

	/// ニックネーム
	private string nickname_ = "";

	/// 履歴の一番上に居るユーザーのプレイヤーID
	protected LinkedList<ulong>			playerIdList_ = new LinkedList<ulong>();

	/// ユーザーのプレイヤーID
	private ulong playerId
	{
		// Never empty after the constructor, because AddPlayerId always ends by leaving at least
		// one entry and the Out phase only removes the head when two or more remain.
		get { return playerIdList_.First.Value; }
	}

	/// 変更するプレイヤーID (これが 0 以上の値だと変更処理する)。
	private ulong changeUserPlayerId_ = 0;

	/// 履歴の一番上に居るユーザーの称号パック情報(表示はしないが、繰り返し表示で使いたいので)
	protected LinkedList<INetReqMypages_getSyncMypageData.STitleInfo>	titleInfoList_ = new LinkedList<INetReqMypages_getSyncMypageData.STitleInfo>();
	/// ユーザーの称号パック情報
	private INetReqMypages_getSyncMypageData.STitleInfo titleInfo
	{
		// Needs at least one entry, which the first successful fetch adds through AddTitleInfo;
		// SetTitleInfo also assumes an entry exists before replacing it.
		get { return titleInfoList_.First.Value; }
	}

	/// <summary>
	/// Rebuilt from profileNet_ after each successful fetch; null until then, and returned as is by
	/// GetUserTitleTimer.
	/// </summary>
	private profileUserTitleTimer	userTitleTimer_ = null;

	/// <summary>
	/// Kept only so subclasses can read it through GetSrcCategory.
	/// </summary>
	private screenMyPage.eCategory	srcCategory_ = screenMyPage.eCategory.Home;
	#endregion

	#endregion


	#region member methods
	/// コンストラクタ
	public objectProfile(ulong playerId, screenMyPage.eCategory srcCategory = screenMyPage.eCategory.Home)
	{
		// Seeds the history so playerId can be read when ProfileNetInit builds the first request.
		AddPlayerId(playerId);
		this.srcCategory_ = srcCategory;
	}

	/// 現在のページのオブジェクトID
	private uint ObjectId(UIProfile.View mode)
	{
		// Returns 0 while the slot for that page has not been created.
		return (objectId_[(int)mode]);
	}

	protected UIProfile.View GetView()
	{
		return (this.view_);
	}

	protected screenMyPage.eCategory GetSrcCategory()
	{
		return (this.srcCategory_);
	}


	//------------------------------------------------------------------
	/// @brief 初期化
	//------------------------------------------------------------------
	public override void initialize()
	{
		BaseScreen cScreen = new screenProfile();
		// The screen is registered first; ScreenInit then polls it with IsInit before any page
		// object is added.
		screenId_ = SystemManager.addScreen(ref cScreen, "Profile");

		phase_ = Phase.ScreenInit;

		// Paired with ResetAutoChangeShortcutWait in EndInit, so the shortcut auto-change stays
		// held for the whole life of this object.
		sendMessageScreen(screenMyPage.eReceiveMessage.SetAutoChangeShortcutWait);
	}


	//------------------------------------------------------------------
	/// @brief アップデート
	//------------------------------------------------------------------
	public override void update()
	{
		switch (phase_)
		{
			case Phase.ScreenInit:
				object cObj = BaseScreen.sendMessage(screenId_, screenProfile.eReceiveMessage.IsInit);
				// Any answer other than true, including null, is treated as not ready and polled
				// again on the next frame.
				if ((cObj is bool) && ( (bool)cObj ))
				{
					GameObject anchor = ResourceManager.getLoadedGameObject("UI_32");
					// Every page object is later added under this Camera/Anchor child.
					anchorObject_ = Utility.findChildObjectPath(anchor, new string[]{"Camera", "Anchor"});

					// A Close that arrives while the screen is still loading skips the fetch and
					// the page setup entirely.
					if (close_)
					{
						phase_ = Phase.EndInit;
					}
					else
					{
						phase_ = Phase.ProfileNetInit;
						view_ = UIProfile.View.Close;
						oldView_ = UIProfile.View.Close;
					}
				}
				break;
			case Phase.ProfileNetInit:
				GameManager.getScreenResident().getIndicator().setDisp(true);
				// The request is keyed by the current head of the history; the indicator stays
				// shown until isEnd.
				profileNet_ = new INetReqMenus_getProfileData(playerId);

				phase_ = Phase.ProfileNet;
				break;
			case Phase.ProfileNet:
				if (profileNet_.isEnd() == false)
				{
					break;
				}
				GameManager.getScreenResident().getIndicator().setDisp(false);
				if ((profileNet_.isError() == true) || (profileNet_.isCanceled() == true))
				{
					// With pages already built, which happens after a user change, the flow
					// returns to the Close view; In then sees an old view other than Close and a
					// current view of Close, and moves to EndInit.
					if (objectId_[0] != 0)
					{
						// ページ表示中なら Close ビューに戻してから終了する
						oldView_ = view_;
						view_ = UIProfile.View.Close;
						phase_ = Phase.InInit;
					}
					else
					{
						phase_ = Phase.EndInit;
					}
				}
				else if (close_)
				{
					phase_ = Phase.EndInit;
				}
				else
				{
					// The title info is pushed alongside the player ID, so the heads of both lists
					// describe the same user.
					AddTitleInfo(profileNet_._data.title_data);

					nickname_ = profileNet_._data.nickname;

					userTitleTimer_ = new profileUserTitleTimer();
					userTitleTimer_.init(profileNet_);

					phase_ = Phase.ObjectInit;
				}
				break;
			case Phase.ObjectRelease:
				// Destroys each created page and zeroes its slot so that ObjectInit builds them
				// again.
				for (int i = 0; i < objectId_.Length; i++)
				{
					if (objectId_[i] != 0)
					{
						getScreen().requestDeadObject(objectId_[i]);
						objectId_[i] = 0;
					}
				}
				phase_ = Phase.ObjectInit;
				break;
			case Phase.ObjectInit:
				if (close_)
				{
					phase_ = Phase.EndInit;
				}
				else
				{
					// Only the first pass creates objects; later passes keep them and send
					// ChangePlayerId so they reload from the new profile data. The input object's
					// ID is not stored, so it is reached only through broadcasts to all children.
					if (objectId_[0] == 0)
					{
						objectId_[0] = addObject(new objectProfileClose(), anchorObject_);
						objectId_[1] = addObject(new objectProfileTop(), anchorObject_);
						objectId_[2] = addObject(new objectProfileFootprints(), anchorObject_);
				
						addObject(new objectProfileFootprintInput(), anchorObject_);
					}
					else
					{
						sendMessageObjectChildren(UIProfile.Message.ChangePlayerId);
					}

					phase_ = Phase.InInit;
				}
				break;
			case Phase.InInit:
				// The entering page receives oldView_ so it knows which page it is replacing.
				sendMessageObject(ObjectId(view_), UIProfile.Message.UpdatePhase, UIProfile.ViewPhase.InInit, oldView_);

				phase_ = Phase.In;
				break;
			case Phase.In:
			{
				object obj = sendMessageObject(ObjectId(view_), UIProfile.Message.UpdatePhase, UIProfile.ViewPhase.In, oldView_);
				// Only an explicit false keeps In waiting; null or any other non-bool answer
				// counts as finished.
				if ((obj is bool) && (bool)obj == false)
				{
					break;
				}
				if ((oldView_ != UIProfile.View.Close) && (view_ == UIProfile.View.Close))
				{
					phase_ = Phase.EndInit;
				}
				else
				{
					phase_ = Phase.WaitInit;
				}
			}
				break;
			case Phase.WaitInit:
				sendMessageObject(ObjectId(view_), UIProfile.Message.UpdatePhase, UIProfile.ViewPhase.WaitInit);

				phase_ = Phase.Wait;
				break;
			case Phase.Wait:
				// A pending user change overrides whatever the page reports and forces an Out
				// toward Top.
				if (this.changeUserPlayerId_ != 0)
				{
					// 強制クローズする
					phase_ = Phase.OutInit;

					// ユーザー画面に戻す
					this.nextView_ = UIProfile.View.Top;
				}
				else
				{
					object obj = sendMessageObject(ObjectId(view_), UIProfile.Message.UpdatePhase, UIProfile.ViewPhase.Wait);

					// The page's answer is used only when no target is already pending; for
					// example, with view Top a Wait answer of Footprints sets nextView_ to
					// Footprints and starts OutInit.
					if (nextView_ == view_)
					{
						if (obj is UIProfile.View)
						{
							nextView_ = (UIProfile.View)obj;
						}
						if (nextView_ == view_)
						{
							break;
						}
					}
					// When closing and already on the Close view, the flow ends without running an
					// Out.
					if ((close_) && (view_ == UIProfile.View.Close))
					{
						phase_ = Phase.EndInit;
					}
					else
					{
						phase_ = Phase.OutInit;
					}
				}
				break;
			case Phase.OutInit:
				// OutInit receives the target page so the leaving page can choose its exit.
				sendMessageObject(ObjectId(view_), UIProfile.Message.UpdatePhase, UIProfile.ViewPhase.OutInit, nextView_);

				phase_ = Phase.Out;
				break;
			case Phase.Out:
			{
				{
					object obj = sendMessageObject(ObjectId(view_), UIProfile.Message.UpdatePhase, UIProfile.ViewPhase.Out, nextView_);
					if ((obj is bool) && (bool)obj == false)
					{
						break;
					}
				}

				oldView_ = view_;
                var playerIdChanged = false;
				if (!close_)
				{
					// A pending user change becomes the new head; otherwise closing with more than
					// one user in the history steps back to the previous user. For example, [C, A]
					// closing from Top becomes [A], and the profile is fetched again.
					if (this.changeUserPlayerId_ != 0)
					{
						AddPlayerId(this.changeUserPlayerId_);

                        playerIdChanged = true;
						this.changeUserPlayerId_ = 0;
					}
					else if ((nextView_ == UIProfile.View.Close) && (1 < playerIdList_.Count))
					{
						playerIdList_.RemoveFirst();
						titleInfoList_.RemoveFirst();

						playerIdChanged = true;
					}
				}

				// Any change of user goes back through the fetch and reopens on Top; otherwise the
				// target page becomes current and its In starts.
				if (playerIdChanged)
				{
					view_ = UIProfile.View.Top;
					nextView_ = UIProfile.View.Top;
					phase_ = Phase.ProfileNetInit;
				}
				else
				{
					view_ = nextView_;
					phase_ = Phase.InInit;
				}
				break;
            }
            case Phase.EndInit:
                // The shortcut wait is reset in the same step as the death request, so it is
                // released even if the pages never opened.
                CloseEnd();
                phase_ = Phase.End;
                sendMessageScreen(screenMyPage.eReceiveMessage.ResetAutoChangeShortcutWait);
                break;
            case Phase.End:
                break;
		}
	}


	//------------------------------------------------------------------
	/// @brief 破棄
	//------------------------------------------------------------------
	public override void release()
	{
		// 破棄
		if (screenId_ != 0)
		{
			// The screen's death is requested only if SystemManager still returns it.
			BaseScreen baseScreen = SystemManager.getScreen(screenId_);
			if (baseScreen != null)
			{
				baseScreen.requestDead();
			}
		}
	}


	//------------------------------------------------------------------
	/// @brief メッセージ処理
	//------------------------------------------------------------------
	public override object messageCallback(object message, object[] args)
	{
		if (message is eReceiveMessage)
		{
			switch ((eReceiveMessage)message)
			{
				case eReceiveMessage.OpenProfile:
					// These only set the target page; the Wait phase acts on it on a later frame.
					nextView_ = UIProfile.View.Top;
					return null;
				case eReceiveMessage.OpenComment:
					nextView_ = UIProfile.View.Footprints;
					return null;
				case eReceiveMessage.Close:
					// The pages are told first, and close_ is then picked up by whichever phase
					// runs next.
					sendMessageObjectChildren(UIProfile.Message.Close);
					close_ = true;
					return null;
				case eReceiveMessage.IsClose:
					{
						// Returns false if any page answers false, ignoring non-bool answers;
						// otherwise returns true only once the phase machine has reached End.
						Dictionary<uint, object> cObjectValueHash = sendMessageObjectChildren(UIProfile.Message.IsClose);
						foreach (KeyValuePair<uint, object> cPair in cObjectValueHash)
						{
							if ((cPair.Value is bool) && ((bool)cPair.Value == false))
							{
								return (false);
							}
						}
						return (phase_ == Phase.End);
					}
				case eReceiveMessage.GetProfileData:
					return (profileNet_._data);
				case eReceiveMessage.GetProfileUserId:
					return (this.playerId);
				case eReceiveMessage.SetNextScene:
					Utility.getParams(args, out nextScene_);
					return null;
				case eReceiveMessage.GetNextScene:
					return (nextScene_);
				case eReceiveMessage.ChangeFootprints:
					{
						List<INetReqMenus_getFootPrintData.SCommentList> commentList;
						// The arguments are forwarded to the pages only when they parse as a
						// comment list.
						if (Utility.getParams(args, out commentList))
						{
							sendMessageObjectChildren(UIProfile.Message.ChangeFootprints, args);
						}
					}
					return null;
				case eReceiveMessage.ChangeFootprintsTelop:
					{
						INetReqHomes_getHomeData.SComment comment;
						if (Utility.getParams(args, out comment))
						{
							// The cached profile data is updated before the broadcast, so pages
							// that read GetProfileData later see the new telop.
							profileNet_._data.comment_data = comment;
							sendMessageObjectChildren(UIProfile.Message.ChangeFootprintsTelop, args);
						}
					}
					return null;
				case eReceiveMessage.AnimIn:
					return (sendMessageObjectChildren(UIProfile.Message.AnimIn));
				case eReceiveMessage.AnimOut:
					return (sendMessageObjectChildren(UIProfile.Message.AnimOut));
				case eReceiveMessage.ChangeUser:
					{
						// A nonzero value is acted on in the Wait phase; asking for the user
						// already shown resets it to 0, which means no change.
						Utility.getParams(args, out this.changeUserPlayerId_);
						if (this.changeUserPlayerId_ == playerId)
						{
							// ユーザーが同じだったら、取り消す
							this.changeUserPlayerId_ = 0;
						}
					}
					return null;
				case eReceiveMessage.SetNickname:
					Utility.getParams(args, out this.nickname_);
					return null;
				case eReceiveMessage.GetNickname:
					{
						return this.nickname_;
					}
				case eReceiveMessage.GetView:
					{
						return (this.view_);
					}
				case eReceiveMessage.IsInputEnable:
					{
						// Returns the dictionary of the children's answers, not a single bool.
						return sendMessageObjectChildren(UIProfile.Message.IsInputEnable);
					}
				case eReceiveMessage.SetInputEnable:
					{
						sendMessageObjectChildren(UIProfile.Message.SetInputEnable, args);						
					}
					return null;
				case eReceiveMessage.GetUserTitleTimer:
					{
						return (userTitleTimer_);
					}
				case eReceiveMessage.GetTitleInfo:
					return (titleInfo);
				case eReceiveMessage.SetTitleInfo:
					// Replaces only the head entry; a null argument leaves the list unchanged, and
					// a badly typed argument is logged and falls through to the base handler.
					if (Utility.typeCheck(args, new System.Type[] { typeof(INetReqMypages_getSyncMypageData.STitleInfo) }) == false) {
						DebugLog.PrintError("argument error");
					} else {
						if ((INetReqMypages_getSyncMypageData.STitleInfo)args[0] != null) {
							titleInfoList_.RemoveFirst();
							titleInfoList_.AddFirst((INetReqMypages_getSyncMypageData.STitleInfo)args[0]);
						}
						return null;
					}
					break;
			}

		} else if (message is UnitIcon.eMessage) {
			// Icon messages tagged FootprintIcon go to the footprints page only; all others reach
			// the base handler.
			if (0 < args.Length) {
				if (args[0] is UIProfile.IconLocalMessage) {
					switch ((UIProfile.IconLocalMessage)args[0]) {
					case UIProfile.IconLocalMessage.FootprintIcon:
						return sendMessageObject(ObjectId(UIProfile.View.Footprints), message, args);
					}
				}
			}
		}

		return base.messageCallback(message, args);
	}

	/// @brief 終了処理
	public virtual void CloseEnd()
	{
		requestDead();
	}

	/// <summary>
	/// A known ID is moved to the head by dropping the entries in front of it, so [B, A] plus A
	/// gives [A]. An unknown ID is added after the trim, so [B, A] plus C gives [C, A].
	/// </summary>
	private void AddPlayerId(ulong id) {
		LinkedListNode<ulong> node;

		node = playerIdList_.Find(id);
		if (node != null) {
			while (playerIdList_.First != node) {
				playerIdList_.RemoveFirst();
			}
		} else {
			if (PLAYER_ID_MAX <= playerIdList_.Count) {
				while (PLAYER_ID_MAX <= playerIdList_.Count) {
					playerIdList_.RemoveFirst();
				}
			}
			playerIdList_.AddFirst(id);
		}
	}

	/// <summary>
	/// Follows the same rules as AddPlayerId, matching entries with the default equality of
	/// STitleInfo.
	/// </summary>
	private void AddTitleInfo(INetReqMypages_getSyncMypageData.STitleInfo info) {
		LinkedListNode<INetReqMypages_getSyncMypageData.STitleInfo> node;

		node = titleInfoList_.Find(info);
		if (node != null) {
			while (titleInfoList_.First != node) {
				titleInfoList_.RemoveFirst();
			}
		} else {
			if (PLAYER_ID_MAX <= titleInfoList_.Count) {
				while (PLAYER_ID_MAX <= titleInfoList_.Count) {
					titleInfoList_.RemoveFirst();
				}
			}
			titleInfoList_.AddFirst(info);
		}
	}

	#endregion

	#region classes
	/// <summary>
	/// Page object for the Close view; around the profile's opening and closing, it switches the
	/// parameter plate and the shortcut menu on the my-page screen.
	/// </summary>
	public class objectProfileClose : Base2DObject
	{
		/// ショートカット表示の変更が必要か
		private	bool				shortcutControl_;

		// これから復元する値
		private bool				shortcutOldAnim_;
		private bool				shortcutOldActive_;

		private UIProfile.View view_ = UIProfile.View.Close;

		/// メッセージ関数
		public override object messageCallback(object message, object[] args)
		{
			if (message is UIProfile.Message)
			{
				switch ((UIProfile.Message)message)
				{
					// args[0] is cast to int first, so the phase must arrive as a boxed enum or
					// int.
					case UIProfile.Message.UpdatePhase: return UpdatePhase((UIProfile.ViewPhase)(int)args[0], args);
					case UIProfile.Message.Close:
						// Makes Wait answer Top instead of Close, which lets the parent's Wait
						// leave its loop while close_ is set.
						view_ = UIProfile.View.Top;
						return null;
				}

			}


			return base.messageCallback(message, args);
		}

		private object UpdatePhase(UIProfile.ViewPhase phase, object[] args)
		{
			switch (phase)
			{
				case UIProfile.ViewPhase.InInit:
					// アニメーションを開始、フッター情報を非表示
					sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);
					// ショートカットをメニュー表示
					if(this.shortcutControl_) {
						// The shortcut is animated out again only if this object was the one that
						// brought it in.
						sendMessageScreen(screenMyPage.eReceiveMessage.ShortcutOutAnim);
					}
					break;
				case UIProfile.ViewPhase.In:
					return (true);
				case UIProfile.ViewPhase.WaitInit:
					break;
				case UIProfile.ViewPhase.Wait:
					// Keeps the parent waiting on this page until a Close message changes view_.
					return (view_);
				case UIProfile.ViewPhase.OutInit:
					{
						// アニメーションを開始、フッター情報を表示
						sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, false);
						// ショートカットをひっこめる
						object obj = sendMessageScreen(screenMyPage.eReceiveMessage.IsShortcutActive);
						// A missing answer is treated as visible and animated in, so no shortcut
						// control is taken.
						if ((obj is bool)) {
							shortcutOldActive_ = (bool)obj;
						} else {
							shortcutOldActive_ = true;
						}
						obj = sendMessageScreen(screenMyPage.eReceiveMessage.IsShortcutAnimIn);
						if ((obj is bool)) {
							shortcutOldAnim_ = (bool)obj;
						} else {
							shortcutOldAnim_ = true;
						}
						// If the shortcut was inactive or not animated in, it is activated, its
						// buttons are backed up and disabled, and its in animation is played.
						if(!this.shortcutOldActive_ || !this.shortcutOldAnim_) {
							// 非表示なので表示する
							shortcutControl_ = true;
							// 表示OKにする
							sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, true);
							// ボタン押下を無効にする
							this.setEnableShorcutButton(false);
							// 引っ込むアニメーションを開始
							sendMessageScreen(screenMyPage.eReceiveMessage.ShortcutInAnim);
						} else {
							shortcutControl_ = false;
						}
					}
					break;
				case UIProfile.ViewPhase.Out:
					{
						// Out keeps returning false while the parameter plate, or a shortcut this
						// object controls, is still animating; the shortcut buttons are then
						// re-enabled.
						object obj = sendMessageScreen(screenMyPage.eReceiveMessage.IsAnimationParameterPlaying);
						if ((obj is bool) && ((bool)obj == true))
						{
							return (false);
						}
						if(this.shortcutControl_) {
							obj = sendMessageScreen(screenMyPage.eReceiveMessage.IsShortcutAnimPlaying);
							if ((obj is bool) && ((bool)obj == true))
							{
								return (false);
							}
						}

						// ショートカットのボタン押下を有効に戻す
						sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);

						return (true);
					}
			}

			return (null);
		}

		/// <summary>
		/// True restores the shortcut state saved by the false branch; only false is passed here.
		/// </summary>
		private void setEnableShorcutButton(bool flag)
		{
			if (flag == true)
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
			}
			else
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
			}
		}
	}
	#endregion
}
