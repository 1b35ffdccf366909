/*
 * Runs the top panel of the unit menu as a phase machine that advances one step per update call:
 * it plays the in animations, waits for a button choice or an outside close request, plays the out
 * animations, then asks the owning screen to switch category. sendButtonMessage only records the
 * choice in m_SelectButton, and update acts on it once the phase reaches RunWait and both
 * Animation components have stopped. messageCallback lets the parent set m_bForceClose and poll
 * whether the phase has reached End. initialize stops the animations, prepares the event labels
 * and resets the phase and choice before update starts driving them.
 */
using UnityEngine;

public class objectUnitTop : Base2DObject
{
	enum eUiObject
	{
		Plate = 0,
		AnimTop,
		AnimParts,
		StrengthEventText,
		EvolutionEventText,
		EquipButton,
		Max,
	}
	
	/// <summary>
	/// Indexed by eUiObject, so the order must match that enum; the six names cover every value
	/// before Max.
	/// </summary>
	static readonly string[] szUiObjectName = {										// ボタン名.
		"chara_top_plate",
		"chara_top_plate_01",
		"chara_top_parts",
		"top_button_03_event",
		"top_button_04_event",
		"chara_top_button_05",
		};
	
	enum eUiAnim
	{
		TopIn = 0,
		TopOut,
		PartsIn,
		PartsOut,
	}
	
	/// <summary>
	/// Indexed by eUiAnim; the order must match that enum.
	/// </summary>
	static readonly string[] szUiAnimName = {
		"ui_09_top_plate_in",
		"ui_09_top_plate_out",
		"ui_09_chara_parts_in",
		"ui_09_chara_parts_out",
	};
	
	/// <summary>
	/// These arrive as iLocalId_ of clicks on EquipButton; 5 has no case here, so a click with it
	/// falls through to the base handler.
	/// </summary>
	enum eButtonLocalId
	{
		None = 0,

		Summary = 1,									// 能力確認.
		PartyEdit = 2,									// パーティ編集.
		PowerUp = 3,									// 強化ユニット.
		Evolution = 4,									// 進化.
		Sale = 6,										// 売却.
		Back = 7,										// 戻る.
	}

	/// <summary>
	/// LoadInit, LoadWait and RunInit each pass after a single update; End is terminal and is what
	/// IsClose reports.
	/// </summary>
	enum ePhase
	{
		LoadInit = 0,
		LoadWait,
		InInit,
		InWait,
		RunInit,
		RunWait,
		OutInit,
		OutWait,

		End,
	}

	eButtonLocalId m_SelectButton;				// 選択したシステムボタンのローカルID.
	ePhase m_Phase;
	/// <summary>
	/// When true, OutWait ends the panel without sending any category change, even if a button was
	/// also chosen.
	/// </summary>
	bool m_bForceClose = false;				// 外部から強制的に終了所要求されているか.

	public objectUnitTop()
	{
	}
	
	public override void initialize()
	{
		base.initialize();
		
		// シーンの生成待機後に実行する処理はここに.
		setupManageObjects(szUiObjectName);
		
		getManageGameObject((int)eUiObject.EquipButton).SetActive(false);
		
		// On a null reply the rest of setup is skipped, but m_Phase and m_SelectButton still hold
		// their default zero values, LoadInit and None, so update runs the phase machine anyway.
		if (sendMessageScreen(screenMyPage.eReceiveMessage.IsAlive) == null)
		{
			return;
		}
		
		getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>().Stop();
		getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>().Stop();

		Utility.setActiveFlagGameObject(getManageGameObject((int)eUiObject.StrengthEventText),false);
		Utility.setActiveFlagGameObject(getManageGameObject((int)eUiObject.EvolutionEventText),false);

		// The text is set while hidden; it is shown just below only when the sync count is
		// positive.
		getManageGameObject((int)eUiObject.StrengthEventText).GetComponent<UILabel>().text = SystemManager.getMessageManager()
					.getMessage(EResourceMessage.START_AUTO,210);
		
		int iCnt = (int)sendMessageScreen(screenMyPage.eReceiveMessage.GetSyncUnitSuccessFlag);
		if(0 < iCnt)
		{
			Utility.setActiveFlagGameObject(getManageGameObject((int)eUiObject.StrengthEventText),true);
		}
		
		sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutDisable,screenMyPage.eShortcut.Unit);

