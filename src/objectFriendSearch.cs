/*
 * Runs the friend search panel as a per-frame step machine. After initialize fills in the player's
 * own id and resets the input, update animates the plate and window in, waits for Back or Submit,
 * and animates them out before acting on the choice. Submit parses the typed id and, if it is
 * valid and not the player's own, sends a find request and shows a busy indicator until the
 * request ends. A found player is handed to a detail object that is polled until it closes, while
 * a bad or own id shows a one-button dialog; each of these paths returns to the in animation.
 * sendButtonMessage and messageCallback only record choices or close requests in fields that
 * update reads.
 */
using UnityEngine;
//! @brief フレンド検索
public class objectFriendSearch : Base2DObject
{
	// call back.
	public enum eReceiveMessage
	{
		/// <summary>
		/// Arrives through messageCallback and only sets selectButton_, which the Wait step treats
		/// like any other choice.
		/// </summary>
		EndFriendSearchApply,
	};	

	// UIオブジェクト名.
	private enum EUiObject
	{
		/// <summary>
		/// Order must match szUiObjectName, because each value is used as an index into the managed
		/// objects that setupManageObjects builds; for example FriendIdInput = 5 picks
		/// "friend_id_win". Max is a count and has no name of its own.
		/// </summary>
		Plate = 0,
		Window,
		MineIdDescriptionText,
		MineIdText,
		FriendIdDescriptionText,
		FriendIdInput,
		Button,Max
	};
	private static readonly string[] szUiObjectName =
	{
		"search_title_plate",
		"friend_search_win",
		"player_text",
		"player_id_text",
		"friend_text",
		"friend_id_win",
		"send",
		};

	// Animation name.
	private static string AnimationPlateIn = "UI_18_high_in";
	private static string AnimationPlateOut = "UI_18_high_out";
	private static string AnimationWindowIn = "UI_18_right_in";
	private static string AnimationWindowOut = "UI_18_right_out";

	//! @brief Button LocalId.
	private enum eButtonLocalId
	{
		/// <summary>
		/// These are the local ids the input system reports for this panel's buttons;
		/// sendButtonMessage casts iLocalId_ straight to this enum, so the numbers must match the
		/// button setup.
		/// </summary>
		BackButton = 16,					//!< 戻る
		Submit = 21,						//!< 送信
	};
	
	// 選んだボタン.
	private enum eSelectButton
	{
		/// <summary>
		/// This is the choice the Out step acts on; None keeps Wait waiting.
		/// </summary>
		None = 0,
		BackButton,
		EndFriendSearchApply,
		Submit,
	};

	//! @brief ステップ
	private enum eStep
	{
		/// <summary>
		/// Several steps advance with step_++, so each Init step must stay declared directly before
		/// its working step.
		/// </summary>
		LoadInit = 0,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		SearchInit,
		Search,
		SearchApplyInit,
		SearchApply,
		IdErrorInit,
		IdError,
		IdErrorMineInit,
		IdErrorMine,
		End,
	};

	private eStep step_; 							//!< Step.
	private eSelectButton selectButton_;			//!< 選択したボタン.
	/// <summary>
	/// Mediator of the error dialog created in IdErrorInit or IdErrorMineInit, polled for resultFix
	/// until the dialog is closed.
	/// </summary>
	private CommonDialog.Mediator dialogMediator_;
	/// <summary>
	/// Pending find request, created in SearchInit and polled every frame in Search.
	/// </summary>
	private INetReqFriends_find netReqFriendSearch_;
	/// <summary>
	/// Read once in initialize; a typed id equal to it goes to IdErrorMine instead of a search.
	/// </summary>
	private ulong myPlayerId_;						//!< 自分のプレイヤーId.
	/// <summary>
	/// Filled by ulong.TryParse in the Out step and passed to the find request.
	/// </summary>
	private ulong playerId_;						//!< プレイヤーId.
	/// <summary>
	/// Player returned by a successful search and handed to the detail object in SearchApplyInit.
	/// </summary>
	private INetReqMypages_getSyncMypageData.SPlayerRef playerRef_;
	/// <summary>
	/// Set by screenFriend's Close message. It makes Wait leave at once, and Out then finishes at
	/// End without acting on the selected button.
	/// </summary>
	private bool close_;
	private UIInput input_;
	private UIButton submit_;
	private ResourceIdContainer resourceIdContainer_= new ResourceIdContainer();

