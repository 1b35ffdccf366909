/*
 * Runs a friend screen that loads the UI_18 and UI_31 scenes, then keeps a menu object, a detail
 * object and one category object, which is replaced whenever a new category is requested. load
 * requests the scenes, and loadwait polls until both are loaded and the previous screen no longer
 * reports itself alive. start then adds the menu and detail objects. update swaps the category
 * object through a two-step cycle, and messageCallback routes incoming messages to the home page
 * screen, the detail object, the current category object or the menu object. end and endwait ask
 * the objects to close, then wait until none reports it is still open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面フレンド.
/// </summary>
public class screenFriend : BaseScreen
{
	/// <summary>
	/// 受信メッセージ.
	/// </summary>
	public enum eReceiveMessage
	{
		ChangeCategory = 0,
		GetManageGameObject
	}

	/// <summary>
	/// 送信メッセージ.
	/// </summary>
	public enum eSendMessage
	{
		Close = 0,
		IsClose,
	}

	/// <summary>
	/// カテゴリ.
	/// </summary>
	public enum eCategory
	{
		Top = 0,
		List,
		Apply,
		Search,
		Introduce,
		_Max
	}

	/// <summary>
	/// 内部ステップ.
	/// </summary>
	public enum eStep
	{
		None = 0,
		Ready,
		Idle,
		
		_Max
	}
	
	/// <summary>
	/// Zero until the home page sends ScreenId to messageCallback; messages sent before
	/// that go to id 0.
	/// </summary>
	private uint iMyPageScreenId_ = 0;
	
	private uint objectMenuId_;
	private uint objectFriendDetailId_;
	private uint objectId_;

	private eCategory iCurrentCategory_;
	private eCategory iNextCategory_;
	private eStep iStep_;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public screenFriend()
	{
		iNextCategory_ = eCategory.Top;
		// Starting current at _Max makes it differ from Top, so the first update in Idle releases
		// and creates the Top category without any ChangeCategory message.
		iCurrentCategory_ = eCategory._Max;
		iStep_ = eStep.Idle;

	}

	/// <summary>
	/// ボタンメッセージを送信する
	/// </summary>
	/// <param name="pParam">ボタンパラメータ</param>
	/// <returns>false:処理をしていない true:処理をした</returns>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only a click on button id 1 counts as handled; every other input returns false.
		if (pParam.iInputType_ == eInputType.Click) {
			if (pParam.iId_ == 1) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// カテゴリ作成
	/// </summary>
	private void createCategory() 
	{
		// Each category object is bound to a GameObject that the menu object hands back for the
		// matching EUi18Object, so the menu object must already be initialized. Introduce builds
		// nothing and leaves objectId_ as it was.
		switch (iNextCategory_) {
		case eCategory.Top:
			objectId_ = addObject(new objectFriendTop(), sendMessageObject(objectMenuId_, objectFriend.eReceiveMessage.GetManageGameObject, EUi18Object.FriendTop) as UnityEngine.GameObject);
			break;
		case eCategory.List:
			objectId_ = addObject(new objectFriendList(), sendMessageObject(objectMenuId_, objectFriend.eReceiveMessage.GetManageGameObject, EUi18Object.FriendList) as UnityEngine.GameObject);
			break;
		case eCategory.Apply:
			objectId_ = addObject(new objectFriendApply(), sendMessageObject(objectMenuId_, objectFriend.eReceiveMessage.GetManageGameObject, EUi18Object.FriendApply) as UnityEngine.GameObject);
			break;
		case eCategory.Search:
			objectId_ = addObject(new objectFriendSearch(), sendMessageObject(objectMenuId_, objectFriend.eReceiveMessage.GetManageGameObject, EUi18Object.FriendSearch) as UnityEngine.GameObject);
			break;
		case eCategory.Introduce:
			break;
		}
		initializeImmediate(objectId_);
	}

	/// <summary>
	/// カテゴリ解放.
	/// </summary>
	private void releaseCategory()
	{
		// The category object is marked dead first, then the network error callback is released
		// whether or not it was still registered; the warning only reports that it was.
		sendObjectDead(objectId_);
		if (NetBaseObject.isReleasedErrorCallback() == false)
		{
			UnityEngine.Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public override void update()
	{
		// Idle spots a pending category, swaps objects and moves to Ready; on the next frame Ready
		// records the category as current and returns to Idle.
		switch (iStep_) {
		case eStep.Ready:
			iCurrentCategory_ = iNextCategory_;			
			iStep_ = eStep.Idle;
			break;
		case eStep.Idle:
			if (iNextCategory_ != iCurrentCategory_) {
				releaseCategory();
				createCategory();
				iStep_ = eStep.Ready;
			}
			break;
		}
		base.update ();
	}
	
	/// <summary>
	/// StartStateに入るまでの待機
	/// </summary>
	public override bool readywait()
	{
		return false;
	}

	/// <summary>
	/// 開始.
	/// </summary>
	public override void start()
	{
		// Asks the home page to enable its background in white at 0.5, using whatever page id is
		// stored at this moment.
		sendMessage(iMyPageScreenId_,screenMyPage.eReceiveMessage.SetBgEnable,UnityEngine.Color.white, 0.5f);

		objectMenuId_ = addObject(new objectFriend(),"UI_18");
		// The menu object is initialized at once because createCategory queries it for GameObjects
		// on the first update; the detail object gets no immediate initialization.
		initializeImmediate(objectMenuId_);

		objectFriendDetailId_ = addObject(new objectFriendDetail(),"UI_31");
	}

	/// <summary>
	/// Loadステートに入るまでの待機
	/// </summary>
	public override bool loadwait()
	{
		// Returning true means keep waiting. For example, UI_18 loaded but UI_31 not gives true,
		// as does a reply of 1 to OldScreeAlive from the home page.
		if (!isLoadedScene("UI_18", "UI_18_Root")) {
			return true;
		}
		else if(!isLoadedScene("UI_31", "UI_31_Root")) {
			return true;
		}

		object response = sendMessage (iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive);

		if (response != null) {
			if ((int)response == 1) {
				return true;
			}
		}

		// Runs only once both scenes are loaded and the old screen has gone, so both camera
		// anchors exist.
		SystemManager.SetSceneScreenSize(new string[] {
			"UI_18_Root/Camera/Anchor",
			"UI_31_Root/Camera/Anchor"
		});
		return false;
	}


	/// <summary>
	/// 開始ロード.
	/// </summary>
	public override void load()
	{
		base.load ();

		requestLoadScene("UI_18", "UI_18_Root", true);
		requestLoadScene("UI_31", "UI_31_Root", true);			
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override void end()
	{
		// The close request goes to all objects, but only while the category object is alive.
		if (isObjectAlive(objectId_)) {
			sendMessageObjectAll(eSendMessage.Close);
		}
	}

	/// <summary>
	/// 終了待ち.
	/// </summary>
	/// <returns><c>true</c>, if end was waited, <c>false</c> otherwise.</returns>
	public override bool endwait()
	{
		// Keeps waiting while any object answers IsClose with false; replies that are not bool are
		// ignored, and the wait is skipped entirely when the return-title skip flag is set.
		if (isObjectAlive(objectId_) && GameManager.getReturnTitleSkipEndFlag() == false) {
			Dictionary<uint, object> objectResponse;
			objectResponse = sendMessageObjectAll(eSendMessage.IsClose);
			foreach (KeyValuePair<uint,object> response in objectResponse) {
				if (!(response.Value is bool)) {
					continue;
				}
				if ((bool)response.Value == false) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release()
	{
		DebugLog.Print ("Release MyPage Friend", DebugLog.Category.ALL);
	
	}

	/// <summary>
	/// コールバック.
	/// </summary>
	/// <returns>being:応答データ non:メッセージ消失</returns>
	/// <param name="message">being:お知らせ内容 non:なし</param>
	/// <param name="args">args送りたいデータ.  """none:なし"""</param>
	protected override object messageCallback(object message, params object[] args)
	{
		if (message is screenMyPage.eReceiveMessage) {
			return sendMessage (iMyPageScreenId_, message, args);
		}
		else if (message is screenMyPage.eSendMessage) {
			screenMyPage.eSendMessage eResponse = (screenMyPage.eSendMessage)message;
			switch (eResponse) {
			// Stores the home page id that later messages to the home page use.
			case screenMyPage.eSendMessage.ScreenId:
				if (!Utility.typeCheck(args, new Type[] {typeof(uint)})) {
				DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					return null;
				}
				else {
					iMyPageScreenId_ = (uint)args[0];
				}
				break;
			}
		}
		else if (message is UnitIcon.eMessage) {
			UnitIcon.eMessage eResponse = (UnitIcon.eMessage)message;
			switch (eResponse) {
			// A long press on a unit icon asks the home page to create character info and plays a
			// sound; other icon messages go to the current category object.
			case UnitIcon.eMessage.OnLongPress:
				sendMessage(iMyPageScreenId_,screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				return null;
			default:
				return sendMessageObject(objectId_, message, args);
			}
		}
		else if (message is objectFriendDetail.eReceiveMessage) {
			return sendMessageObject (objectFriendDetailId_, (objectFriendDetail.eReceiveMessage)message, args);
		}
		else if (message is eReceiveMessage) {
			switch ((eReceiveMessage)message) {
			case eReceiveMessage.ChangeCategory:
				if (!Utility.typeCheck (args, new Type[] {typeof(eCategory)})) {
				DebugLog.PrintError ("argument error", DebugLog.Category.ALL);
					break;
				}
				// Only records the request; the object swap happens in the next update while the
				// step is Idle.
				iNextCategory_ = (eCategory)args[0];
				break;
			case eReceiveMessage.GetManageGameObject:
				if (!Utility.typeCheck (args, new Type[] {typeof(EUi18Object)})) {
				DebugLog.PrintError ("argument error", DebugLog.Category.ALL);
				}
				else {
					return sendMessageObject(objectMenuId_, objectFriend.eReceiveMessage.GetManageGameObject, (EUi18Object)args[0]);
				}
				break;
			}
		}
		return null;
	}
}
