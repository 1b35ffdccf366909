/*
 * Shows the detail card for another player and runs a step-based state machine in update() that
 * opens, loads, animates, waits for input and closes it. messageCallback opens the card by setting
 * open_, detailType_ and playerId_; the Close step then sees open_ and requests the player's
 * comment from the server. After that, SetUserData fills the labels and icons, SetActiveObject
 * picks the button set for the type, and the in animation plays. Button presses reach
 * sendButtonMessage, which records selectButton_ for the Wait step to act on. Request, dissolve
 * and favorite changes go to the server, and the results are written back into the screen's friend
 * lists through sendMessageScreen.
 */
using Debug = UnityEngine.Debug;
using System;
using System.Collections.Generic;
using UnityEngine;
using eScreen = GameManager.eScreen;

using MessageId = mypageMessage.ELabels;
using MessageMgr = SystemManager;

/// <summary>
/// A managed 2D object whose child UI objects are looked up by EUiObject index. All flow is driven
/// by step_, and it opens and closes again and again rather than being created per use.
/// </summary>
public class objectFriendDetail : Base2DObject
{
	////////////////////////////////////////////////////////////////
	// Define
	////////////////////////////////////////////////////////////////
	/** 最大装備数 */
	const int		EQUIP_MAX	=2;
	/** 詳細ボタン識別 */
	const int		BUTTON_ID_DETAIL	=16;
	/** システムボタン識別 */
	const int		BUTTON_ID_SYSTEM	=1;
	/** UI明示オブジェクト */
	public enum EUiObject
	{
		/// <summary>
		/// Each value's position indexes szUiObjectName through setupManageObjects, so both lists
		/// must keep the same order. The code computes ItemIcon + i for the second icon, so
		/// ItemIcon_2 must follow ItemIcon. Max has no name entry.
		/// </summary>
		FriendShinsei,
		FriendDetail,
		TitleNoNeed,
		Title,
		TitleText,
		BackButton,
		WindowTop,
		Window,
		RequestButton,
		NotRequestButton,
		DissolveButton,
		FavoriteOnButton,
		FavoriteOffButton,
		ButtonTop,
		LvText,
		NicknameText,
		IdText,
		LoginYearText,
		EquipText,
		EquipText_2,
		LeaderSkillText,
		CommentText,
		LeaderIcon,
		ItemIcon,
		ItemIcon_2,
		IconLock,
		UserTitleIcon,
		UserTitleName,
		friend_profile,
		friend_profile_center,
		friend_profile1,
		Max
	}//enum EUiObject


	/** ボタン識別 */
	private enum eButtonLocalId
	{
		/// <summary>
		/// Values arrive as button local ids. None is written in WaitInit so that Wait does not act
		/// on a press from an earlier visit.
		/// </summary>
		None = 0,
		Request,
		NotRequest,
		Back,
		Dissolve,
		FavoriteOn,
		FavoriteOff,
		Profile,
	}

	/** アニメ */
	enum Anim
	{
		/// <summary>
		/// In (0) and Out (1) index the two-entry clip arrays in ANIM_TBL.
		/// </summary>
		In,			// 入場
		Out,		// 退場
	}
	
	/// <summary>
	/// Names of the managed child objects, in the same order as EUiObject;
	/// getManageGameObject((int)EUiObject.X) resolves through this list.
	/// </summary>
	static readonly string[] szUiObjectName = new string[]
	{
		"friend_shinsei",
		"friend_detail",
		"result_plate_01",
		"detail_title_plate",
		"detail_title_text",
		"detail_back",
		"friend_shinsei_win",
		"friend_shinsei_window_01",
		"friend_shinsei_ok_button",
		"friend_shinsei_no_button",
		"friend_dissolve",
		"friend_favorite",
		"friend_favorite_dissolve",
		"friend_detail_button",
		"friend_shinsei_lv_count_text",
		"friend_shinsei_player_mame_text",
		"friend_shinsei_id_count_text",
		"friend_shinsei_login_01_text",
		"friend_shinsei_sohbi_text",
		"friend_shinsei_sohbi_text_1",
		"friend_shinsei_dancho_skill_01_text",
		"friend_shinsei_comment_01_text",
		"friend_shinsei_chara_obj",
		"friend_shinsei_item_obj",
		"friend_shinsei_item_obj_1",
		"icon-lock",
		"friend_degree_icon",
		"friend_shinsei_player_degree",
		"friend_profile",
		"friend_profile_center",
		"friend_profile1",
	};
	
	/** アニメテーブル */
	static readonly Dictionary<EUiObject, string[]> ANIM_TBL = new Dictionary<EUiObject, string[]>()
	{
		{ EUiObject.WindowTop,	new string[] {"result_in",	"result_out"	 } },
		{ EUiObject.Title,		new string[] {"UI_18_high_in",		"UI_18_high_out"}},
		{ EUiObject.ButtonTop,	new string[] {"UI_18_right_in",		"UI_18_right_out"}},
	};

	/// <summary>
	/// Chosen by the open message: OpenRequest gives LookOnly, OpenUnFriend gives Request and
	/// OpenFriend gives DissolveFavorite. SetUserData and SetActiveObject both switch on it.
	/// </summary>
	private enum Type : int
	{
		LookOnly,		// 見るだけ
		Request,		// 申込み
		DissolveFavorite,// 解散とお気に入り
	}

