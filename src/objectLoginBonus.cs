/*
 * Shows a limited login-bonus calendar: a grid of bonus entries, stamps for claimed days and an
 * award panel for today's item. initialize pulls the bonus data from the home screen by message,
 * builds one grid cell per entry and counts claimed and newly awarded entries. update then drives
 * a step machine. It loads the award texture, waits for the background to go idle, shows the
 * chosen panel and builds the stamps in initParam. In Wait it reveals new stamps one by one, then
 * shows the award icon and enables the closing tap. A tap on the award panel moves to the Out
 * steps and requestDead, and release frees the list, the texture and the stamp clones.
 */
using System;
using UnityEngine;
using Common;


public class objectLoginBonus : Base2DObject
{
	/// <summary>
	/// Seconds spent in StartWait before stamps start appearing.
	/// </summary>
	private const float ENABLE_GET_WAIT_TIME = 1f;
	/// <summary>
	/// Seconds between successive new stamps being revealed.
	/// </summary>
	private const float ENABLE_ONCE_GET_WAIT_TIME = 0.25f;
	private const float ENABLE_TAP_WAIT_TIME = 0.0f;

	
	/// <summary>
	/// Values are used with getManageGameObject after szUiObjectName is registered, so this enum
	/// and that array must keep the same order; Max equals the array's 14 entries.
	/// </summary>
	private enum EUiObject
	{
		Top,
		FrameBg,
		FrameTop,
		FrameBot,

		Hawk,
		HawkGetTop,
		HawkGet,
		HawkGetText,

		/// <summary>
		/// One panel per grid column count; initialize picks exactly one of these as objectTop_
		/// from colums_.
		/// </summary>
		BonusTop01,
		BonusTop02,
		BonusTop03,
		BonusTop04,
		BonusTop05,

		Stamp,
		Max
	}

	/// <summary>
	/// Outer state, advanced at most one step per update call.
	/// </summary>
	private enum eStep{
		LoadInit = 0,
		LoadWait,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		OutWait,
		End,
		Dead
	}

	/// <summary>
	/// Sub-steps run only while step_ is Wait; update compares them numerically, so StartWait must
	/// stay 0 and the rest must keep their order.
	/// </summary>
	private enum eUpdateStep{
		StartWait = 0,
		StartIconAnimation,
		WaitIconAnimation,
		StartGetAnimation,
		WaitGetAnimation,
		WaitTap

	}

	private static readonly string[] szUiObjectName = new string[]{
		"UI_04_login-bonus",
		"frame-bg",
		"frame-top",
		"frame-bot",
		"bonus-bork",
		"get-bork",
		"get-bork_get",
		"bonus-bork_text",
		"bonus-item_01",
		"bonus-item_02",
		"bonus-item_03",
		"bonus-item_04",
		"bonus-item_05",
		"bonus-item_stamp"
	};

	private const float ICON_SIZE = 96f;
	private const float ICON_OFFSET = 15f;

	/// <summary>
	/// Grid cells are 111 units apart, rightward in x and downward in y (negative).
	/// </summary>
	private static readonly Vector2 ICON_INTERVAL = new Vector2(ICON_SIZE + ICON_OFFSET, -(ICON_SIZE + ICON_OFFSET));
	/// <summary>
	/// Entries per row of the grid; also the divisor that picks the panel in initialize.
	/// </summary>
	private const int NUM_ICON_ROW = 5;
	private const int NUM_ICON_COLUMNS = 6;
	/// <summary>
	/// A 640 by 960 area centred on the origin.
	/// </summary>
	private static readonly Rect SCROLL_VIEW_USE_RECT = new Rect(-320f, -480f, 640f, 960f);

	private INetReqMypages_getLoginBonus.CLimitedBonus bonusData_;

	private eStep step_;
	
	private eUpdateStep stepUpdate_;

	/// <summary>
	/// One DataListTemp per bonus entry, in bonus_list order.
	/// </summary>
	private DataListTemp[] data_ = null;
	private DataList m_DataList_ = null;
	private UnitIconList m_UnitIconList_ = null;

	private GameObject objectTop_;
	
	private DataList.eCategory category_ = DataList.eCategory._Max;
	