	/**
	 * Initialize.
	 */
	public override void initialize()
	{
		base.initialize();

		// UI取得.
		setupManageObjects(szUiObjectName);
		
		// 全部消しておく.
		setActiveDefaultScreen(false);
		// Setup runs with the object inactive, and nothing is shown until InInit turns it on.
		setActiveFlag(false);

		// Clips start only through playAnimation, so the in and out animations run when update
		// chooses.
		getManageGameObject((int)EUiObject.Plate).animation.playAutomatically = false;
		getManageGameObject((int)EUiObject.Window).animation.playAutomatically = false;

		// マイページのPlayer情報を要求.
		INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessageScreen((object)screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
		// The own id is shown zero-padded to eight digits, e.g. 1234 as 00001234. ulong.TryParse
		// later reads that string back as 1234, so typing one's own padded id still matches
		// myPlayerId_.
		getManageGameObject((int)EUiObject.MineIdText).GetComponent<UILabel>().text = playerData.playerRef.player_id.ToString("00000000");
		myPlayerId_ = playerData.playerRef.player_id;

		input_ = getManageGameObject((int)EUiObject.FriendIdInput).GetComponent<UIInput>();
		input_.value = string.Empty;

		submit_ = getManageGameObject((int)EUiObject.Button).GetComponent<UIButton>();
		// Submit starts disabled; Wait enables it only while the field has text.
		submit_.isEnabled = false;

		// テキスト設定.
		MessageManager messageManager = SystemManager.getMessageManager();
		getManageGameObject((int)EUiObject.MineIdDescriptionText).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 534);
		getManageGameObject((int)EUiObject.FriendIdDescriptionText).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 535);

		selectButton_ = eSelectButton.None;
		
