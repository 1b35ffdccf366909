/*
 * Hosts the shop screen: it loads the UI_17 scene, wraps it in one shared Base2DObject, and keeps
 * one category object alive at a time, starting with the top menu. Category objects request
 * changes through messageCallback, and update swaps the old object for the new one on its next
 * Idle pass. Messages meant for the my-page screen are relayed to it by id, and dialog messages go
 * to the current category object only when its category matches. On end, the current object is
 * told to close, and endwait holds the screen until that object reports it has finished.
 */
using UnityEngine;

/// <summary>
/// ショップ画面.
/// ゲーム起動以外で使用される画面.
/// </summary>
public class screenShop : BaseScreen
{
	/// <summary>
	/// 更新処理ステップ.
	/// </summary>
	public enum eStep
	{
		None  = 0,	// なし.
		Ready,		// 準備.
		Idle,		// 待機.
		
		/// <summary>
		/// 最大値.
		/// </summary>
		_Max,
	}
	
	/// <summary>
	/// Order matches the ui17Object_ managed objects, indices 0 to 6, that createCategory uses as
	/// parents for each category.
	/// </summary>
	public enum eCategory
	{
		Top = 0,
		DiamondPurchase,
		StaminaRecover,
		CharacterExtension,
		ItemExtension,
		EquipmentExtension,
		FightTicketRecover,
		
		_Max,
	}
	
	public enum eReceiveMessage
	{
		ChangeCategory = 0,
		JumpDiamondPurchase,
		
		GetUiScene,
		
	}
	
	/// <summary>
	/// Messages this screen sends to its category object; objectShopTop answers both.
	/// </summary>
	public enum eSendMessage
	{
		Close = 0,
		IsClose,
	}
	
	// ////////////////////////////////////////////////.
	
	private const int BACK_CATEGORY_NULL = -1;	// ぱっくカテゴリ無しの場合の定数

	private eCategory iCurrentCategory_;	// 現在実行中のカテゴリ
	private eCategory iNextCategory_;		// 次に実行するカテゴリ
	/// <summary>
	/// Stored as int so BACK_CATEGORY_NULL can mean none; JumpDiamondPurchase sets it and the next
	/// ChangeCategory uses it up.
	/// </summary>
	private int iBackCategory_;				// ぱっくカテゴリー
	private eStep iStep_;					// 更新処理ステップ.
	private uint iMyPageScreenId_;			// マイページ画面.
	
	/// <summary>
	/// Shared UI_17 object created in start; its managed objects parent each category object and
	/// outlive category swaps.
	/// </summary>
	private Base2DObject ui17Object_;
	
	/// <summary>
	/// Id of the one live category object, overwritten by each createCategory.
	/// </summary>
	private uint objectId_;
	
	// ////////////////////////////////////////////////.
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public screenShop() : base()
	{
		DebugLog.Print("Construct MyPage Shop", DebugLog.Category.ALL);
		// Starts on the top menu with no stored return category, and Ready is the first update
		// step.
		iNextCategory_ = screenShop.eCategory.Top;
		iCurrentCategory_ = iNextCategory_;
		iBackCategory_ = BACK_CATEGORY_NULL;
		iStep_ = eStep.Ready;
	}
	
	// ////////////////////////////////////////////////.
	
	//============================================================
	// protected.
	
	// コマンドメッセージ取得.
	public override bool	sendButtonMessage( InputReceiveParam pParam )
	{
		// アンカーに付属しているので
		// ここで通過阻止をしてタッチを外に流さないようにする
		if(pParam.iInputType_ == eInputType.Click
		   && pParam.iId_ == (int)eButtonUniqueId.System)
		{
			return true;
		}
		// Every other input returns false without consulting the base class.
		return false;
	}
	