	/// <summary>
	/// Stamp clones: indices below stampCount_ are already-claimed stamps, and the next
	/// stampNewCount_ indices are the ones awarded now.
	/// </summary>
	private GameObject[] getStamp_ = null;
	/// <summary>
	/// Per new stamp: 0 until its animation is seen playing, 1 while it plays, 2 once it stopped
	/// and the stamp sound was played.
	/// </summary>
	private int[] newStampFlag_ = null;

	private int colums_ = 0;
	/// <summary>
	/// Number of entries whose state is Already.
	/// </summary>
	private int stampCount_ = 0;
	/// <summary>
	/// Number of entries whose state is Get.
	/// </summary>
	private int stampNewCount_ = 0;
	/// <summary>
	/// New stamps revealed so far in StartIconAnimation.
	/// </summary>
	private int getCount_ = 0;
	
	private float enableGetWaitTime = 0;
	private float enableAnimationWaitTime = 0;

	private float enableTapWaitTime = 0;
	private bool bTotalGetEnable = false;
	
	private bool bTapEnable = false;
	
	/// <summary>
	/// These describe the award item; they are taken from the entry with state Get, and if several
	/// have it the last one in the list wins.
	/// </summary>
	private UnitIcon objectIcon_ = null;
	private int iconNo_ = 0;
	private ulong id_ = 0;
	private int rarity_ = 0;
	private uint iconTexResId_ = 0;
	

	/// <summary>
	/// Fills the panel labels and creates the stamps; it runs once from InInit and needs
	/// objectTop_, the stamp counts and m_DataList_ from initialize.
	/// </summary>
	private void initParam()
	{
		GameObject objLabelCount = Utility.getGameObject(objectTop_, "bonus-item_count");
		GameObject objLabelPeriod = Utility.getGameObject(objectTop_, "bonus-item_period");
		GameObject objItemBonusName = getManageGameObject((int)EUiObject.HawkGetText);
		GameObject objStampBase = getManageGameObject((int)EUiObject.Stamp);
		
		// DateTime.Parse uses the current culture and throws FormatException on a string it cannot
		// read.
		DateTime dateBegin = DateTime.Parse(bonusData_.start_date);
		DateTime dateEnd = DateTime.Parse(bonusData_.end_date);
		
		
		UILabel objLabelCountInfo = objLabelCount.GetComponent<UILabel>();
		UILabel objLabelPeriodInfo = objLabelPeriod.GetComponent<UILabel>();
		UILabel objItemBonusNameInfo = objItemBonusName.GetComponent<UILabel>();
		
		string message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO   ,126);
		objLabelCountInfo.text = string.Format(message , bonusData_.day_count);
		