		step_ = eStep.LoadInit;
	}

	/**
	 * Initialize.
	 */
	public override void _initialize()
	{
		// ヘルプデータ表示.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage,new object[] {SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 540)});

		// Help message 540 is sent to the my page screen before base initialization runs.
		base._initialize();
	}

	/**
	 * Update.
	 */
	public override void update()
	{
		base.update();
		switch( step_ ){
		// The load steps have no work here and pass through in two frames.
		case eStep.LoadInit:
			step_++;
			break;
			
		case eStep.Load:
			step_++;
			break;

		// Every return from an error dialog, a failed request or the detail view re-enters here,
		// so the field is cleared and the screen reactivated each time.
		case eStep.InInit:
			// Initialize input and button.
			input_.value = string.Empty;
			submit_.isEnabled = false;
			
			setActiveFlag(true);
			setActiveDefaultScreen(true);

			playAnimation(EUiObject.Plate, AnimationPlateIn);
			playAnimation(EUiObject.Window, AnimationWindowIn);
			step_++;
			break;
			
		case eStep.In:
			// Either in animation still playing holds the step for another frame.
			if(isPlayingAnimation(EUiObject.Plate, AnimationPlateIn)) {
				break;
			}
			if(isPlayingAnimation(EUiObject.Window, AnimationWindowIn)) {
				break;
			}
			step_++;
			break;

		// Runs once per entry to Wait. It re-enables the friend shortcut once through the my page
		// screen and clears any earlier choice, so an old choice does not trigger another exit.
		case eStep.WaitInit:
			// ショートカット有効.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable,new object[]{screenMyPage.eShortcut.Friend});

			// Prepare [Submit] button.
			input_.value = string.Empty;
			submit_.isEnabled = false;
			
			selectButton_ = eSelectButton.None;
			step_ = eStep.Wait;
			break;
			
		case eStep.Wait:
			{
				// Enable/Disable [send] button with text field.
				if(string.IsNullOrEmpty(input_.value))
				{
					// Checked every frame: typing "5" enables Submit, and deleting it disables
					// Submit again.
					submit_.isEnabled = false;
				}
				else
				{
					submit_.isEnabled = true;
				}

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

			// Reached when close_ is set or a button was chosen.
			step_ = eStep.OutInit;
			break;
			
		case eStep.OutInit:
			playAnimation(EUiObject.Plate, AnimationPlateOut);
			playAnimation(EUiObject.Window, AnimationWindowOut);
			step_ = eStep.Out;
			break;

		case eStep.Out:
			// After both out clips stop, the choice is read only if no close was requested.
			if(isPlayingAnimation(EUiObject.Plate, AnimationPlateOut)) {
				break;
			}
			if(isPlayingAnimation(EUiObject.Window, AnimationWindowOut)) {
				break;
			}

			// 終了指示が来ていなければ.
			if( close_ == false )
			{
				// ボタン選択を評価する.
				switch( selectButton_ )
				{
				case eSelectButton.BackButton:
					sendMessageScreen(screenFriend.eReceiveMessage.ChangeCategory,new object[] {screenFriend.eCategory.Top});
					step_ = eStep.End;
					break;
				case eSelectButton.Submit:
					// Check input is number only.
					if(ulong.TryParse(input_.value, out playerId_)) {
						if(myPlayerId_ != playerId_) {
							step_ = eStep.SearchInit;
						}
						else {
							step_ = eStep.IdErrorMineInit;
						}
					}
					else {
						step_ = eStep.IdErrorInit;
					}
					break;
				}
			}
			else
			{
				// 終了指示が来ていて、アニメーションも終わっているなら終わる.
				step_ = eStep.End;
			}
			break;

		// Creating the request object starts the search; the indicator stays up until Search sees
		// isEnd.
		case eStep.SearchInit:
			// サーバー処理.
			netReqFriendSearch_ = new INetReqFriends_find(playerId_);

			// インジケータを表示.
			GameManager.getScreenResident().getIndicator().setDisp(true);

			step_ = eStep.Search;
			break;

		case eStep.Search:
			if(netReqFriendSearch_.isEnd() == false)
			{
				// 終わっていない.
				break;
			}
			
			// インジケータを消す.
			GameManager.getScreenResident().getIndicator().setDisp(false);
			
			// エラーが発生した.
			if(netReqFriendSearch_.isError() || netReqFriendSearch_.isCanceled()) {
				// A failed or cancelled request returns to the in animation with a cleared field,
				// without showing a dialog.
				selectButton_ = eSelectButton.None;
				step_ = eStep.InInit;
			}
			else {
				// OK moves to the detail view with the found player; NG_ID shows the same dialog
				// as an unparsable id.
				switch(netReqFriendSearch_._data.eResult) {
				case INetReqFriends_find.RESULT.OK:
					// Success Search.
					playerRef_ = netReqFriendSearch_._data.friend;
					step_ = eStep.SearchApplyInit;
					break;
				case INetReqFriends_find.RESULT.NG_ID:
					// Not find player id.
					step_ = eStep.IdErrorInit;
					break;
				}
			}
			break;

		// Opens the detail object for the found player through OpenUnFriend and clears
		// selectButton_ so the later Wait starts clean.
		case eStep.SearchApplyInit:
			// Start friend apply screen.
			sendMessageScreen(objectFriendDetail.eReceiveMessage.OpenUnFriend,new object[] {playerRef_});
			selectButton_ = eSelectButton.None;

			step_ = eStep.SearchApply;
			break;

		case eStep.SearchApply:
			// Polls the detail object each frame through IsClose, and once it reports closed the
			// search panel animates back in. A close request for this panel ends it directly
			// instead.
			if(close_) {
				step_ = eStep.End;
			} else {
				if(Utility.typeConvert<bool>(sendMessageScreen(objectFriendDetail.eReceiveMessage.IsClose), true)) {
					selectButton_ = eSelectButton.None;
					step_ = eStep.InInit;
				}
			}
			break;

		case eStep.IdErrorInit:
			// Dialog.
			{
				// Builds a small one-button dialog: message 0 on the button, message 536 as the
				// body, a red button, a toned-down background and the back key mapped to button 0.
				MessageManager messageManager = SystemManager.getMessageManager();
				string[] strings = new string[1];
				strings[0] = messageManager.getMessage(EResourceMessage.START_AUTO, 0);
				CommonDialog commonDialog = new CommonDialog();
				addObject(commonDialog, string.Empty);
				dialogMediator_ = commonDialog.getMediator();
				dialogMediator_.setupDialog(CommonDialog.Small, messageManager.getMessage(EResourceMessage.START_AUTO, 536), false, false, strings);
				dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				dialogMediator_.setToneDown(true);
				dialogMediator_.setBackButton(0);
				step_ = eStep.IdError;
			}
			break;
			
		case eStep.IdError:
			// resultFix turns true once the dialog has a result; only then does the panel animate
			// back in.
			if(dialogMediator_.resultFix == false) {
				break;
			}
			step_ = eStep.InInit;
			break;

		case eStep.IdErrorMineInit:
			// Dialog.
			{
				// Same dialog as IdErrorInit, but with message 508 for the player's own id.
				MessageManager messageManager = SystemManager.getMessageManager();
				string[] strings = new string[1];
				strings[0] = messageManager.getMessage(EResourceMessage.START_AUTO, 0);
				CommonDialog commonDialog = new CommonDialog();
				addObject(commonDialog, string.Empty);
				dialogMediator_ = commonDialog.getMediator();
				dialogMediator_.setupDialog(CommonDialog.Small, messageManager.getMessage(EResourceMessage.START_AUTO, 508), false, false, strings);
				dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				dialogMediator_.setToneDown(true);
				dialogMediator_.setBackButton(0);
				step_ = eStep.IdErrorMine;
			}
			break;
			
		case eStep.IdErrorMine:
			if(dialogMediator_.resultFix == false) {
				break;
			}
			step_ = eStep.InInit;
			break;
			
		case eStep.End:	// 終わり.
			// The object stays in End and is deactivated every frame; a parent learns of this
			// through IsClose.
			setActiveFlag(false);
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
		
		// Base release runs last, after this object's resources are freed.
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
		// Input is accepted only in Wait, so presses during animations, searches or dialogs are
		// ignored. Friend buttons set the choice and still go on to base, while the system back
		// key is consumed by returning true.
		if(step_ == eStep.Wait) {
			// 待ち受け中のみ操作を受け付ける.
			if(pParam.iId_ == (int)eButtonUniqueId.Friend) {
				switch((eButtonLocalId)pParam.iLocalId_) {
				// 戻る.
				case eButtonLocalId.BackButton:
					selectButton_ = eSelectButton.BackButton;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					break;
				case eButtonLocalId.Submit:
					selectButton_ = eSelectButton.Submit;

					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;
				}
			}
			else if(pParam.iId_ == (int)eButtonUniqueId.System){
				// Back button on Android.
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
		// EndFriendSearchApply only records a choice; IsClose lets a parent poll for End and
		// returns a boxed bool.
		if(message is eReceiveMessage) {
			switch((eReceiveMessage)message) {
			case eReceiveMessage.EndFriendSearchApply:
				// Return this screen.
				selectButton_ = eSelectButton.EndFriendSearchApply;
				return null;
			}
		}
		else if(message is screenFriend.eSendMessage) {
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
	 * デフォルト状態(選ばれていなかった時)にする.
	 */
	private void setActiveDefaultScreen(bool flag)
	{
		// Toggles the plate and all its children, and stops its animation so a clip does not keep
		// running while the plate is shown or hidden.
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Plate), flag);
		stopAnimation(EUiObject.Plate);
	}

	/// Play animation.
	private void playAnimation(EUiObject eUiObject ,string animationName) 
	{
		// These helpers use the legacy Animation component on each managed object;
		// isPlayingAnimation checks only the named clip.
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