		m_Phase = ePhase.LoadInit;
		m_SelectButton = eButtonLocalId.None;
	}

	public override void _initialize()
	{
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage,SystemManager.getMessageManager()
					.getMessage(EResourceMessage.START_AUTO,209));
		// 継承先の最後でコールしてください.
		base._initialize();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		switch(pParam.iInputType_)
		{
		case eInputType.Click:
			// Each recognised local id plays the sound, records the choice and consumes the click,
			// in any phase; a choice made during InWait is acted on once RunWait is reached.
			if(pParam.iId_ == (int)eUiObject.EquipButton)
			{
				switch((eButtonLocalId)pParam.iLocalId_)
				{
				case eButtonLocalId.Summary:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

					m_SelectButton = eButtonLocalId.Summary;
					return true;
				case eButtonLocalId.PartyEdit:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

					m_SelectButton = eButtonLocalId.PartyEdit;
					return true;
				case eButtonLocalId.PowerUp:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

					m_SelectButton = eButtonLocalId.PowerUp;
					return true;
				case eButtonLocalId.Evolution:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

					m_SelectButton = eButtonLocalId.Evolution;
					return true;
				case eButtonLocalId.Sale:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

					m_SelectButton = eButtonLocalId.Sale;
					return true;
				case eButtonLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

					m_SelectButton = eButtonLocalId.Back;

					// Only Back saves and then disables the shortcut before leaving for the home
					// category.
					sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
					return true;
				}
			}
			else if(pParam.iId_ == (int)eUiObject.AnimTop)
			{
				// The system Back on the top plate is honoured only in RunWait; in other phases it
				// breaks out and goes to the base handler.
				switch((eButtonSystemLocalId)pParam.iLocalId_)
				{
				case eButtonSystemLocalId.Back:
					if (m_Phase == ePhase.RunWait)
					{
						m_SelectButton = eButtonLocalId.Back;
						
						sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
						sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
						return true;
					}
					break;
				}
			}
			break;
		}
		return base.sendButtonMessage(pParam);
	}

	public override object messageCallback(object message, object[] args)
	{
		if (message is screenUnit.eSendMessage)
		{
			switch ((screenUnit.eSendMessage)message)
			{
			case screenUnit.eSendMessage.Close:
				m_bForceClose = true;
				return null;
			case screenUnit.eSendMessage.IsClose:
				// screenUnit.endwait polls this boxed bool and keeps waiting while it is false.
				return m_Phase == ePhase.End;
			}
		}
		
		return base.messageCallback(message, args);
	}

	public override void update()
	{
		switch(m_Phase)
		{
		case ePhase.LoadInit:
			{
				m_Phase = ePhase.LoadWait;
				break;
			}
		case ePhase.LoadWait:
			{
				m_Phase = ePhase.InInit;
				break;
			}
		case ePhase.InInit:
			{
				setActiveFlag(true);
				PlayInAnim();

				m_Phase = ePhase.InWait;
				break;
			}
		case ePhase.InWait:
			{
				if (isEndAnim())
				{
					m_Phase = ePhase.RunInit;
				}
				break;
			}
		case ePhase.RunInit:
			{
				m_Phase = ePhase.RunWait;
				break;
			}
		case ePhase.RunWait:
			{
				// Both checks can move to OutInit in the same frame; OutWait gives the force close
				// priority.
				if (m_SelectButton != eButtonLocalId.None)
				{
					m_Phase = ePhase.OutInit;
				}

				if (m_bForceClose)
				{
					m_Phase = ePhase.OutInit;
				}
				break;
			}
		case ePhase.OutInit:
			{
				PlayOutAnim();

				m_Phase = ePhase.OutWait;
				break;
			}
		case ePhase.OutWait:
			{
				// Waits until neither animation reports playing before leaving or switching.
				if (isEndAnim())
				{
					if (m_bForceClose)
					{
						m_Phase = ePhase.End;
					}
					else
					{
						// Summary to Sale send ChangeCategory to screenUnit, which stores it as
						// the next category and rebuilds on its next Idle update; Back instead
						// sends the my-page ChangeCategory with Home.
						switch(m_SelectButton)
						{
						case eButtonLocalId.Summary:
							sendMessageScreen(screenUnit.eReceiveMessage.ChangeCategory,screenUnit.eCategory.Summary);

							m_Phase = ePhase.End;
							break;
						case eButtonLocalId.PartyEdit:
							sendMessageScreen(screenUnit.eReceiveMessage.ChangeCategory,screenUnit.eCategory.PartyEdit);

							m_Phase = ePhase.End;
							break;
						case eButtonLocalId.PowerUp:
							sendMessageScreen(screenUnit.eReceiveMessage.ChangeCategory,screenUnit.eCategory.Strengthening);

							m_Phase = ePhase.End;
							break;
						case eButtonLocalId.Evolution:
							sendMessageScreen(screenUnit.eReceiveMessage.ChangeCategory,screenUnit.eCategory.Evolution);

							m_Phase = ePhase.End;
							break;
						case eButtonLocalId.Sale:
							sendMessageScreen(screenUnit.eReceiveMessage.ChangeCategory,screenUnit.eCategory.Sale);

							m_Phase = ePhase.End;
							break;
						case eButtonLocalId.Back:
							sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,screenMyPage.eCategory.Home);

							m_Phase = ePhase.End;
							break;
						}
					}
				}
				break;
			}
		case ePhase.End:
			{
				break;
			}
		}

		// 基底の update より前に処理を記述するとシーンがすべて生成される前に updateObject を呼ばれる可能性があります.
		base.update();
	}

	public override void release()
	{
		setActiveFlag(false);

		// 継承先の最初でコールしてください.
		base.release();
	}

	void PlayInAnim()
	{
		getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.TopIn]);
		getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.PartsIn]);
	}

	void PlayOutAnim()
	{
		getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.TopOut]);
		getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.PartsOut]);
	}

	/// <summary>
	/// The top animation is checked first and a playing state returns false at once; true only when
	/// both have stopped.
	/// </summary>
	bool isEndAnim()
	{
		bool bPlay = false;
		bPlay = getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>().isPlaying;
		if (bPlay)
		{
			return false;
		}
		bPlay = getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>().isPlaying;
		if (bPlay)
		{
			return false;
		}

		return true;
	}
}
