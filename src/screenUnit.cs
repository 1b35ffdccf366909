/*
 * Hosts the unit menu screen: loads the UI_09_chara scene, keeps one category object alive inside
 * it and swaps that object when a ChangeCategory message changes iNextCategory_. update compares
 * the next and current category in Idle, releasing the old object and creating the new one on a
 * change, and otherwise spends the frame preloading unit textures in small batches.
 * messageCallback forwards my-page messages to the screen whose id arrives through ScreenId,
 * forwards UnitIcon messages to the current category object, and handles this screen's own
 * messages. On shutdown end asks the object to close, and endwait keeps returning true until the
 * object reports it has closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class screenUnit : BaseScreen
{
	public enum eStep
	{
		None = 0,
		Ready,
		Idle,

		_Max
	}

	public enum eSendMessage
	{
		Close = 0,
		IsClose,
	}

	public enum eReceiveMessage
	{
		ChangeCategory,
		BackCategory,
		GetUiScene,
	}

	public enum eCategory
	{
		Top = 0,
		Summary,
		PartyEdit,
		Sale,
		Strengthening,
		Evolution,
		Synthetic,
		Equipment,

		_Max
	}
	/// <summary>
	/// confirm is kept only when starting in PartyEdit; next and current start equal so Idle does
	/// not rebuild, and start creates the first object.
	/// </summary>
	public screenUnit(eCategory category, bool confirm, screenMyPage.eCategory srcCategory)
	{
		if(category == eCategory.PartyEdit)
		{
			isCallPartyEdit_ = confirm;
		}
		srcCategory_ = srcCategory;
		// コンストラクタ
		DebugLog.Print("Construct MyPage Unit", DebugLog.Category.ALL);

		iNextCategory_ = category;
		iCurrentCategory_ = iNextCategory_;

		iStep_ = eStep.Ready;
	}
	
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		return base.sendButtonMessage(pParam);
	}
	
	/// <summary>
	/// Evolution and Equipment reuse the Summary child of the scene; a category with no case leaves
	/// objectId_ at its previous id.
	/// </summary>
	private void createCategory()
	{
		switch(iNextCategory_)
		{
		case eCategory.Top:
			{
				Base2DObject pObject = new objectUnitTop();
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.Top));
				break;
			}
		case eCategory.Summary:
			{
				Base2DObject pObject = new objectUnitSummary();
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.Summary));
				break;
			}
		case eCategory.PartyEdit:
			{
				Base2DObject pObject = new objectUnitPartyEdit(isCallPartyEdit_,srcCategory_);
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.PartyEdit));
				break;
			}
		case eCategory.Sale:
			{
				Base2DObject pObject = new objectUnitSale();
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.Sale));
				break;
			}
		case eCategory.Strengthening:
			{
				Base2DObject pObject = new objectUnitStrengthening();
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.Strengthening));
				break;
			}
		case eCategory.Evolution:
			{
				Base2DObject pObject = new objectUnitEvolutionSummary();
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.Summary));
				break;
			}
		case eCategory.Synthetic:
			{
				Base2DObject pObject = new objectUnitSynthetic();
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.Synthetic));
				break;
			}
		case eCategory.Equipment:
			{
				Base2DObject pObject = new objectUnitEquipmentSummary();
				objectId_ = addObject(pObject, ui09Object_.getManageGameObject((int)EUi09Object.Summary));
				break;
			}
		}
		
		initializeImmediate(objectId_);
	}

	public override void end()
	{
		// Only requests the close; endwait does the waiting.
		if (isObjectAlive(objectId_))
		{
			sendMessageObject(objectId_, eSendMessage.Close);
		}
	}

	public override bool endwait()
	{
		if (isObjectAlive(objectId_))
		{
			if (!GameManager.getReturnTitleSkipEndFlag())
			{
				object bComplete = sendMessageObject(objectId_, eSendMessage.IsClose);
				// Waits only while the reply is a boxed false; a null or non-bool reply, or the
				// return-title skip flag, ends the wait.
				if (bComplete is bool && !(bool)bComplete)
				{
					return true;
				}
			}
		}
		
		if(!NetBaseObject.isReleasedErrorCallback())
		{
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
		return false;
	}

	private void releaseCategory()
	{
		sendObjectDead(objectId_);
		
		ui09Object_.setManageObjectVisible(false);
		
		if(!NetBaseObject.isReleasedErrorCallback())
		{
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
	}
	
	public override void update()
	{
		switch(iStep_)
		{
		case eStep.Ready:
			{
				iCurrentCategory_ = iNextCategory_;
				iStep_ = eStep.Idle;
				break;
			}
		case eStep.Idle:
			{
				// Example: the top panel sends ChangeCategory Summary, so next is Summary and
				// current is Top; the old object is released, the Summary object is built, and the
				// following Ready step sets current to Summary; no preloading runs in the
				// switching frame.
				if( iNextCategory_ != iCurrentCategory_ )
				{
					releaseCategory();
					createCategory();
					iStep_ = eStep.Ready;
				}
				else
				{
					UpdateBackLoad();
				}
				break;
			}
		}
		
		// 更新処理の基底へ.
		// 基底の update より前に処理を記述するとシーンがすべて生成される前に updateObject を呼ばれる可能性があります.
		base.update();
		
	}

  public override bool readywait()
  {
    return base.readywait();
  }



  public override void start()
	{
		// 表示物の制御を始めたい場合はここから.
		base.start();

		ui09Object_ = new Base2DObject();
		// The returned id is used only to initialise the scene host immediately.
		uint id = addObject(ui09Object_, "UI_09_chara");
		
		initializeImmediate(id);
		
		ui09Object_.setupManageObjects (DefineUi.szUi09ObjectName);
		ui09Object_.setManageObjectVisible(false);

		// コンテンツ本体
		createCategory();

		// The background is enabled, with white and 0.5, unless the screen was entered from party
		// edit.
		if(isCallPartyEdit_ == false)
		{
			BaseScreen.sendMessage(iMyPageScreenId_,screenMyPage.eReceiveMessage.SetBgEnable,UnityEngine.Color.white,0.5f);
		}
		
		// The unit list comes from the my-page screen at iMyPageScreenId_, which only the ScreenId
		// message sets.
		InitBackLoad();
	}

	public override bool loadwait()
	{
		// Returning true keeps the loader waiting: first until the scene is loaded, then while
		// my-page reports the old screen status as 1; any other value, or null, proceeds.
		if (!isLoadedScene ("UI_09_chara", "UI_09_Root"))
		{
			return true;
		}
		
		object objStatus = sendMessage(iMyPageScreenId_,screenMyPage.eReceiveMessage.OldScreeAlive);
		if(objStatus != null)
		{
			int iCheckStatus = (int)objStatus;
			if(iCheckStatus == 1)
			{
				return true;
			}
		}
		SystemManager.SetSceneScreenSize(new string[] { "UI_09_Root/Camera/Anchor" });
		
		return base.loadwait();
	}

	public override void load()
	{
		// 全体の background のみここからロードしてください.
		requestLoadScene("UI_09_chara", "UI_09_Root", true);

		base.load();
	}

	public override void initialize()
	{
		// 生成時の初期化処理
		// リソースのロードが終わった後にもう１回初期化したい時にはここから.
	}

	public override void release()
	{
		// 表示物の制御を終了したい場合はここから.
		ReleaseBackLoad();
		base.release();
		DebugLog.Print("Release MyPage Unit", DebugLog.Category.ALL);
	}

	protected override object messageCallback(object message, object[] args)
	{
		if (message is screenMyPage.eReceiveMessage)
		{
			// Passes message and args through unchanged and returns the my-page screen's reply.
			return sendMessage(iMyPageScreenId_, message, args);
		}
		else if (message is screenMyPage.eSendMessage)
		{
			switch ((screenMyPage.eSendMessage)message)
			{
			case screenMyPage.eSendMessage.ScreenId:
				{
					if (!Utility.typeCheck(args, typeof(uint)))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
						return null;
					}
					
					iMyPageScreenId_ = (uint)args[0];
					return null;
				}
			}
			return null;
		}
		else if (message is UnitIcon.eMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}
		else if (message is eReceiveMessage)
		{
			switch((eReceiveMessage)message)
			{
			case eReceiveMessage.ChangeCategory:
				{
					if(!Utility.typeCheck(args,typeof(eCategory)))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
						return null;
					}

					iNextCategory_ = (eCategory)args[0];
					return null;
				}
			case eReceiveMessage.BackCategory:
				{
					if(!Utility.typeCheck(args,typeof(eCategory)))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
						return null;
					}
					// When opened from party edit, a back request ends this screen; only a
					// previous category of Sale returns to Top, and any other value leaves the
					// next category unchanged so no rebuild happens.
					if(isCallPartyEdit_)
					{
						requestDead();
					}

					eCategory prevCategory = (eCategory)args[0];
					if(prevCategory == eCategory.Sale)
					{
						iNextCategory_ = eCategory.Top;
					}
					return null;
				}
			case eReceiveMessage.GetUiScene:
				return ui09Object_;
				
			}
			
		}
		return null;
	}


	private void InitBackLoad()
	{
		// ユニット一覧からすべて取ってくる
		backLoadUnit_ = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetUnitList);
		backLoadList_ = new List<uint>();
	}

	/// <summary>
	/// バックロード対象のユニットのテクスチャの読み込み
	/// </summary>
	private void UpdateBackLoad()
	{
		// Does nothing while any resource is loading; otherwise it first releases the handles
		// requested on the previous call.
		if (ResourceManager.isLoading()) return;

		foreach (var resId in backLoadList_)
		{
			ResourceManager.release(resId,true);
		}
		backLoadList_.Clear();
		
		int count = 0;
		int limitCount = 0;
		// backLoadIndex_ persists across frames; textures already cached are released at once and
		// not counted. A batch stops after six new requests or after 21 units examined, and
		// because break skips the loop increment, the index is advanced by hand first; for
		// example, with units 0 to 5 all uncached, the sixth request makes count 6 and the next
		// call resumes at 6.
		for( ; backLoadIndex_ < backLoadUnit_.Count ; backLoadIndex_++ )
		{
			var unit = backLoadUnit_[backLoadIndex_];
			var id = ResourceManager.requestLoadCache(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, unit.image_no), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
			if (ResourceManager.isLoaded(id))
			{
				ResourceManager.release(id, true);
			}
			else
			{
				backLoadList_.Add(id);	
				
				count++;// 1フレームに読み込める枚数を制限する
				if (count > 5)
				{
					backLoadIndex_++;
					break;
				}
			}
			
			limitCount++; // 時間がかかるようなことがあったら諦めて次に行く
			if (limitCount > 20)
			{
				backLoadIndex_++;
				break;
			}
		}
	}

	private void ReleaseBackLoad()
	{
		// Releases handles still held from the last batch.
		foreach (var resId in backLoadList_)
		{
			ResourceManager.release(resId,true);
		}
		backLoadList_ = null;
		backLoadList_ = null;
	}


	
	private eStep iStep_;
	
	private eCategory iCurrentCategory_;
	/// <summary>
	/// Written by ChangeCategory and BackCategory, compared with iCurrentCategory_ in the Idle
	/// step.
	/// </summary>
	private eCategory iNextCategory_;
	
	private uint iMyPageScreenId_;
	
	private Base2DObject ui09Object_;
	/// <summary>
	/// Id of the current category object; end, endwait, releaseCategory and UnitIcon forwarding all
	/// address it.
	/// </summary>
	private uint objectId_;

	private List<Base2DObject> uiObjectList_;

	private bool isCallPartyEdit_ = false;			// パーティ編集から進行したか？
	
	private screenMyPage.eCategory srcCategory_;

	private List<INetReqMypages_getAsyncMypageData.SUnit> backLoadUnit_;	// 先読み読み込みユニット一覧
	/// <summary>
	/// Never reset by InitBackLoad, so it starts at the default zero.
	/// </summary>
	private int backLoadIndex_;		// 先読みインデックス
	/// <summary>
	/// Handles requested by the last UpdateBackLoad call, released on the next call or by
	/// ReleaseBackLoad.
	/// </summary>
	private List<uint> backLoadList_;
}