	private void createCategory()
	{
		// コンテンツ用Objectを確保
		switch (iNextCategory_) {
		// Each category is added under its matching ui17Object_ managed object, except the diamond
		// one, which receives that object through its constructor and is added with an empty
		// parent name.
		case screenShop.eCategory.Top:	// ショップトップ画面 (カテゴリー一覧画面)
			Base2DObject pTop = new objectShopTop();
			objectId_ = addObject(pTop, ui17Object_.getManageGameObject(0));
			break;
			
		case screenShop.eCategory.DiamondPurchase:	// ダイヤ購入
			Base2DObject pDiamondPurchase = new	objectShopDiamondPurchase(ui17Object_.getManageGameObject(1));
			objectId_ = addObject(pDiamondPurchase, "");
			break;
			
		case screenShop.eCategory.StaminaRecover:	// スタミナ回復
			Base2DObject pStaminaRecover = new objectShopStaminaRecover();
			objectId_ = addObject(pStaminaRecover, ui17Object_.getManageGameObject(2));
			break;
			
		case screenShop.eCategory.CharacterExtension:	// キャラクター所持数拡張
			Base2DObject pCharacterExtension = new objectShopCharacterExtension();
			objectId_ = addObject(pCharacterExtension, ui17Object_.getManageGameObject(3));
			break;
			
		case screenShop.eCategory.ItemExtension:	// アイテム所持数拡張
			Base2DObject pItemExtension = new objectShopItemExtension();
			objectId_ = addObject(pItemExtension, ui17Object_.getManageGameObject(4));
			break;
			
		case screenShop.eCategory.EquipmentExtension:	// 装備所持数拡張
			Base2DObject pEquipmentExtension = new objectShopEquipmentExtension();
			objectId_ = addObject(pEquipmentExtension, ui17Object_.getManageGameObject(5));
			break;

		case screenShop.eCategory.FightTicketRecover:	// バトルチケット回復
			Base2DObject pFightTicketRecover = new objectShopFightTicketRecover();
			objectId_ = addObject(pFightTicketRecover, ui17Object_.getManageGameObject(6));
			break;
		}
		
		// 生成したオブジェクトを再生.
		initializeImmediate(objectId_);
	}
	