	/// <summary>
	/// Handled in messageCallback; screenFriend's Close and IsClose messages are translated into
	/// Close and IsClose here.
	/// </summary>
	public enum eReceiveMessage
	{
		OpenUnFriend,
		OpenRequest,
		OpenFriend,
		Close,
		IsClose,
		SetTitleText,
		NoTitle,
	};

	/// <summary>
	/// Snapshot of the player fields the card displays, taken from one player record.
	/// </summary>
	private class UserData
	{
		public INetReqMypages_getAsyncMypageData.SUnit leader;
		public INetReqMypages_getAsyncMypageData.SEquip[] equip;
		public UInt64 playerId;
		public int playerLv;
		public string nickname;
		public DateTime loginDate;
		public INetReqMypages_getSyncMypageData.STitleInfo title_data;

		/// <summary>
		/// Copies the fields one by one; last_login_time is turned into a DateTime with
		/// Utility.dateTimeFromUnixTimeStamp.
		/// </summary>
		public UserData(INetReqMypages_getSyncMypageData.SPlayerRef player)
		{
			leader = player.leader_unit_data;
			equip = player.leader_unit_equip_list;
			playerId = player.player_id;
			playerLv = player.lv;
			nickname = player.nickname;
			loginDate = Utility.dateTimeFromUnixTimeStamp(player.last_login_time);
			title_data = player.title_data;
		}
	}

	////////////////////////////////////////////////////////////////
	/** ステップ */
	private enum eStep
	{
		/// <summary>
		/// Each XInit step does one-time setup and moves to X, which polls until its condition
		/// holds. Close is the idle state and Wait is the interactive state.
		/// </summary>
		CloseInit = 0,	// クローズ初期化
		Close,			// 完了
		LoadInit,		// ロード初期化
		Load,			// ロード
		InInit,			// イン初期化
		In,				// イン
		WaitInit,		// 待機初期化
		Wait,			// 待機	
		PreProfileInit,	// プロフィール初期化
		PreProfile,		// プロフィール
		ProfileInit,	// プロフィール初期化
		Profile,		// プロフィール
		DissolveConfirmInit,	// 解散確認
		DissolveConfirm,		// 解散確認
		RequestInit,	// 申請初期化
		Request,		// 申請
		DissolveInit,	// 解散初期化
		Dissolve,		// 解散
		FavoriteInit,	// お気に入り初期化
		Favorite,		// お気に入り
		DialogInit,		// ダイアログ
		Dialog,			// ダイアログ
		OutInit,		// アウト
		Out,			// アウト
		End,			// 完了
	}
	////////////////////////////////////////////////////////////////

	////////////////////////////////////////////////////////////////
	// Variable
	////////////////////////////////////////////////////////////////
	/** アニメオブジェクトリスト */
	private Dictionary<EUiObject, UnityEngine.Animation> animList_ = new Dictionary<EUiObject, UnityEngine.Animation>(); 

	/// <summary>
	/// Read and written only by update(), apart from the checks in sendButtonMessage and IsClose.
	/// </summary>
	private eStep	step_;
	/// <summary>
	/// Where Dialog goes after the OK dialog is closed; every place that sets it uses OutInit.
	/// </summary>
	private eStep	dialogNextStep_;
	/// <summary>
	/// Message text for the next DialogInit, set just before stepping there.
	/// </summary>
	private string	dialogText_;

	/// <summary>
	/// True while the card should be open. Set by the open messages; cleared by Back/NotRequest,
	/// the system back button, the Close message, a failed load and OutInit.
	/// </summary>
	private bool open_;
	private UserData data_;
	private Type detailType_;
	private UInt64 playerId_;
	/// <summary>
	/// Favorite state when the card was filled; on close, a difference from isFavorite_ triggers
	/// the favorite request.
	/// </summary>
	bool isFavoriteFirst_;
	bool isFavorite_;
	/// <summary>
	/// Written by sendButtonMessage only while step_ is Wait, and read by the Wait step on the next
	/// update.
	/// </summary>
	eButtonLocalId selectButton_;
	private UIButton dissolveButton_;				// 解散ボタン

	/** ダイアログ */
	private CommonDialog.Mediator	dialogMediator_;

	/** ユニットアイコン */
	private UnitIcon unitIcon_;
	/// <summary>
	/// Equipment icons, one per slot, created once in initialize and reused on every open.
	/// </summary>
	UnitIcon[] itemIcon_ = new UnitIcon[EQUIP_MAX];

	INetReqFriends_sendRequest netReqRequest_;
	INetReqFriends_setFavorite netReqFavorite_;
	INetReqFriends_unLink netReqDissolve_;
	bool noTitle_;

	/** アイテム画像ハンドル */
	private uint[] itemIconTexture_ = new uint[EQUIP_MAX];
	/** ユニット画像ハンドル */
	private uint unitIconTexture_ = 0;
	/** プロフィールオブジェクト */
	uint profileObject_;

	/// <summary>
	/// Comment request for the shown player; SetUserData reads its getText after Load finishes.
	/// </summary>
	INetReqMenus_getComment netReq_;
	////////////////////////////////////////////////////////////////
	
	////////////////////////////////////////////////////////////////
	// システム関数
	////////////////////////////////////////////////////////////////
	