		message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO   ,127);
		// The format receives four values: begin month, begin day, end month, end day.
		objLabelPeriodInfo.text = string.Format(message, dateBegin.Month, dateBegin.Day, dateEnd.Month, dateEnd.Day);
		

		// The last claimed entry (already-claimed plus new, minus one) names the item awarded
		// today; with nothing claimed the index is -1 and no name is set.
		int index = stampCount_ + stampNewCount_ - 1;
		if(index >= 0 && index < bonusData_.bonus_list.Count)
		{
			INetReqMypages_getLoginBonus.CBonusItem item = bonusData_.bonus_list[index].bonus;
			
			message = GameManager.getUniqueIdToName(item.id, 0); 
			objItemBonusNameInfo.text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO   ,128, message , item.count); 
		}
		
		int stampMax = stampCount_ + stampNewCount_;
		// One stamp per claimed entry, old plus new, cloned from the Stamp template and moved
		// under the active panel.
		getStamp_ = new GameObject[stampMax];

		for(int i = 0 ; i < stampMax ; i++)
		{
			getStamp_[i] = Utility.cloneGameObject(objStampBase, objStampBase.name + "_" + i , true);
			Utility.setGameObjectHierarchyParentFixTransform(getStamp_[i],objectTop_);
		}
		
		//最初からスタンプが押してある
		for(int i = 0 ; i < stampCount_ ; i++)
		{
			// Stamp i goes on grid cell i, so stamps fill cells from the start of the list
			// whichever entries carried the claimed state.
			Vector2 pos = m_DataList_.GetPos((uint)i);
			getStamp_[i].transform.localPosition = new Vector3(pos.x,pos.y,0f);
			
			Animation anim = getStamp_[i].GetComponent<Animation>();
			if(anim)
			{
				// Jumping to the end makes the stamp show its final pressed frame.
				anim["getitem_stamp"].time = anim["getitem_stamp"].length;
			}
		}

		//後から増えるスタンプは最初から表示されていない
		for(int i = stampCount_ ; i < stampMax ; i++)
		{
			Vector2 pos = m_DataList_.GetPos((uint)i);
			getStamp_[i].transform.localPosition = new Vector3(pos.x,pos.y,0f);
			
			Animation anim = getStamp_[i].GetComponent<Animation>();
			if(anim)
			{
				// Rewound so the animation runs from its start when StartIconAnimation activates
				// the stamp.
				anim["getitem_stamp"].time = 0;
			}
			
			Utility.setActiveFlagGameObject(getStamp_[i], false);
		}
		
		// Flag i tracks stamp stampCount_ + i.
		newStampFlag_ = new int[stampNewCount_];
		
		for(int i = 0 ; i < stampNewCount_ ; i++)
		{
			newStampFlag_[i] = 0;
		}

		// Reset so the Wait sub-steps start their timing from zero.
		getCount_ = 0;
		enableGetWaitTime = 0;
		enableTapWaitTime = 0;
		enableAnimationWaitTime = 0;
		
		bTotalGetEnable = false;
	}

	/// <summary>
	/// Builds the award icon under HawkGetTop, and does nothing when iconTexResId_ is 0. Character
	/// categories take their unit data from id_, while other categories show only category and
	/// rarity with empty texts.
	/// </summary>
	private void initGetIcon()
	{
		if(iconTexResId_ != 0)
		{
			GameObject objIcon = getManageGameObject((int)EUiObject.HawkGetTop);

			objectIcon_ = new UnitIcon();
			objectIcon_.parentObject = objIcon;
			this.addObject(objectIcon_, "UI_04");
			
			objectIcon_.setScale(new Vector3(ICON_SIZE, ICON_SIZE,ICON_SIZE));
			objectIcon_.SetTexture(iconTexResId_);
			

			switch(category_)
			{
			case DataList.eCategory.CharacterRed:
			case DataList.eCategory.CharacterBlue:
			case DataList.eCategory.CharacterGreen:
			case DataList.eCategory.CharacterYellow:
			case DataList.eCategory.CharacterPurple:
				objectIcon_.SetUnitData((ulong)Common.GlobalWork.GetUnitId(id_));
				break;
			default:
				objectIcon_.SetCategory(category_, true);
				objectIcon_.SetMark(DataList.eMarkType.None);
				objectIcon_.SetAppend(DataList.eAppendType.None);
				objectIcon_.SetRarity(rarity_);
				objectIcon_.SetUpperText(string.Empty);
				objectIcon_.SetUnderText(string.Empty);
				break;
			}

			objectIcon_.setActiveFlag(true);
			objectIcon_.addDepthVal(2000);
		
		}
	}

	public override void initialize()
	{
		base.initialize();
		setupManageObjects(szUiObjectName);
		
		// The bonus data comes from the home screen by message, and the cast expects that exact
		// type.
		bonusData_ = (INetReqMypages_getLoginBonus.CLimitedBonus)sendMessageScreen(screenHome.eReceiveMessage.GetLimitedBonusData, new object[]{});
		
		// Example: 12 entries give (12-1)/5 = 2, which picks BonusTop03. An empty list gives -1/5
		// = 0 under C# truncating division, which picks BonusTop01.
		colums_ = (bonusData_.bonus_list.Count - 1) / NUM_ICON_ROW;

		// Only values 0 to 4 (up to 25 entries) match a case; higher values leave objectTop_
		// unassigned.
		switch(colums_)
		{
		case 0:
			objectTop_ = getManageGameObject((int)EUiObject.BonusTop01);
			break;
		case 1:
			objectTop_ = getManageGameObject((int)EUiObject.BonusTop02);
			break;
		case 2:
			objectTop_ = getManageGameObject((int)EUiObject.BonusTop03);
			break;
		case 3:
			objectTop_ = getManageGameObject((int)EUiObject.BonusTop04);
			break;
		case 4:
			objectTop_ = getManageGameObject((int)EUiObject.BonusTop05);
			break;
		}

		rarity_ = 0;
		stampCount_ = 0;
		stampNewCount_ = 0;
		data_ = new DataListTemp[bonusData_.bonus_list.Count];
		
		for(int i = 0 ; i < bonusData_.bonus_list.Count ; i++)
		{
			int nIconNo = bonusData_.bonus_list[i].bonus.image_no;
			int nRarity = 0;
			DataList.eCategory category = DataList.eCategory._Max;
			DataList.eMarkType markType = DataList.eMarkType.None;
			DataList.eAppendType apendType = DataList.eAppendType.None;
			
			string[] upperMessage = null;
			
			string[] underMessage = null;
			
			category = DataList.GetCategory(bonusData_.bonus_list[i].bonus.id, bonusData_.bonus_list[i].bonus.attribute);
			nRarity = (int)bonusData_.bonus_list[i].bonus.rarity;

			// Only these master-table kinds get an upper label with the item count.
			if(Common.GlobalWork.GetMasterTblUniqueID(bonusData_.bonus_list[i].bonus.id) == Common.GlobalWork.MasterTblUniqueID.Money ||
			   Common.GlobalWork.GetMasterTblUniqueID(bonusData_.bonus_list[i].bonus.id) == Common.GlobalWork.MasterTblUniqueID.Unit ||
			   Common.GlobalWork.GetMasterTblUniqueID(bonusData_.bonus_list[i].bonus.id) == Common.GlobalWork.MasterTblUniqueID.Hawk ||
			   Common.GlobalWork.GetMasterTblUniqueID(bonusData_.bonus_list[i].bonus.id) == Common.GlobalWork.MasterTblUniqueID.Friend ||
			   Common.GlobalWork.GetMasterTblUniqueID(bonusData_.bonus_list[i].bonus.id) == Common.GlobalWork.MasterTblUniqueID.Equip)
			{	
				upperMessage = new string[1];
				
				upperMessage[0] = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO   ,22, bonusData_.bonus_list[i].bonus.count.ToString());
			}
			
			underMessage = new string[1];
			string message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO   ,126);
			underMessage[0] = string.Format(message, bonusData_.bonus_list[i].bonus.day_count);
			
			data_[i] = new DataListTemp(
				nIconNo, nRarity, category, markType, apendType,0,false, 
				DataList.eFilter.None, upperMessage, underMessage);

			// Character entries also carry an attack type taken from their unit master.
			switch(category)
			{
			case DataList.eCategory.CharacterRed:
			case DataList.eCategory.CharacterBlue:
			case DataList.eCategory.CharacterGreen:
			case DataList.eCategory.CharacterYellow:
			case DataList.eCategory.CharacterPurple:
				MessageData.UnitMaster unitMaster;
				unitMaster = GameManager.getUnitMaster((ulong)Common.GlobalWork.GetUnitId(bonusData_.bonus_list[i].bonus.id));
				data_[i].attackType_ = UnitIcon.GetAttackType(unitMaster);
				break;
			}
			// Already counts a pre-pressed stamp and Get records today's award; entries in any
			// other state add no stamp.
			switch(bonusData_.bonus_list[i].get_state)
			{
			case INetReqMypages_getLoginBonus.EGetState.Already:
				stampCount_++;
				break;
			case INetReqMypages_getLoginBonus.EGetState.Get:
				iconNo_ = nIconNo;
				id_ = bonusData_.bonus_list[i].bonus.id;
				rarity_ = nRarity;
				category_ = category;
				stampNewCount_++;
				break;
			}
		}
		
		// The bonus-item_pos child of the panel gives the grid origin.
		GameObject objDataPiece = Utility.getGameObject(objectTop_, "bonus-item_pos");
		Vector2 objDataPiecePos = new Vector2(objDataPiece.transform.localPosition.x, objDataPiece.transform.localPosition.y);

		m_DataList_ = new DataList();

		m_DataList_.SetupInfo(
			(uint)NUM_ICON_ROW, 
			ICON_INTERVAL, 
			objDataPiecePos, 
			SCROLL_VIEW_USE_RECT);

		m_DataList_.SetLoginBonus(true);
		
		m_DataList_.SetDataList(data_,10);
		
		m_UnitIconList_ = new UnitIconList();
		
		m_UnitIconList_.setParent(objectTop_);

		m_UnitIconList_.Setup(
			m_DataList_, new Vector2(ICON_SIZE, ICON_SIZE));


		m_UnitIconList_.SetupInput(false, false);

		this.addObject(m_UnitIconList_,"UI_00");

		// Scroll is reset here and again every frame in Wait, so the grid stays fixed.
		m_DataList_.SetScrollPos(new Vector2(0.0f, 0.0f));

		GameObject label = Utility.getGameObject(objectTop_, "Label");
		if(label != null)
		{
			UILabel uiLabel = label.GetComponent<UILabel>();
			uiLabel.text = bonusData_.title;
		}
		
		// The step machine in update starts from here.
		step_ = eStep.LoadInit;
	}

	public override void _initialize()
	{
		base._initialize();
	}
	
	public override void update()
	{
		base.update();
		
		switch (step_)
		{
		case eStep.LoadInit:
		{
			string filename = string.Empty;

			// Path comes from the last Get entry; with no such entry iconNo_ stays 0 and category_
			// stays _Max.
			filename = DataList.GetResourcePath(iconNo_, category_);
											
			iconTexResId_ = ResourceManager.requestLoad(
				filename, EResourceDataType.TEXTURE, 
				EResourceLocation.OVER_RIDE, false);
				
			step_ = eStep.LoadWait;
		}
		break;
		
		// Passes straight on; the wait for the texture happens in In.
		case eStep.LoadWait:
		
			step_ = eStep.InInit;
			
			break;

			
		case eStep.InInit:
			// InInit repeats each frame until the home screen reports the background not busy (0).
			int isBusy = (int)sendMessageScreen(screenHome.eReceiveMessage.IsBgBusy, new object[]{});
			if(isBusy == 0)
			{
				// Hides the my-page root and home main view, then every panel and the stamp
				// template, and finally shows only the chosen panel and the frame.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveRoot, new object[]{false});
				sendMessageScreen(screenHome.eReceiveMessage.MainActive, new object[]{false});

				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Hawk)				, false);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.BonusTop01)			, false);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.BonusTop02)			, false);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.BonusTop03)			, false);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.BonusTop04)			, false);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.BonusTop05)			, false);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Stamp)				, false);

				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Top)					, true);
				Utility.setActiveFlagGameObject(objectTop_, true);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.FrameBg)				, true);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.FrameTop)			, true);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.FrameBot)			, true);

				initParam();
				step_ = eStep.In;
	
			}
			
			break;
		case eStep.In:
			// Waits for the texture only when a load was requested.
			if(iconTexResId_ != 0 && !ResourceManager.isLoaded(iconTexResId_))
			{
				break;
			}
			
			step_ = eStep.WaitInit;
			break;
		case eStep.WaitInit:
			step_ = eStep.Wait;
			break;
		case eStep.Wait:
			// Keeps the grid pinned at the origin while the animation runs.
			m_DataList_.SetScrollPos(new Vector2(0.0f, 0.0f));

			switch(stepUpdate_)
			{
			case eUpdateStep.StartWait:
				// After 1 second the stamps begin and the bonus voice plays unless voiceNo is -1.
				enableGetWaitTime += Iphys.getDelta();
				if(ENABLE_GET_WAIT_TIME <= enableGetWaitTime)
				{
					stepUpdate_ = eUpdateStep.StartIconAnimation;
					if(bonusData_.voiceNo != -1)
					{
						SystemManager.getSoundManager().PlayVoice(bonusData_.voiceNo);
					}
				}
				break;
				
			case eUpdateStep.StartIconAnimation:
				enableAnimationWaitTime += Iphys.getDelta();
				// Thresholds grow with getCount_. With two new stamps they appear at 0.25 s and
				// 0.5 s, and the move to WaitIconAnimation happens at 0.75 s.
				if(ENABLE_ONCE_GET_WAIT_TIME * (getCount_ + 1) <= enableAnimationWaitTime)
				{
					if(getCount_ >= stampNewCount_)
					{
						stepUpdate_ = eUpdateStep.WaitIconAnimation;
					}
					else
					{
						// New stamps follow the already-claimed ones in getStamp_.
						Utility.setActiveFlagGameObject(getStamp_[stampCount_ + getCount_], true);
						getCount_++;
					}
				}
				break;
				
			case eUpdateStep.WaitIconAnimation:
				// Proceeds once no new stamp is still animating; with no new stamps it proceeds at
				// once.
				bool bAnimationEnd = true;
				int max = stampCount_ + stampNewCount_;
				
				for(int i = stampCount_ ; i < max ; i++)
				{
					Animation anim = getStamp_[i].GetComponent<Animation>();
					if(anim.isPlaying)
					{
						bAnimationEnd = false;
						break;
					}
				}
				
				if(bAnimationEnd)
				{
					stepUpdate_ = eUpdateStep.StartGetAnimation;
				}
				break;
				
			case eUpdateStep.StartGetAnimation:
				// Shows the award panel with all its children before the icon is added.
				Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Hawk), true);
				
				initGetIcon();
				GameManager.playJingle(GameManager.eJingleType.JingleType_SuccessLevel0);
				
				stepUpdate_ = eUpdateStep.WaitGetAnimation;
				break;
				
			case eUpdateStep.WaitGetAnimation:
				// Holds until the HawkGet animation has stopped.
				Animation anim1 = getManageGameObject((int)EUiObject.HawkGet).GetComponent<Animation>();
				if(!anim1.isPlaying)
				{
					stepUpdate_ = eUpdateStep.WaitTap;
				}
				break;
				
			case eUpdateStep.WaitTap:
				// bTotalGetEnable makes tap enabling happen only once.
				if(!bTotalGetEnable)
				{
					enableTapWaitTime += Iphys.getDelta();
					if(ENABLE_TAP_WAIT_TIME <= enableGetWaitTime)
					{
						bTapEnable = true;
						bTotalGetEnable = true;
					}
				}
				break;
			}
			
			// From StartIconAnimation onward, each new stamp plays the stamp sound once when its
			// animation goes from playing to stopped.
			if(1 <= (int)stepUpdate_)
			{
				for(int i = 0 ; i < stampNewCount_ ; i++)
				{
					Animation anim = getStamp_[stampCount_ + i].GetComponent<Animation>();
					switch(newStampFlag_[i])
					{
					case 0:
						if(anim.isPlaying )
						{ 
							newStampFlag_[i] = 1;
						}
						break;
					case 1:
						if(!anim.isPlaying)
						{
							GameManager.playSe(GameManager.eSeType.SeType_Stamp);
							newStampFlag_[i] = 2;
						}
						break;
					}
				}
			}
			
			break;
			
		case eStep.OutInit:

			// Hides Top and all its children, then ends in two more steps.
			Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Top)	, false);


			step_ = eStep.OutWait;
			break;
			
		case eStep.OutWait:
		
			step_ = eStep.End;
			break;
			
		case eStep.End:

			// requestDead is sent once; Dead then does nothing on later updates.
			requestDead();
			step_ = eStep.Dead;

			break;
			
		case eStep.Dead:
			break;
		}
	}

	private void updateStep()
	{
	}
	
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	public override bool dead()
	{
		return base.dead();
	}
	
	/// <summary>
	/// Frees the grid data, the loaded award texture and every stamp clone made in initParam.
	/// </summary>
	public override void release()
	{

		base.release();
		m_DataList_.AllRelease();
		if(iconTexResId_ != 0)
		{
			ResourceManager.release(iconTexResId_);
		}

		for(int i = 0 ; i < getStamp_.Length ; i++)
		{
			Utility.DestroyImmediate(getStamp_[i]);
		}
		
	}

	
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only handled in Wait for input from the Hawk object; local id 16 is consumed even before
		// tapping is enabled, and it starts closing only once bTapEnable is set.
		if(step_ == eStep.Wait && pParam.iId_ == (int)EUiObject.Hawk)
		{
			switch(pParam.iLocalId_)
			{
			case 16:
				if(step_ == eStep.Wait && bTapEnable)
				{
					step_ = eStep.OutInit;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				}
				return true;
			}
		}
		
		return base.sendButtonMessage(pParam);
	}
}