	private void releaseCategory()
	{
		// オブジェクトの削除
		sendObjectDead(objectId_);

		// 全て非表示に設定する
		ui17Object_.setManageObjectVisible(false);
		// Hiding everything and then showing index 1 resets the shared UI to the same state start
		// leaves it in.
		ui17Object_.setManageObjectVisible(1, true);	// Partsは常に表示する

		//============================================================.

		// ネットワークエラーハンドラ.
		if(NetBaseObject.isReleasedErrorCallback() == false)
		{
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		
		// The error callback is released on every category switch, so any handler the old object
		// left registered is dropped.
		NetBaseObject.releaseErrorCallBack();
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public override void	update()
	{
		// A switch takes two passes: Idle sees the new request, releases the old object and
		// creates the new one, then Ready records it as current, so for that one pass
		// iCurrentCategory_ still names the old category.
		switch(iStep_)
		{
		case eStep.Ready:
			iCurrentCategory_ = iNextCategory_;
			iStep_ = eStep.Idle;
			break;
			
		case eStep.Idle:
			// Requesting the category that is already current does nothing.
			if(iNextCategory_ != iCurrentCategory_)
			{
				releaseCategory();
				createCategory();
				iStep_ = eStep.Ready;
			}
			break;
		}
		
		//============================================================.
		
		// 親クラスの処理を呼ぶ.
		base.update();
	}
	
	// 開始前の準備ができたかどうかを返す通知.
	public override bool	readywait()
	{
		return false;
	}
	
	// 開始.
	public override void	start()
	{
		// 親クラスの処理を呼ぶ.
		base.start();
		
		//============================================================.
		
		ui17Object_ = new Base2DObject();
		// Must come before createCategory, because category objects are parented on this object's
		// managed objects.
		uint ui = addObject(ui17Object_, "UI_17");
		initializeImmediate(ui);
		
		ui17Object_.setupManageObjects(DefineUi.szUi17ObjectName);
		ui17Object_.setManageObjectVisible(false);
		ui17Object_.setManageObjectVisible(1, true);	// Partsは常に表示する
		
		// Creates the category held in iNextCategory_, which is Top unless a request arrived
		// first.
		createCategory();
		
		// 背景を暗くする
		BaseScreen.sendMessage(iMyPageScreenId_,
		                       screenMyPage.eReceiveMessage.SetBgEnable,
		                       new object[]{Color.white, 0.5f});
	}
	
	// 開始待ち.
	public override bool	loadwait()
	{
		// カメラ描画終了
		if(isLoadedScene("UI_17", "UI_17_Root") == false) return true;
		
		
		// 親画面がロードを終了していなかったらWaitで待つ.
		object pParentWaitFlag;
		// An OldScreeAlive reply of 1 from the parent keeps this screen waiting; null or any other
		// value lets loading continue.
		pParentWaitFlag = BaseScreen.sendMessage
			(
				iMyPageScreenId_,
				screenMyPage.eReceiveMessage.OldScreeAlive
			);
		if(pParentWaitFlag != null)
		{
			if((int)pParentWaitFlag == 1)
				return true;
		}
		
		// アンカー以下の位置を調整する
		SystemManager.SetSceneScreenSize(new string[] {
			"UI_17_Root/Camera/Anchor"
		});
		
		
		// 親クラスの処理を呼ぶ.
		return base.loadwait();
	}
	
	// ロード.
	public override void	load()
	{
		requestLoadScene(
			"UI_17",
			"UI_17_Root",
			true
		);
		
		// 親クラスの処理を呼ぶ.
		base.load();
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override void	end()
	{
		if( isObjectAlive(objectId_) )
		{
			// Only asks the category object to close; endwait does the waiting.
			sendMessageObject(objectId_, eSendMessage.Close);
		}
	
	}
	
	/// <summary>
	/// 終了待ち.
	/// </summary>
	public override bool	endwait()
	{
		// 終了しているかどうかを問い合わせる
		if( isObjectAlive(objectId_) && !GameManager.getReturnTitleSkipEndFlag() )
		{
			// Waits only while the object answers false; a non-bool answer, a dead object or the
			// return-title skip flag ends the wait at once.
			object pObjEnd = sendMessageObject(objectId_, eSendMessage.IsClose);
			if(pObjEnd is bool)
			{
				if((bool)pObjEnd == false)
				{
					return true;
				}
			}
		}
		
		//============================================================.
		
		// ネットワークエラーハンドラ.
		if(NetBaseObject.isReleasedErrorCallback() == false)
		{
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		
		// Released on every exit, as in releaseCategory, after the warning check above.
		NetBaseObject.releaseErrorCallBack();
		
		return false;
	}
	
	public override void	initialize()
	{
	}
	
	public override void	release()
	{
		DebugLog.Print("Release MyPage Shop", DebugLog.Category.ALL);
		
	}
	
	protected override object	messageCallback(object pMessage, object[] pArgs)
	{
		if(pMessage is screenMyPage.eReceiveMessage)
		{
			// Messages meant for the parent are forwarded using the id set by ScreenId. Before
			// that, iMyPageScreenId_ is 0.
			return BaseScreen.sendMessage(iMyPageScreenId_, pMessage, pArgs);
		}
		else if(pMessage is screenMyPage.eSendMessage)
		{
			switch((screenMyPage.eSendMessage)pMessage)
			{
			// A wrong argument only logs and drops to the forwarding checks below, which return
			// null.
			case screenMyPage.eSendMessage.ScreenId:
				if(!Utility.typeCheck(pArgs, new System.Type[] { typeof(uint) }))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				
				iMyPageScreenId_ = (uint)(pArgs[0]);
				return null;
			}
		}
		else if(pMessage is screenShop.eReceiveMessage)
		{
			switch((screenShop.eReceiveMessage)pMessage)
			{
			case eReceiveMessage.ChangeCategory:
				// 引数チェック
				if(!Utility.typeCheck(pArgs, new System.Type[] { typeof(screenShop.eCategory) }))
				{
					DebugLog.PrintError("argument error");
				}
				else
				{
					// A stored return category overrides the argument: after JumpDiamondPurchase
					// from StaminaRecover, the next ChangeCategory goes back to StaminaRecover,
					// whatever it asked for, and clears the stored value.
					if(iBackCategory_ != BACK_CATEGORY_NULL) {
						iNextCategory_ = ( screenShop.eCategory )iBackCategory_;
						iBackCategory_ = BACK_CATEGORY_NULL;
					} else {
						iNextCategory_ = (screenShop.eCategory)pArgs[0];
					}
					return null;
				}
				break;
				
			case eReceiveMessage.JumpDiamondPurchase:
				// Remembers the category shown now, so the next ChangeCategory returns to it.
				iBackCategory_ = (int)iCurrentCategory_;
				iNextCategory_ = screenShop.eCategory.DiamondPurchase;
				return null;
				
			case eReceiveMessage.GetUiScene:
				// Lets category objects reach the shared UI_17 object.
				return ui17Object_;
				
			}
		}
		
		// Each dialog message type reaches the category object only while its own category is
		// current; any message not matched in this method ends with a null result.
		if(iCurrentCategory_ == screenShop.eCategory.StaminaRecover
		   && pMessage is objectStaminaDialog.eSendMessage)
		{
			sendMessageObject(objectId_, pMessage, pArgs);
		}

		if(iCurrentCategory_ == screenShop.eCategory.ItemExtension
		   && pMessage is objectItemSpaceDialog.eSendMessage)
		{
			sendMessageObject(objectId_, pMessage, pArgs);
		}

		if(iCurrentCategory_ == screenShop.eCategory.CharacterExtension
		   && pMessage is objectUnitSpaceDialog.eSendMessage)
		{
			sendMessageObject(objectId_, pMessage, pArgs);
		}
		   
		if(iCurrentCategory_ == screenShop.eCategory.FightTicketRecover
		   && pMessage is objectFightTicketDialog.eSendMessage)
		{
			sendMessageObject(objectId_, pMessage, pArgs);
		}

		if(iCurrentCategory_ == screenShop.eCategory.EquipmentExtension
		   && pMessage is objectEquipSpaceDialog.eSendMessage)
		{
			sendMessageObject(objectId_, pMessage, pArgs);
		}
		
		return null;
	}
}
