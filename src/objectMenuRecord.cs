/*
 * Shows the player's battle records inside the menu, using record data already held by the menu
 * screen or fetched over the network. The data is grouped into category lists and laid out in a
 * scroll view as captions, names and values from top to bottom. update runs a step machine through
 * load, in-animation, waiting for input, out-animation and End, and can run several steps in one
 * call while the step keeps changing. sendButtonMessage only records a Back choice while in Wait.
 * messageCallback lets the menu screen request a close or ask whether End has been reached.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戦績
/// </summary>
public class objectMenuRecord : Base2DObject
{

	/// <summary>
	/// Per-stat parameters read as JSON from message data: category picks the list the stat joins,
	/// field is the key read from the response, and max_value caps the shown number.
	/// </summary>
	private class ParamsData
	{
		public int category;
		public string field = string.Empty;
		public long max_value;
	}
	
	/// <summary>
	/// One category section: its caption text and the rows drawn under it, in insertion order.
	/// </summary>
	private class RecordList
	{
		public string caption_;
		public List<Record> items_;
	}

	/// <summary>
	/// One displayed row: a label and its value after capping.
	/// </summary>
	private class Record
	{
		public string name_;
		public long num_;


		//コンストラクタ
		public Record(string name, long num)
		{
			name_ = name;
			num_ = num;
		}
	}

	/// <summary>
	/// UIオブジェクト.
	/// </summary>
	private enum EUiObject
	{
		/// <summary>
		/// Indices into szUiObjectName, so this order must match that array; setupManageObjects
		/// registers the names and getManageObject fetches them by this numeric value.
		/// </summary>
		ItemName = 0,
		ItemNum,
		Caption,
		Atari,
		ScrollView,
		AnimTop,

		/// <summary>
		/// Count marker, not a UI object; szUiObjectName holds exactly this many (6) names.
		/// </summary>
		Max,
	}

	/// <summary>
	/// ステップ
	/// </summary>
	private enum eStep
	{
		/// <summary>
		/// Each *Init step does its one-time work and moves to its paired step, which then polls
		/// until its condition lets it advance.
		/// </summary>
		LoadInit = 0,
		Load,

		InInit,
		In,		// アニメーション中.

		WaitInit,
		Wait,	// ユーザー命令待ち.

		OutInit,
		Out,			// 終了アニメーション中.

		End,
	};

	/// <summary>
	/// ボタン
	/// </summary>
	private static readonly string[] szUiObjectName =
	{
		"Label01",
		"num01",
		"ruikeisenseki",
		
		"atari",
		"Scroll View",

		"UI_19_senseki",
	};
	
	/// <summary>
	/// update keeps looping while this changes within a call, and sendButtonMessage reacts only
	/// when it equals Wait.
	/// </summary>
	eStep step_;
	/// <summary>
	/// Defaults to None, which keeps Wait polling; sendButtonMessage sets it to Back.
	/// </summary>
	screenMenu.eButtonLocalId selectButton_;

	/// <summary>
	/// Created only when the menu screen has no cached data; while it is null, Load skips the
	/// network wait and lays out data_ directly.
	/// </summary>
	INetReqMenus_getBattleRecord netReq_;

	/// <summary>
	/// Response that gets laid out: either the menu screen's cached copy or the network result.
	/// </summary>
	INetReqMenus_getBattleRecord.SResponce data_;

	// screenMenuからの命令によるCloseか否か.
	bool close_;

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
		
		// Registers the UI templates by name so SetupNetData can fetch them by EUiObject index.
		setupManageObjects(szUiObjectName);
		
		// メニュー右のタイトル.
		sendMessageScreen(objectMenu.eReceiveMessage.SetTitleText, msgmng.getMessage(EResourceMessage.START_AUTO, 574));
		
		// ステップ初期化.
		step_ = eStep.LoadInit;

		sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutDisable, screenMyPage.eShortcut.Profile);
	}

	/// <summary>
	/// Sets up ネットから取得したデータを内部に持つ.
	/// </summary>
	/// <param name="data">Data.</param>
	void SetupNetData(INetReqMenus_getBattleRecord.SResponce data)
	{
		// The object is activated only here, once the data is ready in the Load step.
		setActiveFlag(true);

		// 全てのAnimationを止める
		Animation[] anims = getGameObject().GetComponentsInChildren<Animation>(false);
		foreach(Animation anim in anims)
		{
			anim.playAutomatically = false;
			Utility.setAnimZeroFrame(anim, null);
		}

		MessageManager msgMgr = SystemManager.getMessageManager();

		int playerCount = data.data.Count;
		List<RecordList> lists = new List<RecordList>();
		// Index i walks as many message codes as the response has entries; each i supplies both
		// the stat's parameters and its display name.
		for(int i = 0 ; i < playerCount ; ++i)
		{
			ParamsData param = MessageInterfadeClass.getMessageCodeJson<ParamsData>(EResourceMessage.PLAYER_RECORD_PARAMS, (ulong)i);
			// Codes without parameter data add no row.
			if(param == null)
				continue;

			string name = msgMgr.getMessageCode(EResourceMessage.PLAYER_RECORD_NAME, (ulong)i);
			
			// カテゴリが未追加の場合は追加しておく
			while(lists.Count <= param.category)
			{
				lists.Add(null);
			}

			RecordList list = null;
			if(lists[param.category] == null)
			{
				list = new RecordList();
				// The caption's message id is 580 plus the category, so category 2 reads message
				// 582.
				list.caption_ = msgMgr.getMessage(EResourceMessage.START_AUTO, 580+param.category);
				list.items_ = new List<Record>();
				lists[param.category] = list;
			}
			else
			{
				list = lists[param.category];
			}

			// Looks the stat up by its field key and clamps it, e.g. 12000 with max_value 9999
			// shows 9999.
			long num = data.data[param.field];
			if(num > param.max_value)
				num = param.max_value;

			list.items_.Add(new Record(name, num));
		}

		GameObject routeName = null;
		GameObject routeNum = null;

		GameObject topGo = null;
		GameObject bottomGo = null;

		// Running Y for the next label; it only decreases as rows are placed downward.
		float posY = 0.0f;
		// Spacing trace for a first category with two rows: caption at 0, rows at -20 and -50,
		// next caption at -114 (20 + 30 + 30 + 34).
		for(int i = 0 ; i < lists.Count ; ++i)
		{
			if(lists[i] == null)
				continue;

			// カテゴリ名のラベル
			Base2DObject baseObj = getManageObject((int)EUiObject.Caption, ("caption"+i));
			initializeImmediate(addObject(baseObj, baseObj.getRootGameObject()));
			
			// dataのY軸を変更	
			Vector3 vec = new Vector3();
			vec = baseObj.getGameObject().transform.localPosition;
			vec.y = posY;
			
			// Keeps the template's X and Z and replaces only Y, storing it in the object's own
			// position and then copying it to the transform.
			baseObj.setPos(vec);
			baseObj.getGameObject().transform.localPosition = baseObj.getPos();

			baseObj.getGameObject().GetComponent<UILabel>().text = lists[i].caption_;
			
			// 基準となるピースを登録
			if(i == 0)
				topGo = baseObj.getGameObject();

			// Gap between a caption and its first row.
			posY -= 20.0f;

			// 記録項目リスト
			for(int l = 0 ; l < lists[i].items_.Count ; ++l)
			{
				// 名前, 数値
				{
					// Names are unique per category and row, e.g. "name1-0", so each row gets its
					// own object.
					baseObj = getManageObject((int)EUiObject.ItemName, ("name"+i+"-"+l));
					initializeImmediate(addObject(baseObj, baseObj.getRootGameObject()));
					
					// dataのY軸を変更	
					vec = new Vector3();
					vec = baseObj.getGameObject().transform.localPosition;
					vec.y = posY;
					
					baseObj.setPos(vec);
					baseObj.getGameObject().transform.localPosition = baseObj.getPos();
				
					baseObj.getGameObject().GetComponent<UILabel>().text = lists[i].items_[l].name_;
					
					// 基準となるピースを登録
					if(i == 0 && l == 0)
						routeName = baseObj.getGameObject();

					// The last row of the last list slot becomes the bottom anchor.
					if(i == (lists.Count-1) && l == (lists[i].items_.Count-1))
						bottomGo = baseObj.getGameObject();
				}
				{
					baseObj = getManageObject((int)EUiObject.ItemNum, ("num"+i+"-"+l));
					initializeImmediate(addObject(baseObj, baseObj.getRootGameObject()));
					
					// dataのY軸を変更	
					vec = new Vector3();
					vec = baseObj.getGameObject().transform.localPosition;
					vec.y = posY;
					
					baseObj.setPos(vec);
					baseObj.getGameObject().transform.localPosition = baseObj.getPos();
				
					baseObj.getGameObject().GetComponent<UILabel>().text = lists[i].items_[l].num_.ToString();
					
					// 基準となるピースを登録
					if(i == 0 && l == 0)
						routeNum = baseObj.getGameObject();
				}
					// Row pitch of 30 units, applied after each name/value pair.
					posY -= 30.0f;
			}

			// Extra gap after each category before the next caption.
			posY -= 34.0f;
		}
		
		// ｱﾀﾘﾊﾟｯﾁｴﾙが画面上になるよう動かす.
		UIWidget widget = getManageGameObject((int)EUiObject.Atari).GetComponent<UIWidget>();

		widget.leftAnchor = new UIRect.AnchorPoint();
		widget.leftAnchor.target = routeName.transform;
		widget.leftAnchor.relative = 0;
		widget.leftAnchor.absolute = -65;

		widget.rightAnchor = new UIRect.AnchorPoint();
		widget.rightAnchor.target = routeNum.transform;
		widget.rightAnchor.relative = 1;
		widget.rightAnchor.absolute = 65;

		widget.topAnchor = new UIRect.AnchorPoint();
		widget.topAnchor.target = topGo.transform;
		widget.topAnchor.relative = 1;
		widget.topAnchor.absolute = 45;

		widget.bottomAnchor = new UIRect.AnchorPoint();
		widget.bottomAnchor.target = bottomGo.transform;
		widget.bottomAnchor.relative = 0;
		widget.bottomAnchor.absolute = -45;


		// Reapplies the new anchors now so the widget's bounds are current before the scroll view
		// resets.
		widget.ResetAnchors();
		widget.UpdateAnchors();

		GameObject go = getManageGameObject((int)EUiObject.ScrollView);

		// Resets the scroll position after the content has been rebuilt.
		go.GetComponent<UIScrollView>().ResetPosition();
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
		eStep step;
		// Repeats while a pass changed step_; e.g. with cached data and no title animation
		// running, one call goes LoadInit, Load, InInit, In, WaitInit and stops in Wait.
		do
		{
			step = step_;
			
			switch(step_)
			{
				// ロード開始.
				case eStep.LoadInit:
				// 必ず 通信による Load ステップに通る
				{
					// The network request and indicator are started only when the menu screen has
					// no stored record data.
					data_ = sendMessageScreen(screenMenu.eReceiveMessage.GetRecordData) as INetReqMenus_getBattleRecord.SResponce;
					if(data_ == null)
					{
						GameManager.getScreenResident().getIndicator().setDisp(true);
						
						// NetReq作成.
						netReq_ = new INetReqMenus_getBattleRecord();
					}
						
					step_ = eStep.Load;
				}
				break;
				
				// ロード中.
				case eStep.Load:
				// 通信応答待ち
				{
					if(netReq_ != null)
					{
						// Breaking without changing step_ ends this call's loop until the request
						// finishes.
						if(netReq_.isEnd() == false){
							break;
						}
						GameManager.getScreenResident().getIndicator().setDisp(false);
						
						// On error or cancel, the menu goes back to the player info category and
						// this view ends without building any layout.
						if(netReq_.isError() == true || netReq_.isCanceled() == true)
						{
							// エラー.
							sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.PlayerInfo);
							step_ = eStep.End;
							
							break;
						}
						
						// Stores the result on the menu screen so a later GetRecordData in
						// LoadInit can return it.
						sendMessageScreen(screenMenu.eReceiveMessage.SetRecordData, netReq_._data);

						data_ = netReq_._data;
					}
					
					SetupNetData(data_);
					
					step_ = eStep.InInit;
				}
				break;
				
				// Inアニメーション初期化.
				case eStep.InInit:
				{
					sendMessageScreen(objectMenu.eReceiveMessage.TitleIn);
					
					// 右アニメーション開始.
					this.getManageGameObject((int)EUiObject.AnimTop).animation.Play("UI_19_right_in");
					

					step_ = eStep.In;
				}
				break;
				
				// Inアニメーション中.
				case eStep.In:
				{
					// Only the title animation is polled; the right-side clip started in InInit is
					// not waited on.
					if((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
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
					// A Close request skips waiting for a button and goes straight to the out
					// animation.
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
					
					// レフトアニメーション開始.
					this.getManageGameObject((int)EUiObject.AnimTop).animation.Play("UI_19_right_out");

					step_ = eStep.Out;
				}
				break;
				
				// Outアニメーション中.
				case eStep.Out:
				{
					if((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
						break;
					
					// ここでアニメーション終了を待つ.
					// 終了したらEndへ.
					step_ = eStep.End;
					// After a Close request no category change is sent; the step stays at End so
					// IsClose can report it.
					if(close_ == false)
					{
						// Back returns to the player info category; any other value clears the
						// selection and replays the in animation.
						switch(selectButton_)
						{
						case screenMenu.eButtonLocalId.Back:
							sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.PlayerInfo);
							break;
						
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
				// End is final; no case moves away from it.
				break;
			}
			
		}while(step != step_);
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
		// Input counts only in Wait, so presses during load or animation go straight to the base
		// handler.
		if(step_ == eStep.Wait)
		{
			// Menu Back plays the cancel sound and still falls through to the base handler; system
			// Back sets the same choice silently and returns true.
			if(pParam.iId_ == (int)eButtonUniqueId.Menu)
			{
				screenMenu.eButtonLocalId localId = (screenMenu.eButtonLocalId)pParam.iLocalId_;
				switch(localId)
				{
				case screenMenu.eButtonLocalId.Back:
					selectButton_ = screenMenu.eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					break;
				}
			}
			else if(pParam.iId_ == (int)eButtonUniqueId.System)
			{
				eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
				if(localId == eButtonSystemLocalId.Back)
				{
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
		// Close only sets the flag read in Wait and Out; IsClose answers true once the step
		// machine is at End.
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
}