	/*
	 * 初期化
	 */
	public override void initialize()
	{
		base.initialize();
		
		// Binds the child objects by name; it must run before any getManageGameObject call below.
		setupManageObjects(szUiObjectName);

		{
			// アニメオブジェクト
			foreach (var anim in ANIM_TBL)
			{
				// Only the three objects listed in ANIM_TBL get an entry, so PlayAnimIn,
				// PlayAnimOut and IsEndAnim touch just those.
				animList_[anim.Key] = getManageGameObject((int)anim.Key).animation;
				
				// 自動再生を無効
				animList_[anim.Key].playAutomatically = false;
			}
		}

		// Kept so the favorite toggles can enable or disable the dissolve button without looking
		// it up again.
		dissolveButton_ = getManageGameObject((int)EUiObject.DissolveButton).GetComponent<UIButton>();

		// The card stays hidden until InInit, which sets the flag back to true.
		setActiveFlag(false);
		
		// 表示しないものはそのように設定しておく
		setManageObjectVisible((int)EUiObject.FriendShinsei, true);
		setManageObjectVisible((int)EUiObject.FriendDetail, true);
		// Action buttons and profile buttons start hidden; SetActiveObject shows the right set for
		// each type.
		setManageObjectVisible((int)EUiObject.TitleNoNeed, false);
		setManageObjectVisible((int)EUiObject.Title, true);
		setManageObjectVisible((int)EUiObject.TitleText, true);
		setManageObjectVisible((int)EUiObject.Window, true);
		setManageObjectVisible((int)EUiObject.BackButton, false);
		setManageObjectVisible((int)EUiObject.RequestButton, false);
		setManageObjectVisible((int)EUiObject.NotRequestButton, false);
		setManageObjectVisible((int)EUiObject.DissolveButton, false);
		setManageObjectVisible((int)EUiObject.FavoriteOnButton, false);
		setManageObjectVisible((int)EUiObject.FavoriteOffButton, false);
		setManageObjectVisible((int)EUiObject.friend_profile, false);
		setManageObjectVisible((int)EUiObject.friend_profile_center, false);
		setManageObjectVisible((int)EUiObject.friend_profile1, false);

		// Each equipment icon is parented to ItemIcon + i, so i = 1 uses ItemIcon_2.
		for (int i = 0; i < itemIcon_.Length; i++)
		{
			itemIcon_[i] = new UnitIcon();
			itemIcon_[i].parentObject = getManageGameObject((int)EUiObject.ItemIcon + i);
			itemIcon_[i].setDepthVal(100);
			itemIcon_[i].SetCategory(DataList.eCategory.Equip, false);
			itemIcon_[i].SetUpperText(string.Empty);
			itemIcon_[i].SetUnderText(string.Empty);
			// Scale equals the parent widget's width on all axes; for example, a width of 80 gives
			// a scale of (80, 80, 80).
			itemIcon_[i].setScale(UnityEngine.Vector3.one * (float)getManageGameObject((int)EUiObject.ItemIcon + i).GetComponent<UIWidget>().width);
			initializeImmediate(addObject(itemIcon_[i], string.Empty));
		}

		unitIcon_ = new UnitIcon();
		unitIcon_.parentObject = getManageGameObject((int)EUiObject.LeaderIcon);
		unitIcon_.setDepthVal(100);
		unitIcon_.setScale(UnityEngine.Vector3.one * (float)getManageGameObject((int)EUiObject.LeaderIcon).GetComponent<UIWidget>().width);
		// The leader icon is built the same way, parented to LeaderIcon.
		initializeImmediate(addObject(unitIcon_, string.Empty));

		open_ = false;

		// Starts idle; nothing happens until an open message sets open_.
		step_ = eStep.CloseInit;
	}
	
	/*
	 * 初期化リトライ
	 */
	public override void _initialize()
	{
		base._initialize();
	}
	
