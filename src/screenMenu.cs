/*
 * Runs the menu screen: it loads the UI_19 scene, creates the shared objectMenu object and then
 * one object for the current category. A ChangeCategory message only sets iNextCategory_. Update
 * notices the difference in its Idle step, kills the old category object, creates the new one and
 * passes through Ready, which makes the new category current. messageCallback routes messages to
 * the MyPage screen, the menu object or the current category object. It also keeps record data,
 * per-id character book data and a collection-flag marker for the category objects to query.
 */
using System.Collections.Generic;
using UnityEngine;

public class screenMenu : BaseScreen
{	// シーンのボタンのID
	public enum eButtonLocalId
	{
		None = 0,

		Back,

		PlayerInfo,

		NewInfo,

		Option,

		CharaBook,

		EquipBook,

		ItemBook,

		Code,

		Help,
		
		Credit,

		OpDemo,

		Support,

		CommentEdit,

		NameEdit,

		Record,

		CharaBookBack,
		
		EquipBookBack,
		
		ItemBookBack,
		
		EquipWindowBack,
		
		ItemWindowBack,

		Mobage,

		PrivacyPolicy,
	}

	public enum eCategory
	{
		Top,
		PlayerInfo,
		Record,
		NewInfo,
		Option,

		CharaBook,
		EquipBook,
		ItemBook,

		Code,
		Help,
		Credit,
		OpDemo,
		Support,
		
		_Max,
	}
	
	public enum eStep
	{
		None,

		Ready,
		Idle,
		
		_Max,
	}

	// 変数
	private eCategory		iCurrentCategory_;
	/// <summary>
	/// iNextCategory_ is the requested category and iCurrentCategory_ the one built; update
	/// compares them to decide when to rebuild.
	/// </summary>
	private eCategory		iNextCategory_;
	private eStep			iStep_;
	
	/// <summary>
	/// Set by the ScreenId message; MyPage-bound messages and the alive check in loadwait use it.
	/// </summary>
	private uint			iMyPageScreenId_;

	/// <summary>
	/// objectMenuId_ is the shared menu object made in start; objectId_ holds the current category
	/// object and is replaced by each createCategory.
	/// </summary>
	private uint			objectMenuId_;
	private uint			objectId_;

	// 戦績データ
	private INetReqMenus_getBattleRecord.SResponce	recordData_;

	// キャラクター図鑑データ
	private Dictionary< uint, INetReqCollections_getUnit.SResponce>	charaBookData_;

	// 図鑑取得フラグ新規チェック
	private bool									updateCollectionFlags_;

	// 遷移元のマイページカテゴリ
	private screenMyPage.eCategory					srcCategory_;

	//=========================================================================
	/**
	*	コンストラクタ
	*/
	public screenMenu( eCategory startCategory , screenMyPage.eCategory srcCategory = screenMyPage.eCategory.None ){
		DebugLog.Print("Construct Menu StartCategory=" + startCategory.ToString(), DebugLog.Category.ALL);

		// Both start equal, so the first Ready step sees no change; start builds the first
		// category.
		iNextCategory_	= startCategory;
		iCurrentCategory_ = iNextCategory_;
		iStep_ = eStep.Ready;
				
		//タイトルから飛んできたMenuだった時は何も出ないようにするので。
		if( startCategory == eCategory.Top ){
			// A menu opened at Top gets no source MyPage category, whatever was passed.
			srcCategory_ = screenMyPage.eCategory.None;
		}else{
			srcCategory_ = srcCategory;
		}
	}

	//=========================================================================
	/**
	*	ボタンメッセージ送信
	*/
	public override bool sendButtonMessage(InputReceiveParam pParam) { return base.sendButtonMessage(pParam); }

