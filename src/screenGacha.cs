/*
 * Runs the gacha screen, which shows one category view (top, confirm, emission, result) at a time
 * inside the UI_12 scene and keeps the data those views share. load and loadwait bring in the
 * scene, and start builds the two UI root objects before it creates the first view. update then
 * swaps views: a ChangeCategory message only sets the next category, and the Idle step releases
 * the old view and creates the new one. messageCallback routes messages: my-page requests go to
 * the my-page screen, icon and dialog results go to the current view, and this screen's own
 * messages read or write the stored gacha state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class screenGacha : BaseScreen {
	//gacha
	public const	int		GACHA_LIMIT_PLUS_UNIT			= 100;		//!< 所持可能数がプラスしていて超えた場合のリミット

	/// <summary>
	/// Each value is also the index of its managed game object under the UI_12 root, so the order
	/// must match the objects that setupManageObjects registers; _Max is only a count and has no
	/// view.
	/// </summary>
	public enum eCategory {
		Top                 = 0,
		ConfirmNormal,
		ConfirmRare,
		ConfirmBox,
		EmissionDirect,
		ResultSingle,
		ResultContinuity,
		_Max,
	};

	public enum eSendMessage {
		Close = 0,
		IsClose,
	};

	public enum eReceiveMessage {
		ChangeCategory = 0,
		BackCategory,
		SetGachaType,
		GetGachaType,
		SetNumUnit,
		GetNumUnit,
		SetUnitData,
		GetUnitData,
		CalcPromotedLevel,
		GetPromotedLevel,
		GetPromotedRarity,
		SetReturnBoxGachaFlag,
		IsReturnBoxGachaFlag,
		SetReturnBoxGachaType,
		GetReturnBoxGachaType,
		GetUi12BgObject,
		SetGachaInfo,
		GetGachaInfo,
	};

	/// <summary>
	/// Ready commits a pending category as the current one, and Idle waits for the next category to
	/// differ from it.
	/// </summary>
	public enum eStep {
		None = 0,
		Ready,
		Idle,
		_Max,
	};

	/// <summary>
	/// Pairs a message with its arguments so that BackCategory can replay a list built by
	/// objectGachaTop through messageCallback.
	/// </summary>
	public class MessageList {
		public eReceiveMessage message;
		public object[] args;
		public MessageList(eReceiveMessage message, params object[] args){
			this.message = message;
			this.args = args;
		}
	};


	private			eCategory								iCurrentCategory_       = eCategory.Top;
	private			eCategory								iNextCategory_          = eCategory.Top;

	private			eStep									iStep_                  = eStep.None;
	/// <summary>
	/// Set by the my-page ScreenId message and used as the target of every message forwarded to the
	/// my-page screen.
	/// </summary>
	private			UInt32									iMyPageScreenId_;

	private			Base2DObject							ui12Object_             = null;
	private			Base2DObject							ui12BgObject_           = null;

	/// <summary>
	/// Id of the view object that exists now; end, endwait, releaseCategory and the forwarded icon
	/// and dialog messages all target it.
	/// </summary>
	private uint objectId_ = 0;

	//計算用
	private	List<SUnit_gacha> units_;
	private int promotedLevel_; //< 昇格後のレベル
	private int promotedRarity_; //< 昇格前のレアリティ
	private int numUnit_;//< 引数可能なユニットの空き数
	private bool returnBoxGachaFlag_; //< boxガチャが再度引けるかのフラグ
	private	objectGachaConfirmBox.eReturnType returnBoxGachaType_;//< boxガチャのさらに先のタイプ設定
	private INetReqMypages_getAsyncMypageData.CGachaInfo gachaInfo_;
	//---------------------------------
	// Constructor / Destructor
	//---------------------------------
	//---------------------------------
	// Function
	//---------------------------------
	public screenGacha(eCategory category) {
		DebugLog.Print("Construct MyPage Unit", DebugLog.Category.ALL);
		// Both fields start equal so the first Idle step does not recreate the view, because start
		// creates the initial one itself.
		iNextCategory_	= category;
		iCurrentCategory_ = iNextCategory_;

		iStep_			= eStep.Ready;
	}

	//------------------------
	// overload.
	//------------------------
	public override bool sendButtonMessage(InputReceiveParam pParam) {
		return base.sendButtonMessage(pParam);
	}

	public Base2DObject getUiObject() {
		return ui12Object_;
	}

	/// <summary>
	/// Needs ui12Object_ from start, because each view is parented to the managed game object at
	/// the category's index; the new id replaces objectId_ before it is initialized at once.
	/// </summary>
	private void createCategory(){

		switch(iNextCategory_)
		{
		case eCategory.Top:
			Base2DObject objectGachaTop = new objectGachaTop();
			objectId_ = addObject(objectGachaTop, ui12Object_.getManageGameObject((int)iNextCategory_));
			break;

		case eCategory.ConfirmNormal:
			Base2DObject objectGachaConfirmNormal = new objectGachaConfirmNormal();
			objectId_ = addObject(objectGachaConfirmNormal, ui12Object_.getManageGameObject((int)iNextCategory_));
			break;

		case eCategory.ConfirmRare:
			Base2DObject objectGachaConfirmRare = new objectGachaConfirmRare();
			objectId_ = addObject(objectGachaConfirmRare, ui12Object_.getManageGameObject((int)iNextCategory_));
			break;

		case eCategory.ConfirmBox:
			Base2DObject objectGachaConfirmBox = new objectGachaConfirmBox();
			objectId_ = addObject(objectGachaConfirmBox, ui12Object_.getManageGameObject((int)iNextCategory_));
			break;

		case eCategory.EmissionDirect:
			Base2DObject objectGachaEmissionDirect = new objectGachaEmissionDirect();
			objectId_ = addObject(objectGachaEmissionDirect, ui12Object_.getManageGameObject((int)iNextCategory_));
			break;

		case eCategory.ResultSingle:
			Base2DObject objectGachaResultSingle = new objectGachaResultSingle();
			objectId_ = addObject(objectGachaResultSingle, ui12Object_.getManageGameObject((int)iNextCategory_));
			break;

		case eCategory.ResultContinuity:
			Base2DObject objectGachaResultContinuity = new objectGachaResultContinuity();
			objectId_ = addObject(objectGachaResultContinuity, ui12Object_.getManageGameObject((int)iNextCategory_));
			break;
		}

		initializeImmediate(objectId_);
	}

	/// <summary>
	/// Asks the current view to close, and endwait then waits for it to finish.
	/// </summary>
	public override void end() {
		if(isObjectAlive(objectId_)) {
			sendMessageObject(objectId_, eSendMessage.Close);
		}

	}

	/// <summary>
	/// Returning true keeps the screen waiting. That happens while the view is alive and answers
	/// IsClose with false, unless the return-to-title skip flag is set.
	/// </summary>
	public override bool endwait() {
		if(isObjectAlive(objectId_) && !GameManager.getReturnTitleSkipEndFlag()) {
			object result = sendMessageObject(objectId_, eSendMessage.IsClose);
			// A reply that is not a bool, or is null, does not hold the screen, so the cleanup
			// below runs.
			if(result is bool && (bool)result == false) {
				return true;
			}
		}

		//エラーイベント破棄チェック
		if(NetBaseObject.isReleasedErrorCallback() == false) {
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		//イベントの開放処理
		NetBaseObject.releaseErrorCallBack();

		return false;
	}

	/// <summary>
	/// Kills the current view and hides both UI roots before the next view is created, and drops
	/// any network error callback that the old view left registered.
	/// </summary>
	private void releaseCategory()
	{
		sendObjectDead(objectId_);

		ui12Object_.setManageObjectVisible(false);
		ui12BgObject_.setManageObjectVisible(false);

		//エラーイベント破棄チェック
		if(NetBaseObject.isReleasedErrorCallback() == false) {
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		//イベントの開放処理
		NetBaseObject.releaseErrorCallBack();
	}

	public override void update() {

		// A change requested by ChangeCategory takes two frames. Idle sees next != current,
		// rebuilds the view and goes back to Ready, and the next Ready step copies next into
		// current.
		switch(iStep_) {
		case eStep.Ready:
			iCurrentCategory_ = iNextCategory_;

			iStep_ = eStep.Idle;
			
			break;

		case eStep.Idle:

			if(iNextCategory_ != iCurrentCategory_)
			{
				releaseCategory();

				createCategory();

				iStep_ = eStep.Ready;
			}

			break;
		}
		
		base.update();
	}

	public override bool readywait() {
		return base.readywait();
	}

	public override void start() {
		base.start();

		// The foreground root and the background root are built and hidden in this order, and both
		// must exist before createCategory and releaseCategory use them.
		ui12Object_ = new Base2DObject();
		UInt32 objectId = addObject(ui12Object_, "UI_12", "UI_12_Root");
		initializeImmediate(objectId);
		ui12Object_.setupManageObjects(DefineUi.szUi12ObjectName);
		ui12Object_.setManageObjectVisible(false);
		
		ui12BgObject_ = new Base2DObject();
		objectId = addObject(ui12BgObject_, "UI_12", "UI_12_bg_Root");
		initializeImmediate(objectId);
		ui12BgObject_.setupManageObjects(DefineUi.szUi12BgObjectName);
		ui12BgObject_.setManageObjectVisible(false);

		createCategory();

		// Asks the my-page screen to enable its background with a white color and 0.5f.
		BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new Color(1f, 1f, 1f), 0.5f);
	}

	public override bool loadwait() {

		// Keeps loading while the UI_12 scene is not loaded yet.
		if( !isLoadedScene("UI_12") ) {
			return true;
		}

		// 古いScreenが居るかどうか.
		object object_oldscreen = (object)BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive);
		if(object_oldscreen != null){
			// The my-page screen answers 1 while the previous screen is still alive; any other
			// value, or null, lets loading go on.
			if( 1 == (int)object_oldscreen){
				return true;
			}
		}

		// Fits both camera anchors to the screen only once the scene objects exist.
		SystemManager.SetSceneScreenSize (new string[]{"UI_12_Root/Camera/Anchor", "UI_12_bg_Root/Camera/Anchor"});

		return base.loadwait();
	}

	public override void load() {
		// Both roots are loaded from the single UI_12 scene.
		string[] rootGameObjectNames = new string[] {"UI_12_Root", "UI_12_bg_Root"};
		requestLoadScene("UI_12", "UI_12_Root", rootGameObjectNames, true);

		base.load();
	}

	public override void initialize() {
	}

	public override void release() {
		base.release();

		DebugLog.Print("Release MyPage Gacha", DebugLog.Category.ALL);
	}
	/// <summary>
	/// メッセージを受けたとき.
	/// </summary>
	/// <param name="message">メッセージの種類</param>
	/// <param name="args">その他引数</param>
	protected override object messageCallback(object message, object[] args) {
		// screenMyPageへの送信.
		if(message is screenMyPage.eReceiveMessage) {
			return BaseScreen.sendMessage(iMyPageScreenId_, message, args);
		}

		// screenMyPageから受け取ったメッセージ.
		if(message is screenMyPage.eSendMessage) {
			screenMyPage.eSendMessage eMessage = (screenMyPage.eSendMessage)message;

			switch(eMessage) {
			case screenMyPage.eSendMessage.ScreenId:
				// A wrong argument type is logged and ignored, so the old screen id stays.
				if( !Utility.typeCheck(args, new Type[]{typeof(uint)}) ){
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				iMyPageScreenId_ = (uint)args[0];
				break;
			}
			//最後尾でreturnすること
			return null;
		}

		// Unit icon events go straight to the current view and return its answer.
		if(message is UnitIcon.eMessage) {
			return sendMessageObject(objectId_, message, args);
		}

		// 自身への送信.
		if(message is eReceiveMessage) {
			switch( (eReceiveMessage)message ){
			case eReceiveMessage.ChangeCategory:
				// Only args[0] is type-checked here, not the whole argument array.
				if ( !Utility.typeCheck(args[0], typeof(eCategory)) ) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				// Takes effect on a later update, not at once.
				iNextCategory_ = (eCategory)args[0];
				break;

			case eReceiveMessage.BackCategory :
				//ガチャ結果画面に居て戻る場合はしっかり状態取ってからシーンを戻す
				if(!GameManager.isFirstPlayClear()){
					iNextCategory_ = eCategory.Top;
					return null;
				}
				INetReqMypages_getAsyncMypageData.CGachaItem gachaItem = BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetGachaItem) as INetReqMypages_getAsyncMypageData.CGachaItem;
				INetReqMypages_getAsyncMypageData.CGachaInfo costPattern = null;
				// Finds the entry in the my-page gacha list whose id matches the stored
				// gachaInfo_, so the cost pattern that is shown comes from the latest list.
				for (int i = 0; i < gachaItem.list.Count; i++) {
					if (this.gachaInfo_.id == gachaItem.list[i].id) {
						costPattern = gachaItem.list[i];
						break;
					}
				}
				//詰んだ場合はトップに戻って頂く
				if(costPattern == null){
					iNextCategory_ = eCategory.Top;
					return null;
				}

				// The returned messages are replayed in order through this same callback, so they
				// can set the gacha info and type and change the category as if they had been sent
				// one by one.
				List<MessageList> messageList = objectGachaTop.SetInfoSendMessageList(costPattern);
				if(messageList == null){
					iNextCategory_ = eCategory.Top;
					return null;
				}
				for (int i = 0; i < messageList.Count; i++)
					messageCallback(messageList[i].message, messageList[i].args);


				return null;
			case eReceiveMessage.SetGachaType:
				if ( !Utility.typeCheck(args, new Type[]{typeof(GameManager.eGachaType)}) ) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				// The boxed enum is unboxed through int before the cast to the gacha type.
				GameManager.setGachaType((GameManager.eGachaType)(int)args[0]);
				break;
			case eReceiveMessage.GetGachaType:
				return GameManager.getGachaType();
			case eReceiveMessage.SetNumUnit:
				if ( !Utility.typeCheck(args, new Type[]{typeof(int)}) ) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				numUnit_ = (int)args[0];
				break;
			case eReceiveMessage.GetNumUnit:
				return numUnit_;

			case eReceiveMessage.SetUnitData:
				if ( !Utility.typeCheck(args, new Type[]{typeof(List<SUnit_gacha>) }) ) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				// The list is stored as given, without a copy, and GetUnitData returns that same
				// reference.
				units_ = (List<SUnit_gacha>)args[0];

				//TIPS登録
				foreach(SUnit_gacha use_unit in units_)
				{
					// Null entries are skipped, and every other unit has its collection sequence
					// id sent to the my-page screen with status value 2.
					if(use_unit != null)
					{
						BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetUnitCollectionStatus, (uint)use_unit.collection_seq_id, (uint)2);
					}
				}
				break;
			case eReceiveMessage.GetUnitData:
				return units_;

			case eReceiveMessage.CalcPromotedLevel:
				// Draws the promotion again, which can be random, and returns the new level;
				// GetPromotedLevel reads the stored value without drawing again.
				calcPromotedLevel();
				return promotedLevel_;
			case eReceiveMessage.GetPromotedLevel:
				return promotedLevel_;
			case eReceiveMessage.GetPromotedRarity:
				return promotedRarity_;

			case eReceiveMessage.SetReturnBoxGachaFlag:
				if ( !Utility.typeCheck(args, new Type[]{typeof(bool)}) ) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				returnBoxGachaFlag_ = (bool)args[0];
				break;
			case eReceiveMessage.IsReturnBoxGachaFlag:
				return returnBoxGachaFlag_;
			case eReceiveMessage.SetReturnBoxGachaType:
				if ( !Utility.typeCheck(args, new Type[]{typeof(objectGachaConfirmBox.eReturnType)}) ) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				// Unboxed through int before the cast, the same way SetGachaType does it.
				returnBoxGachaType_ = (objectGachaConfirmBox.eReturnType)(int)args[0];
				break;
			case eReceiveMessage.GetReturnBoxGachaType:
				return returnBoxGachaType_;
			case eReceiveMessage.GetUi12BgObject:
				return ui12BgObject_;
			case eReceiveMessage.SetGachaInfo:
				if ( !Utility.typeCheck(args, new Type[]{typeof(INetReqMypages_getAsyncMypageData.CGachaInfo)}) ) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				gachaInfo_ = (INetReqMypages_getAsyncMypageData.CGachaInfo)args[0];
				break;
			case eReceiveMessage.GetGachaInfo:
				return gachaInfo_;
			}
		}

		//For selectUnitの結果通知
		if(message is objectUnitSpaceDialog.eSendMessage)
		{

			sendMessageObject(objectId_, message, args);
		}

		return null;
	}


	/// <summary>
	/// Sets promotedLevel_ and promotedRarity_ from the drawn units. The defaults are level 0 and
	/// rarity 1, which stay in place when units_ is null or the unit count is too small.
	/// </summary>
	private void calcPromotedLevel(){

		promotedLevel_ = 0;
		promotedRarity_ = 1;

		if(units_ == null){
			return;
		}

		switch(GameManager.getGachaType()){
		case GameManager.eGachaType.Normal:
		{
			promotedLevel_ = 0;
			promotedRarity_ = units_[0].rarity;
			break;
		}
		case GameManager.eGachaType.Rare:
		{
			if(units_.Count >= 1){
				promotedRarity_ = units_[0].rarity;
				int unitRarity = units_[0].rarity;
				switch(unitRarity){
				case 4:
				{
					// Random.Range with ints leaves out the upper bound, so randMix runs from 0 to
					// 98 (99 values); here 40 of them (0–39) give level 1.
					int randMix = UnityEngine.Random.Range(0, 99);
					if(randMix < 40){
						promotedLevel_ = 1;
					}
					else{
						promotedLevel_ = 0;
					}
				}
					break;
				case 5:
				{
					int randMix = UnityEngine.Random.Range( 0, 99 );
					// 0–29 give level 1, 30–69 give level 2, and 70–98 give level 0.
					if(randMix < 30){
						promotedLevel_ = 1;
					}
					else if(randMix < 70){
						promotedLevel_ = 2;
					}
					else{
						promotedLevel_ = 0;
					}
				}
					break;
				case 6:
				{
					int randMix = UnityEngine.Random.Range( 0, 99 );
					// 0–39 give level 1, 40–69 give level 2, 70–89 give level 3, and 90–98 give
					// level 0.
					if(randMix < 40){
						promotedLevel_ = 1;
					}
					else if(randMix < 70){
						promotedLevel_ = 2;
					}
					else if(randMix < 90){
						promotedLevel_ = 3;
					}
					else{
						promotedLevel_ = 0;
					}
				}
					break;
				default:
					promotedLevel_ = 0;
					break;
				}
			}
			break;
		}
		case GameManager.eGachaType.Rare10:
		{
			// Only the 11th unit (index 10) counts. Its level is its rarity minus 3, kept within 0
			// to 3; for example rarity 5 gives 2, rarity 3 gives 0 and rarity 7 gives 3.
			if(units_.Count >= 11){
				promotedRarity_ = units_[10].rarity;
				int unitRarity = units_[10].rarity;
				promotedLevel_ = Mathf.Min(3, Mathf.Max(0, unitRarity-3) );
			}
			break;
		}
		case GameManager.eGachaType.Box:
		{
			if(units_.Count >= 1){
				promotedLevel_ = 0;
				promotedRarity_ = units_[0].rarity;
			}
			break;
		}
		case GameManager.eGachaType.RareContinue:
		{
			// The last unit of a continuous draw decides the result. For example continue_count 10
			// plus bonus_count 1 gives 11, so units_[10] is read with the same 0 to 3 clamp as
			// Rare10; without a bonus the defaults stay.
			int gachaNum = gachaInfo_.continue_count + gachaInfo_.bonus_count;
			if(units_.Count >= gachaNum && gachaInfo_.bonus_count >= 1){
				promotedRarity_ = units_[gachaNum - 1].rarity;
				int unitRarity = units_[gachaNum - 1].rarity;
				promotedLevel_ = Mathf.Min(3, Mathf.Max(0, unitRarity-3) );
			}
			break;
		}
		default:
			Debug.Log("gacha type is unknows.");
			break;
		}
	}
}