	/*
	 * 更新
	 */
	public override void update()
	{
		base.update();

		// The do-while runs the switch again whenever a case changes step_, so chained steps
		// finish in one frame. For example, Close with open_ true goes to LoadInit and then Load
		// in the same update. The loop stops when a pass leaves step_ unchanged.
		var step = step_;
		do
		{

		step = step_;
		switch (step_)
		{
		case eStep.CloseInit:
			step_ = eStep.Close;
			break;
		case eStep.Close:
			// Stays idle until an open message sets open_.
			if (open_)
			{
				step_ = eStep.LoadInit;
			}
			break;
			
		case eStep.LoadInit:
			// The player id is sent as its decimal string.
			netReq_ = new INetReqMenus_getComment(playerId_.ToString());
			GameManager.getScreenResident().getIndicator().setDisp(true);
			step_ = eStep.Load;
			break;
		case eStep.Load:
			if (!netReq_.isEnd())
			{
				break;
			}

			// Indicator
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// On failure the card was never shown, so it goes back to CloseInit with no out
			// animation; clearing open_ stops Close from retrying at once.
			if (netReq_.isError() || netReq_.isCanceled())
			{
				open_ = false;
				step_ = eStep.CloseInit;
				break;
			}

			// ステップ遷移
			step_ = eStep.InInit;
			break;

		// イン
		case eStep.InInit:
			// SetUserData runs first because, for DissolveFavorite, it sets isFavorite_, which
			// SetActiveObject reads to choose the favorite buttons.
			SetUserData();
			SetActiveObject();
			// Activation comes before PlayAnimIn; IsEndAnim skips inactive objects, so animations
			// on a hidden card would not be waited on.
			setActiveFlag(true);
			PlayAnimIn();
			step_ = eStep.In;
			break;
			
		case eStep.In:
			if (!IsEndAnim()) { break; }
			step_ = eStep.WaitInit;
			break;
			
		// 待機
		case eStep.WaitInit:
			// Clears any press left over, so Wait starts with no selection.
			selectButton_ = eButtonLocalId.None;
			step_ = eStep.Wait;
			break;
			
		case eStep.Wait:
			if (open_)
			{
				switch (selectButton_)
				{
				case eButtonLocalId.Request:
					// If the screen already holds a pending request to this player, a message is
					// shown and the card closes instead of sending a duplicate request.
					var sWaitFriendApply = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriendRequest, playerId_) as INetReqMypages_getAsyncMypageData.SWaitFriendApply;
					if (sWaitFriendApply != null)
					{
						dialogText_ = getMessage(mypageMessage.ELabels.FRIEND_SENDREQ_NG_ALREADY);
						dialogNextStep_ = eStep.OutInit;
						step_ = eStep.DialogInit;
						break;
					}
					// Likewise, if the player is already a friend, a message is shown and the card
					// closes.
					var friend = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriend, playerId_) as INetReqMypages_getAsyncMypageData.CFriend;
					if (friend != null)
					{
						dialogText_ = getMessage(mypageMessage.ELabels.FRIEND_RMREQ_NG_APPROVED);
						dialogNextStep_ = eStep.OutInit;
						step_ = eStep.DialogInit;
						break;
					}
					step_ = eStep.RequestInit;
					break;
				case eButtonLocalId.NotRequest:		// だめよ
				case eButtonLocalId.Back:			// もどる
					// Only clears open_; on the next update, Wait's else branch chooses
					// FavoriteInit or OutInit.
					open_ = false;
					break;
				case eButtonLocalId.Dissolve:		// 解散
					// Dissolving first asks for confirmation in a dialog.
					step_ = eStep.DissolveConfirmInit;
					break;
				case eButtonLocalId.FavoriteOn:		// お気に入り
					// Favorite changes are only local here; the server call happens once, on
					// close, and only if the final value differs from isFavoriteFirst_. Dissolve
					// is disabled while the player is a favorite.
					isFavorite_ = true;
					setManageObjectVisible((int)EUiObject.FavoriteOnButton, false);
					setManageObjectVisible((int)EUiObject.FavoriteOffButton, true);
					setManageObjectVisible((int)EUiObject.IconLock, true);
					dissolveButton_.isEnabled = false;
					break;
				case eButtonLocalId.FavoriteOff:	// お気に入りはずす
					isFavorite_ = false;
					setManageObjectVisible((int)EUiObject.FavoriteOnButton, true);
					setManageObjectVisible((int)EUiObject.FavoriteOffButton, false);
					setManageObjectVisible((int)EUiObject.IconLock, false);
					dissolveButton_.isEnabled = true;
					break;
				case eButtonLocalId.Profile:
					step_ = eStep.PreProfileInit;
					break;
				}
			}
			else
			{
				// お気に入りが変更されていたら
				if (isFavorite_ != isFavoriteFirst_)
				{
					step_ = eStep.FavoriteInit;
				}
				// 通常終了
				else
				{
					step_ = eStep.OutInit;
				}
			}
			break;

		// プロフィール
		case eStep.PreProfileInit:
			// The card animates out and is hidden before the profile object is created on top of
			// it.
			PlayAnimOut();
			step_ = eStep.PreProfile;
			break;

		case eStep.PreProfile:
            if (!IsEndAnim()) { break; }
			setActiveFlag(false);
			step_ = eStep.ProfileInit;
			break;

		case eStep.ProfileInit:
			// The handle is kept so Profile can poll whether the object is alive and so Close can
			// forward to it.
			profileObject_ = addObject(new objectProfile(playerId_, screenMyPage.eCategory.None));
			sendMessageObject(profileObject_, objectProfile.eReceiveMessage.OpenProfile);
			step_ = eStep.Profile;
			break;

		case eStep.Profile:
			// Waits until the profile object is gone. If open_ was cleared meanwhile, the card
			// stays closed; otherwise it re-enters through InInit, which refills from the comment
			// already loaded with no new request.
			if (getScreen().isObjectAlive(profileObject_))
			{
				break;
			}
			if (!open_)
			{
				step_ = eStep.CloseInit;
				break;
			}
			step_ = eStep.InInit;
			break;

		// 解散確認
		case eStep.DissolveConfirmInit:
		{
			// Confirmation dialog with the NO label as button 0 and the YES label as button 1;
			// button 1 is colored red and index 0 is passed to setBackButton.
			CommonDialog dialog = new CommonDialog();
			addObject(dialog);
			dialogMediator_ = dialog.getMediator();
			dialogMediator_.setupDialog(CommonDialog.Small, getMessage(mypageMessage.ELabels.FRIEND_DISSOLVE_CONFIRM), false, false, getMessage(mypageMessage.ELabels.NO_BUTTON), getMessage(mypageMessage.ELabels.YES_BUTTON));
			dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
			dialogMediator_.setToneDown(true);
			dialogMediator_.setBackButton(0);
			step_ = eStep.DissolveConfirm;
			break;
		}
		case eStep.DissolveConfirm:
			if (!dialogMediator_.resultFix)	{ break; }
			// Only result 1 (YES) dissolves. Any other result returns to WaitInit, which also
			// clears selectButton_ so Dissolve is not chosen again.
			if (dialogMediator_.result == 1)
			{
				step_ = eStep.DissolveInit;
				break;
			}
			step_ = eStep.WaitInit;
			break;

		// 申請
		case eStep.RequestInit:
			// Sends the friend request for playerId_ and shows the busy indicator until it ends.
			netReqRequest_ = new INetReqFriends_sendRequest(playerId_);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			step_ = eStep.Request;
			break;
		case eStep.Request:
			if (!netReqRequest_.isEnd())
			{
				break;
			}

			// Indicator
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// A failed or canceled request just closes the card.
			if (netReqRequest_.isError() || netReqRequest_.isCanceled())
			{
				step_ = eStep.OutInit;
				break;
			}

			// Result values other than OK and NG_FULL close the card.
			switch (netReqRequest_._data.eResult)
			{
			case INetReqFriends_sendRequest.RESULT.OK:
				step_ = eStep.OutInit;
				break;
			case INetReqFriends_sendRequest.RESULT.NG_FULL:
				dialogText_ = getMessage(mypageMessage.ELabels.FRIEND_ACCEPT_NG_FULL_MINE);
				dialogNextStep_ = eStep.OutInit;
				step_ = eStep.DialogInit;
				break;
			default:
				step_ = eStep.OutInit;
				break;
			}

			// フレンドリスト設定
			if (netReqRequest_._data.friendList != null)
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendList, netReqRequest_._data.friendList);
			}
			// フレンド申請リスト設定
			if (netReqRequest_._data.friendApplyList != null)
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendApplyList, netReqRequest_._data.friendApplyList);
			}
			// フレンド承認リスト設定
			if (netReqRequest_._data.friendReceiveList != null)
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendReceiveList, netReqRequest_._data.friendReceiveList);
			}
			break;

		// 解散
		case eStep.DissolveInit:
			// Removes the friend link for playerId_, with the busy indicator shown meanwhile.
			netReqDissolve_ = new INetReqFriends_unLink(playerId_);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			step_ = eStep.Dissolve;
			break;
		case eStep.Dissolve:
			if (!netReqDissolve_.isEnd())
			{
				break;
			}

			// Indicator
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if (netReqDissolve_.isError() || netReqDissolve_.isCanceled())
			{
				step_ = eStep.OutInit;
				break;
			}

			switch (netReqDissolve_._data.eResult)
			{
			case INetReqFriends_unLink.RESULT.OK:
				// On success, the first entry in the screen's friend list with this player id is
				// removed, and the list is sent back so the screen's copy matches the server.
				var friendList = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriendList) as List<INetReqMypages_getAsyncMypageData.CFriend>;
				for (int i = 0; i < friendList.Count; i++)
				{
					if (friendList[i].friend.player_id == playerId_)
					{
						friendList.RemoveAt(i);
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendList, friendList);
						break;
					}
				}
				step_ = eStep.OutInit;
				break;
			// The server refused because of a time restriction; its message is shown before the
			// card closes.
			case INetReqFriends_unLink.RESULT.NG_MUST_NOT_DELETE_TIME:
				dialogText_ = getMessage(mypageMessage.ELabels.FRIEND_DELETE_NG_MUST_NOT_DELETE_TIME);
				dialogNextStep_ = eStep.OutInit;
				step_ = eStep.DialogInit;
				break;
			default:
				step_ = eStep.OutInit;
				break;
			}
			// サポーターリスト設定
			if (netReqDissolve_._data.supporterList != null)
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.SetSupporterList, netReqDissolve_._data.supporterList);
			}
			break;

		// お気に入り
		case eStep.FavoriteInit:
			// Reached only from Wait after open_ is cleared and the favorite flag changed; it
			// sends the final value.
			netReqFavorite_ = new INetReqFriends_setFavorite(playerId_, isFavorite_);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			step_ = eStep.Favorite;
			break;
		case eStep.Favorite:
			if (!netReqFavorite_.isEnd())
			{
				break;
			}

			// Indicator
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if (netReqFavorite_.isError() || netReqFavorite_.isCanceled())
			{
				step_ = eStep.OutInit;
				break;
			}

			// Mirrors the new favorite flag into the screen's cached friend record as 1 or 0.
			var friend2 = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriend, playerId_) as INetReqMypages_getAsyncMypageData.CFriend;
			if (friend2 != null)
			{
				friend2.is_favorite = isFavorite_ ? 1 : 0;
				sendMessageScreen(screenMyPage.eReceiveMessage.UpdateFriend, friend2);
			}

			step_ = eStep.OutInit;
			break;

		// ダイアログ
		case eStep.DialogInit:
		{
			// Plain message dialog with a single OK button at index 0.
			CommonDialog dialog = new CommonDialog();
			addObject(dialog);
			dialogMediator_ = dialog.getMediator();
			dialogMediator_.setupDialog(CommonDialog.Small, dialogText_, false, false, getMessage(mypageMessage.ELabels.OK_BUTTON));
			dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
			dialogMediator_.setToneDown(true);
			dialogMediator_.setBackButton(0);
			step_ = eStep.DissolveConfirm;
			step_ = eStep.Dialog;
			break;
		}
		case eStep.Dialog:
			if (!dialogMediator_.resultFix)	{ break; }
			// Any result counts, since there is only one button.
			step_ = dialogNextStep_;
			break;
			
		// アウト
		case eStep.OutInit:
			// Clearing open_ here keeps Close from reopening the card after the out animation.
			open_ = false;
			PlayAnimOut();
			step_ = eStep.Out;
			break;
		case eStep.Out:
            if (!IsEndAnim()) { break; }
			
			// Hidden only after the out animation ends, then back to idle.
			setActiveFlag(false);
			step_ = eStep.CloseInit;
			break;
		}

		} while (step_ != step);
	}

	/*
	 * 描画前処理
	 */
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	/*
	 * 進行
	 */
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	/*
	 * 破棄チェック
	 * @return bool true=破棄完了 false=破棄中
	 */
	public override bool dead()
	{
		return base.dead();
	}

	/*
	 * 解放（即時）
	 */
	public override void release()
	{
		// Frees the texture handles loaded by LoadItemTexture and LoadUnitTexture; a zero handle
		// means nothing was loaded.
		foreach (uint itemIconTexture in itemIconTexture_)
		{
			if (itemIconTexture != 0)
			{
				ResourceManager.release(itemIconTexture, true);
			}
		}
		if (unitIconTexture_ != 0)
		{
			ResourceManager.release(unitIconTexture_, true);
		}
		setActiveFlag(false);

		base.release();
	}

	/*
	 * ボタンメッセージ送信.
	 */
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Presses are acted on only in the Wait step; at any other step they go to the base class.
		if (step_ == eStep.Wait)
		{
			if (pParam.iId_ == BUTTON_ID_DETAIL)
			{
				// The choice is stored for the next update's Wait step; this method only plays the
				// sound.
				selectButton_ = (eButtonLocalId)pParam.iLocalId_;
				switch (selectButton_)
				{
				case eButtonLocalId.NotRequest:
				case eButtonLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					break;
				case eButtonLocalId.Request:
				case eButtonLocalId.Dissolve:
				case eButtonLocalId.FavoriteOn:
				case eButtonLocalId.FavoriteOff:
				case eButtonLocalId.Profile:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;
				}
			}
			else if (pParam.iId_ == BUTTON_ID_SYSTEM)
			{
				// The system back button closes the card like Back and returns true, so the base
				// handler does not also get it.
				eButtonSystemLocalId eSysLocalId = (eButtonSystemLocalId)pParam.iLocalId_;
				if (eSysLocalId == eButtonSystemLocalId.Back)
				{
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					open_ = false;
					return true;
				}
			}
		}
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// メッセージコールバック
	/// </summary>
	public override object messageCallback(object message, params object[] args)
	{
		// Maps the friend screen's close messages onto this object's own messages so the switch
		// below handles both.
		if (message is screenFriend.eSendMessage)
		{
			switch ((screenFriend.eSendMessage)message)
			{
			case screenFriend.eSendMessage.Close:
				message = eReceiveMessage.Close;
				break;
			case screenFriend.eSendMessage.IsClose:
				message = eReceiveMessage.IsClose;
				break;
			}
		}

		if (message is eReceiveMessage)
		{
			switch ((eReceiveMessage)message)
			{
			// フレンド申請
			case eReceiveMessage.OpenUnFriend:
			{
				// Only this open path passes a full player record, because SetUserData does not
				// fetch data for the Request type.
				INetReqMypages_getSyncMypageData.SPlayerRef temp;
				if (Utility.getParams(args, out temp))
				{
					data_ = new UserData(temp);
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				Vector3 titlePos = getManageGameObject((int)EUiObject.TitleText).transform.localPosition;
				// The title text is shifted to a different x for this type: -96 here, against -215
				// for the other two opens.
				titlePos.x = -96f;
				getManageGameObject((int)EUiObject.TitleText).transform.localPosition = titlePos;
				open_ = true;
				detailType_ = Type.Request;
				playerId_ = data_.playerId;
				getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.FRIEND_TOP_APPLY);
				return null;
			}
			// 申請中
			case eReceiveMessage.OpenRequest:
				// Only the player id is passed; data_ is cleared and rebuilt in SetUserData from
				// the screen's pending request.
				if (!Utility.getParams(args, out playerId_))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				Vector3 requestTitlePos = getManageGameObject((int)EUiObject.TitleText).transform.localPosition;
				requestTitlePos.x = -215;
				getManageGameObject((int)EUiObject.TitleText).transform.localPosition = requestTitlePos;
				open_ = true;
				data_ = null;
				detailType_ = Type.LookOnly;
				getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.FRIEND_DETAIL_TITLE);
				return null;
			// フレンド
			case eReceiveMessage.OpenFriend:
				// Only the player id is passed; SetUserData looks up the friend record and its
				// favorite flag.
				if (!Utility.getParams(args, out playerId_))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				Vector3 friendTitlePos = getManageGameObject((int)EUiObject.TitleText).transform.localPosition;
				friendTitlePos.x = -215;
				getManageGameObject((int)EUiObject.TitleText).transform.localPosition = friendTitlePos;
				open_ = true;
				data_ = null;
				detailType_ = Type.DissolveFavorite;
				getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.FRIEND_DETAIL_TITLE);
				return null;
			// 破棄
			case eReceiveMessage.Close:
				// Also closes the profile object if one is open, then lets the state machine close
				// the card.
				sendMessageObject(profileObject_, objectProfile.eReceiveMessage.Close);
				open_ = false;
				return null;
			case eReceiveMessage.IsClose:
				// True only when the card is not wanted open and the state machine is idle, that
				// is after any out animation has finished.
				if (open_)
				{
					return false;
				}
				switch (step_)
				{
				case eStep.CloseInit:
				case eStep.Close:
					return true;
				default:
					return false;
				}
			// タイトル変更
			case eReceiveMessage.SetTitleText:
				string text;
				if (!Utility.getParams(args, out text))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = text;
				return null;
			case eReceiveMessage.NoTitle:
				bool value;
				if (!Utility.getParams(args, out value))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				// Passing true hides the title plate; passing false shows it.
				setManageObjectVisible((int)EUiObject.Title, value == false);
				return null;
			}
		}
		return base.messageCallback(message, args);
	}

	/// <summary>
	/// Fills data_ for the current type, then writes every label and icon; it relies on netReq_
	/// having finished in Load.
	/// </summary>
	void SetUserData()
	{
		switch (detailType_)
		{
		// 見るだけ
		case Type.LookOnly:
			// 現在申し込み中のみの通信。先に行われている時点でユーザーデータにきている
			var waitApply = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriendRequest, playerId_) as INetReqMypages_getAsyncMypageData.SWaitFriend;
			data_ = new UserData(waitApply.player);
			isFavorite_ = isFavoriteFirst_ = false;
			break;
		// 申し込み
		case Type.Request:
			isFavorite_ = isFavoriteFirst_ = false;
			break;
		// 解散とお気に入り
		case Type.DissolveFavorite:
			// フレンド状態確認
			var friend = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriend, playerId_) as INetReqMypages_getAsyncMypageData.CFriend;
			// For DissolveFavorite, the player record and initial favorite state come from the
			// screen's friend entry.
			data_ = new UserData(friend.friend);
			isFavorite_ = isFavoriteFirst_ = friend.is_favorite != 0;
			break;
		}

		getManageGameObject((int)EUiObject.LvText).GetComponent<UILabel>().text = data_.playerLv.ToString();
		getManageGameObject((int)EUiObject.NicknameText).GetComponent<UILabel>().text = data_.nickname;
		// The id is zero-padded to nine digits; for example, 12345 shows as 000012345.
		getManageGameObject((int)EUiObject.IdText).GetComponent<UILabel>().text = data_.playerId.ToString("000000000");
		getManageGameObject((int)EUiObject.LoginYearText).GetComponent<UILabel>().text = data_.loginDate.ToString(getMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT));
		// Slot 0 shows when there is at least one item and slot 1 when there are at least two.
		// With one item, the second label is blank and its icon is hidden.
		if (data_.equip == null || data_.equip.Length < 1)
		{
			getManageGameObject((int)EUiObject.EquipText).GetComponent<UILabel>().text = string.Empty;
			setManageObjectVisible((int)EUiObject.ItemIcon, false);
		}
		else
		{
			getManageGameObject((int)EUiObject.EquipText).GetComponent<UILabel>().text = GameManager.getEquipName(data_.equip[0]);
			// LoadItemTexture releases the slot's previous handle before loading, so reopening
			// does not pile up handles.
			itemIcon_[0].SetTexture(LoadItemTexture(0, data_.equip[0].image_no));
			itemIcon_[0].SetRarity(data_.equip[0].rarity);
			setManageObjectVisible((int)EUiObject.ItemIcon, true);
		}
		if (data_.equip == null || data_.equip.Length < 2)
		{
			getManageGameObject((int)EUiObject.EquipText_2).GetComponent<UILabel>().text = string.Empty;
			setManageObjectVisible((int)EUiObject.ItemIcon_2, false);
		}
		else
		{
			getManageGameObject((int)EUiObject.EquipText_2).GetComponent<UILabel>().text = GameManager.getEquipName(data_.equip[1]);
			itemIcon_[1].SetTexture(LoadItemTexture(1, data_.equip[1].image_no));
			itemIcon_[1].SetRarity(data_.equip[1].rarity);
			setManageObjectVisible((int)EUiObject.ItemIcon_2, true);
		}
		getManageGameObject((int)EUiObject.LeaderSkillText).GetComponent<UILabel>().text = GameManager.getLeaderSkillDescription(data_.leader.leader_skill_id);
		// Comment text from the request made in LoadInit.
		getManageGameObject((int)EUiObject.CommentText).GetComponent<UILabel>().text = netReq_._data.getText;

		unitIcon_.SetUnitData(data_.leader, string.Empty, string.Empty, true);
		unitIcon_.SetTexture(LoadUnitTexture(data_.leader.image_no));
		// A long press opens the character info for this leader with its equipment.
		unitIcon_.SetLongPressCallback(new object[] { screenMyPage.CreateInfoCharacterParam.Create(data_.leader, data_.equip, false, true) });

		unitIcon_.SetBoost(data_.leader.unit_id);

		setManageObjectVisible((int)EUiObject.LeaderIcon, true);

		// A title id of 0 or less means no title; the name is cleared and the icon texture set to
		// null.
		if(0 < data_.title_data.title_id) {
			getManageGameObject((int)EUiObject.UserTitleName).GetComponent<UILabel>().text = data_.title_data.title_name;
	        getManageGameObject((int)EUiObject.UserTitleIcon).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(data_.title_data.title_rank ));
		} else {
			getManageGameObject((int)EUiObject.UserTitleName).GetComponent<UILabel>().text = string.Empty;
	        getManageGameObject((int)EUiObject.UserTitleIcon).GetComponent<UITexture>().mainTexture = null; 
		}
		

	}

	/// <summary>
	/// Shows the button set for the type. Each type shows exactly one of the three profile buttons:
	/// friend_profile_center for LookOnly, friend_profile for Request and friend_profile1 for
	/// DissolveFavorite.
	/// </summary>
	void SetActiveObject()
	{
		switch (detailType_)
		{
		// 見るだけ
		case Type.LookOnly:
			setManageObjectVisible((int)EUiObject.BackButton, true);
			setManageObjectVisible((int)EUiObject.RequestButton, false);
			setManageObjectVisible((int)EUiObject.NotRequestButton, false);
			setManageObjectVisible((int)EUiObject.DissolveButton, false);
			setManageObjectVisible((int)EUiObject.FavoriteOnButton, false);
			setManageObjectVisible((int)EUiObject.FavoriteOffButton, false);
			setManageObjectVisible((int)EUiObject.IconLock, false);
			setManageObjectVisible((int)EUiObject.friend_profile, false);
			setManageObjectVisible((int)EUiObject.friend_profile_center, true);
			setManageObjectVisible((int)EUiObject.friend_profile1, false);
			break;
		// 申し込み
		case Type.Request:
			setManageObjectVisible((int)EUiObject.BackButton, false);
			setManageObjectVisible((int)EUiObject.RequestButton, true);
			setManageObjectVisible((int)EUiObject.NotRequestButton, true);
			setManageObjectVisible((int)EUiObject.DissolveButton, false);
			setManageObjectVisible((int)EUiObject.FavoriteOnButton, false);
			setManageObjectVisible((int)EUiObject.FavoriteOffButton, false);
			setManageObjectVisible((int)EUiObject.IconLock, false);
			setManageObjectVisible((int)EUiObject.friend_profile, true);
			setManageObjectVisible((int)EUiObject.friend_profile_center, false);
			setManageObjectVisible((int)EUiObject.friend_profile1, false);
			break;
		// 解散とお気に入り
		case Type.DissolveFavorite:
			setManageObjectVisible((int)EUiObject.BackButton, true);
			setManageObjectVisible((int)EUiObject.RequestButton, false);
			setManageObjectVisible((int)EUiObject.NotRequestButton, false);
			setManageObjectVisible((int)EUiObject.DissolveButton, true);
			// Matches the Wait step's toggles: a favorite shows the off button and the lock, and
			// disables dissolve.
			if (isFavorite_)
			{
				setManageObjectVisible((int)EUiObject.FavoriteOnButton, false);
				setManageObjectVisible((int)EUiObject.FavoriteOffButton, true);
				dissolveButton_.isEnabled = false;
				setManageObjectVisible((int)EUiObject.IconLock, true);
			}
			else
			{
				setManageObjectVisible((int)EUiObject.FavoriteOnButton, true);
				setManageObjectVisible((int)EUiObject.FavoriteOffButton, false);
				dissolveButton_.isEnabled = true;
				setManageObjectVisible((int)EUiObject.IconLock, false);
			}
			setManageObjectVisible((int)EUiObject.friend_profile, false);
			setManageObjectVisible((int)EUiObject.friend_profile_center, false);
			setManageObjectVisible((int)EUiObject.friend_profile1, true);
			break;

		}
	}
	
	/*
	 * アニメ再生(イン)
	 */
	void PlayAnimIn()
	{
		// Starts the In clip on each of the three ANIM_TBL objects.
		foreach (var anim in animList_)
		{
			anim.Value.Play(ANIM_TBL[anim.Key][(int)Anim.In]);
		}
	}
				
	/*
	 * アニメ再生(アウト)
	 */
	void PlayAnimOut()
	{
		// Starts the Out clip on the same three objects.
		foreach (var anim in animList_)
		{
			anim.Value.Play(ANIM_TBL[anim.Key][(int)Anim.Out]);
		}
	}

	/*
	 * アニメ終了
	 */
	bool IsEndAnim()
	{
		// Inactive objects are skipped, so they never hold a step that is waiting for animations;
		// the method returns true once no active one is playing.
		foreach (var anim in animList_)
		{
			if (!anim.Value.gameObject.activeSelf) { continue; }
			if ( anim.Value.isPlaying)   { return false; }
		}
		return true;
	}
	
	/** printf風書式整形したメッセージ取得 */
	private static string getMessage(mypageMessage.ELabels label, params object[] args)
	{
		// Labels for this screen are resolved from the START_AUTO message resource, formatted with
		// args.
		MessageManager messageManager = MessageMgr.getMessageManager();
		return messageManager.getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
	}

	/** printf風書式整形したシステムメッセージ取得 */
	private static string getMessage(systemMessage.ELabels label, params object[] args)
	{
		// Same lookup against the SYSTEM message resource.
		MessageManager messageManager = MessageMgr.getMessageManager();
		return messageManager.getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
	}

	/** アイテム画像ロード */
	private uint LoadItemTexture(int slot, int imageNo)
	{
		// 前回の分を解放
		if (itemIconTexture_[slot] != 0)
		{
			// One item texture handle is held per slot; the slot's earlier one is released before
			// its next load.
			ResourceManager.release(itemIconTexture_[slot], true);
			itemIconTexture_[slot] = 0;
		}

		// defaultリソースから上書きして読み込み
		itemIconTexture_[slot] = ResourceManager.requestLoadCache(
			GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, imageNo),
			EResourceDataType.TEXTURE,
			EResourceLocation.OVER_RIDE,
			false
			);
		// The handle is both stored for release() and returned for the icon's SetTexture.
		return itemIconTexture_[slot];
	}

	/** ユニット画像ロード */
	private uint LoadUnitTexture(int imageNo)
	{
		// 前回の分を解放
		if (unitIconTexture_ != 0)
		{
			// The unit texture follows the same pattern as the item slots: release the old handle,
			// then load.
			ResourceManager.release(unitIconTexture_, true);
			unitIconTexture_ = 0;
		}

		// defaultリソースから上書きして読み込み
		unitIconTexture_ = ResourceManager.requestLoadCache(
			GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, imageNo),
			EResourceDataType.TEXTURE,
			EResourceLocation.OVER_RIDE,
			false
			);

		// Stored for release() and returned to the leader icon's SetTexture.
		return unitIconTexture_;
	}
}