	//=========================================================================
	/**
	*	カテゴリ生成
	*/
	private void createCategory()
	{
		// Builds iNextCategory_, since update calls this before Ready makes current equal to next.
		// Most categories get their root GameObject from objectMenu through GetManageGameObject;
		// Code, Help, Credit, OpDemo and Support all ask for the PlayerInfo one.
		switch( iNextCategory_ ){
			case	eCategory.Top:
				BaseObject	top	= new objectMenuTop();
				objectId_	= addObject( top, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.Top}) as GameObject );
				break;
			case	eCategory.PlayerInfo:
				BaseObject	player	= new objectMenuPlayerInfo(srcCategory_);
				objectId_	= addObject( player, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.PlayerInfo}) as GameObject );
				break;
			case	eCategory.Record:
				BaseObject	record	= new objectMenuRecord();
				objectId_	= addObject( record, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.Record}) as GameObject );
				break;
			case	eCategory.Option:
				BaseObject	opt		= new objectBattleMenuSetUp( false );
				// Option instead uses the UI_00_setup object under the scene's UI_setup_Root.
				objectId_	= addObject( opt, Utility.getGameObject(GameObject.Find( "UI_setup_Root" ), "UI_00_setup") );
				break;
			case	eCategory.CharaBook:
			{
				BaseObject	charabook	= new objectMenuCharaBook();
				objectId_	= addObject( charabook, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.CharaBook}) as GameObject );
				break;
			}
			case	eCategory.EquipBook:
			{
				BaseObject	equipbook	= new objectMenuEquipBook();
				objectId_	= addObject( equipbook, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.EquipBook}) as GameObject );
				break;
			}
			case	eCategory.ItemBook:
			{
				BaseObject	itembook	= new objectMenuItemBook();
				objectId_	= addObject( itembook, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.ItemBook}) as GameObject );
				break;
			}
			case	eCategory.Code:
				BaseObject	code	= new objectMenuCode();
				objectId_	= addObject( code, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.PlayerInfo}) as GameObject );
				break;
			case	eCategory.Help:
				BaseObject	help	= new objectMenuHelp();
				objectId_	= addObject( help, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.PlayerInfo}) as GameObject );
				break;
			case	eCategory.Credit:
				BaseObject	credit	= new objectMenuCredit();
				objectId_	= addObject( credit, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.PlayerInfo}) as GameObject );
				break;
			case	eCategory.OpDemo:
				BaseObject	opdemo	= new objectMenuOpDemo();
				objectId_	= addObject( opdemo, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.PlayerInfo}) as GameObject );
				break;
			case	eCategory.Support:
				BaseObject	support	= new objectMenuSupport();
				objectId_	= addObject( support, sendMessageObject(objectMenuId_, objectMenu.eReceiveMessage.GetManageGameObject, new object[]{ EUi19Object.PlayerInfo}) as GameObject );
				break;
		}
		
		initializeImmediate(objectId_);
	}

	//=========================================================================
	/**
	*	カテゴリ解放
	*/
	private void releaseCategory()
	{
		// Kills the category object, then warns if a network error callback is still registered;
		// it is released either way, so the next category starts without it.
		sendObjectDead(objectId_);

		if( NetBaseObject.isReleasedErrorCallback() == false )
		{
			//こっちに来たら、Loadが残ってる。
			UnityEngine.Debug.LogWarning("warning : Network error callback is not release!!" );				
		}
		
		NetBaseObject.releaseErrorCallBack();
	}

	//=========================================================================
	/**
	*	更新
	*/
	public override void update()
	{
		switch(iStep_)
		{

		case eStep.Ready:
			// Ready adopts the requested category and goes idle.
			iCurrentCategory_ = iNextCategory_;

			iStep_ = eStep.Idle;
			break;

		case eStep.Idle:
			if(iNextCategory_ != iCurrentCategory_)
			{
				// The old object is released before the new one is created, and the next frame's
				// Ready step makes the new category current.
				releaseCategory();
				createCategory();
				iStep_ = eStep.Ready;
			}
			break;
		}

		base.update();
	}

	//=========================================================================
	/**
	*	セットアップ待ち
	*/
	public override bool readywait()
	{
		return base.readywait();
	}

	//=========================================================================
	/**
	*	スタート
	*/
	public override void start()
	{
		base.start();

		// The menu object must exist before createCategory, since most categories take their
		// GameObject from it.
		objectMenuId_ = addObject( new objectMenu(), "UI_19" );
		initializeImmediate(objectMenuId_);

		createCategory();
	}

	//=========================================================================
	/**
	*	ロード待ち
	*/
	public override bool loadwait()
	{
		// Returning true means keep waiting: first until the UI_19 scene is loaded, then while
		// MyPage answers OldScreeAlive with 1.
		if (!isLoadedScene("UI_19", "UI_19_Root"))
		{
			return true;
		}

		object ret = BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive);		// MyPage側も生存チェック
		// A null or non-1 answer lets loading continue.
		if (ret != null)
		{
			int frag = (int)ret;
			if (frag == 1) {
				return true;
			}
		}
		
		// Only after both waits is the scene's camera anchor sized to the screen.
		SystemManager.SetSceneScreenSize(new string[]{"UI_19_Root/Camera/Anchor"});

		return base.loadwait();
	}

	//=========================================================================
	/**
	*	ロード
	*/
	public override void load()
	{
		base.load();
		
		// Requests the UI_19 scene that loadwait waits for.
		requestLoadScene("UI_19", "UI_19_Root",true);
	}

	//=========================================================================
	/**
	*	初期化
	*/
	public override void initialize()
	{
	}
	
	//=========================================================================
	/**
	*	終了シーケンス開始
	*/
	public override void end()
	{
	    // Only the current category object is asked to close.
	    if (isObjectAlive(objectId_))
	    {
	        sendMessageObject(objectId_, eSendMessage.Close);
	    }
	}

	//=========================================================================
	/**
	*	終了シーケンス完了待ち
	*/
	public override bool endwait()
	{
	    // Keeps waiting while any object answers IsClose with false; non-bool answers are ignored.
	    // The wait is skipped when the category object is gone or the return-to-title skip flag is
	    // set.
	    if (isObjectAlive(objectId_) && !GameManager.getReturnTitleSkipEndFlag())
	    {
	        foreach (KeyValuePair<uint, object> data in sendMessageObjectAll(eSendMessage.IsClose))
	        {
	            if (data.Value is bool)
	            {
	                if (!(bool)data.Value)
	                {
						return true;
					}
				}
			}
		}

		return false;
	}

	//=========================================================================
	/**
	*	破棄
	*/
	public override void release()
	{
		base.release();

		DebugLog.Print("Release Menu", DebugLog.Category.ALL);
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// メッセージ受信時の処理
	/// </summary>
	protected override object messageCallback(object message, object[] args)
	{
		// Menu以外が送信した場合はカテゴリに飛ばす
		if(message is screenMyPage.eReceiveMessage)
		{
			// MyPage messages are passed through to the MyPage screen, whose id must first be set
			// by ScreenId; before that it is 0.
			return BaseScreen.sendMessage(iMyPageScreenId_, message, args);
		}

		if(message is screenMyPage.eSendMessage)
		{
			switch((screenMyPage.eSendMessage)message)
			{
			// A bad argument is logged and falls through to the null return.
			case screenMyPage.eSendMessage.ScreenId:
				// まずはswitch分岐で該当パターンをreturnする
				if(!Utility.typeCheck(args, typeof(uint)))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					iMyPageScreenId_ = (uint)args[0];
					return null;
				}
				break;
			}
			return null;
		}

		if(message is objectMenu.eReceiveMessage)
		{
			// Menu-object messages go to the shared menu object; UnitIcon messages go to the
			// current category object.
			return sendMessageObject(objectMenuId_, message, args);
		}

		if(message is UnitIcon.eMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}

		if(message is screenMenu.eReceiveMessage)
		{
			switch((screenMenu.eReceiveMessage)message)
			{
			case screenMenu.eReceiveMessage.ChangeCategory:
				// まずはswitch分岐で該当パターンをreturnする
				if(!Utility.typeCheck(args, typeof(screenMenu.eCategory)))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					// Only records the request; the switch happens on the next update's Idle step.
					iNextCategory_ = (eCategory)args[0];
					return null;
				}
				break;
			case screenMenu.eReceiveMessage.SetRecordData:
				// まずはswitch分岐で該当パターンをreturnする
				if(!Utility.typeCheck(args, typeof(INetReqMenus_getBattleRecord.SResponce)))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					recordData_ = (INetReqMenus_getBattleRecord.SResponce)args[0];
					return null;
				}
				break;
			case screenMenu.eReceiveMessage.GetRecordData:
				// Returns whatever SetRecordData stored last.
				return recordData_;
			case screenMenu.eReceiveMessage.SetCharaBookData:
				// まずはswitch分岐で該当パターンをreturnする
				if(!Utility.typeCheck(args, typeof(uint), typeof(INetReqCollections_getUnit.SResponce)))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					if (charaBookData_ == null)
					{
						charaBookData_ = new Dictionary< uint , INetReqCollections_getUnit.SResponce >() ;
					}
					// Args are (id, response); the dictionary is made on first use, and an entry
					// for the same id is replaced.
					charaBookData_[(uint)args[0]] = (INetReqCollections_getUnit.SResponce)args[1];
					return null;
				}
				break;
			case screenMenu.eReceiveMessage.GetCharaBookData:
				// まずはswitch分岐で該当パターンをreturnする
				if(!Utility.typeCheck(args, typeof(uint)))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					// Returns null when nothing is stored yet or the id is missing.
					if( charaBookData_ != null )
					{
						INetReqCollections_getUnit.SResponce ret;
						if(charaBookData_.TryGetValue((uint)args[0], out ret))
						{
							return ret;
						}
					}
					return null;
				}
				break;
			case screenMenu.eReceiveMessage.SetCollectionFlags:
				INetReqCollections_getFlags.SResponce p;
				if(!Utility.getParams(args, out p))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					// The flags are forwarded to MyPage and the marker is set; this class never
					// sets it back, so IsUpdateCollectionFlags keeps returning true.
					BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetCollectionFlags, p);
					//図鑑未読フラグ更新したらMyPageにも知らせる。
					updateCollectionFlags_ = true;
					return null;
				}
				break;
			case screenMenu.eReceiveMessage.IsUpdateCollectionFlags:
				return updateCollectionFlags_;
			}
		}
 
		// Any other message, and each failed argument check, ends here with null.
		return null;
	}

	/// <summary>
	/// Messages that messageCallback handles on this screen itself.
	/// </summary>
	public enum eReceiveMessage
	{
		ChangeCategory,
		SetRecordData,
		GetRecordData,
		SetCharaBookData,
		GetCharaBookData,
		
		SetCollectionFlags,		// 図鑑フラグ登録
		IsUpdateCollectionFlags,// 図鑑フラグ更新有無
	}
	
	/// <summary>
	/// Close goes to the category object in end; IsClose goes to every object in endwait.
	/// </summary>
	public enum eSendMessage
	{
		Close,
		IsClose,
	}
}
