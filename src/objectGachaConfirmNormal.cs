/*
 * Runs the confirmation panel for a normal gacha as a phase machine that update advances once per
 * frame: intro animation, waiting for input, exit, then acting on the result. Button presses
 * arrive through sendButtonMessage and are only stored in m_SelectButton; RunWait acts on them in
 * ButtonAction. A draw first asks CreateWarningDialog whether a warning must be shown. If not,
 * GachaAction issues the request and switches to exit, and OutWait waits for the fade and the
 * request before applying the response and picking the next screen. initialize must run before
 * update, because the UI references and the affordable draw count are set up there.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectGachaConfirmNormal : Base2DObject {
	/// <summary>
	/// Upper limit on the draw count the multi-draw button offers.
	/// </summary>
	private const int MAX_CONTINUITY = 10;

	/// <summary>
	/// Draws the multi button offers, computed in initialize as the affordable count capped at
	/// MAX_CONTINUITY.
	/// </summary>
	private int				m_NumContinuity			= MAX_CONTINUITY;
	/// <summary>
	/// Draw count of the request actually sent: 1 for single, or m_NumContinuity. It is forwarded
	/// to the gacha screen when leaving.
	/// </summary>
	private int				m_NumUnit				= MAX_CONTINUITY;


	/// <summary>
	/// update walks these phases in declaration order. EndGacha is reached only from OutWait, when
	/// the response reports the gacha has ended.
	/// </summary>
	private enum ePhase
	{
		LoadInit = 0,	// ロード初期化
		LoadWait,		// ロード待ち

		InInit,			// 演出開始
		InWait,			// 演出完了待ち

		RunInit,		// 動作開始
		RunWait,		// 動作待ち

		OutInit,		// 閉じる開始
		OutWait,		// 閉じる演出完了待ち

		EndGacha,
		End,			// 完了
	}
	ePhase m_Phase;

	/// <summary>
	/// Each value indexes szUiObjectName and the objects registered from it, so the order must
	/// match that array; Max equals its 13 entries.
	/// </summary>
	private enum eUiObject
	{
		TitleText,
		BackButton,
		BoardTitle,
		BoardText,
		BoardCost,
		LeftButton,
		LeftButtonText,
		RightButton,
		RightButtonText,
		TradingActButton,
		TradingActButtonText,
		AnimTop,
		AnimParts,

		Max,
	};

	private static readonly string[] szUiObjectName =
	{
		"title-bar_label",
		"prev-button",
		"normal-board_title",
		"normal-board_label",
		"normal-board_cost",
		"probability-button",
		"probability-button_label",
		"wanted-button",
		"wanted-button_label",
		"button-tokusho_normal",
		"button-tokusho_label",
		"title-bar_normal",
		"check-normal_obkect"
	};

	/// <summary>
	/// Each value indexes szUiAnimName, so the two lists must stay in the same order.
	/// </summary>
	private enum eUiAnim
	{
		TopIn,
		TopOut,
		PartsIn,
		PartsOut,
	}

	private static readonly string[] szUiAnimName =
	{
		"ui_12_title-bar_in",
		"ui_12_title-bar_out",
		"ui_12_check-normal_in",
		"ui_12_check-normal_out"
	};

	/// <summary>
	/// Local ids carried by button messages; the values after Back follow by implicit increment
	/// (Single 18, Continuity 19, TradingAct 20).
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,

		Back = 17,
		Single,
		Continuity,
		TradingAct,
	}

	/// <summary>
	/// Set by the input callback and consumed by ButtonAction in RunWait, which resets it to None.
	/// </summary>
	private eButtonLocalId	m_SelectButton;
	/// <summary>
	/// Remembers which action led to closing, so EndButtonAction can pick the next screen after the
	/// exit finishes.
	/// </summary>
	private	eButtonLocalId	m_LastSelectButton;

	/// <summary>
	/// Set by the Close message; RunWait then exits, and OutWait ends without routing to another
	/// screen.
	/// </summary>
	private bool	m_bForceClose			= false;

	/// <summary>
	/// Dialog shown when the response marks the gacha as ended; the EndGacha phase polls its
	/// resultFix.
	/// </summary>
	private CommonDialog.Mediator	m_dialog				= null;
	public class UseUi
	{
		public UILabel		TitleText;
		public UILabel		BoardTitle;
		public UILabel		BoardText;
		public UILabel		BoardCost;
		public UIButton		LeftButton;
		public UILabel		LeftButtonText;
		public UIButton		RightButton;
		public UILabel		RightButtonText;
		public UILabel		TradingActText;
		public Animation	AnimTop;
		public Animation	AnimParts;
	}
	private UseUi	m_UseUi;

	/// <summary>
	/// Blocks a second trading page from opening until EndTradingAct clears it.
	/// </summary>
	private bool						m_bTradingActOpen		= false;

	INetReqMypages_getAsyncMypageData.CGachaInfo m_GachaInfo;

	/// <summary>
	/// Set once a request is issued. It makes the exit use a screen fade instead of the panel
	/// animations, and makes OutWait wait on m_Net.
	/// </summary>
	bool m_bGacha;
	INetReqGachaes_normalGacha m_Net;

	/// <summary>
	/// 警告ダイアログ
	/// </summary>
	private objectWarningDialog				m_WarningDialog;
	/// <summary>
	/// None means no redirect was chosen; any other value makes OutWait route through
	/// EndWarningAction instead of EndButtonAction.
	/// </summary>
	private objectWarningDialog.eResult		m_warningDialogResult;

    public override void initialize()
    {
        DebugLog.Print("objectGachaConfirmNormal", DebugLog.Category.ALL);

        // sendMessageScreen returns object, so the value is unboxed to int before the enum cast
        // for logging.
        DebugLog.Print("Gacha Type = " + (GameManager.eGachaType)(int)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaType), DebugLog.Category.ALL);
        DebugLog.Print("Num Unit = " + (int)sendMessageScreen(screenGacha.eReceiveMessage.GetNumUnit), DebugLog.Category.ALL);

        setupManageObjects(szUiObjectName);
        setActiveFlag(true);

        m_GachaInfo = (INetReqMypages_getAsyncMypageData.CGachaInfo)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaInfo);
        // Affordable draws capped at 10, using integer division; for example, 350 points at cost
        // 100 gives 3, and 2500 points gives 10.
        m_NumContinuity = Mathf.Min(MAX_CONTINUITY, (int)(GetPoint() / GetCost()));

        // UI設定
        m_UseUi = new UseUi();
        m_UseUi.TitleText = getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>();
        m_UseUi.BoardTitle = getManageGameObject((int)eUiObject.BoardTitle).GetComponent<UILabel>();
        m_UseUi.BoardText = getManageGameObject((int)eUiObject.BoardText).GetComponent<UILabel>();
        m_UseUi.BoardCost = getManageGameObject((int)eUiObject.BoardCost).GetComponent<UILabel>();
        m_UseUi.LeftButton = getManageGameObject((int)eUiObject.LeftButton).GetComponent<UIButton>();
        m_UseUi.LeftButtonText = getManageGameObject((int)eUiObject.LeftButtonText).GetComponent<UILabel>();
        m_UseUi.RightButton = getManageGameObject((int)eUiObject.RightButton).GetComponent<UIButton>();
        m_UseUi.RightButtonText = getManageGameObject((int)eUiObject.RightButtonText).GetComponent<UILabel>();
        m_UseUi.TradingActText = getManageGameObject((int)eUiObject.TradingActButtonText).GetComponent<UILabel>();
        m_UseUi.AnimTop = getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>();
        m_UseUi.AnimParts = getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>();

        // ボタン有効化
        ButtonEnable(true);

        // Must follow ButtonEnable(true), because WriteText disables the draw buttons the player
        // cannot afford; reversing the order would re-enable them.
        WriteText();

        // ホームのパラメータプレートの表示を確認
        if (!(bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsActiveParameterPlate))
        {
            // 強制的に表示
            sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);
        }

        // Base initialization runs last, after the managed objects and UI references are in place.
        base.initialize();
	}

	public override void _initialize() 
	{
		base._initialize();
	}

	/// <summary>
	/// ボタンメッセージ受信関数
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Presses on the back button object are accepted only while waiting for input; in other
		// phases they fall through to the base handler.
		if (pParam.iId_ == (int)eUiObject.BackButton)
		{
			eButtonSystemLocalId eType = (eButtonSystemLocalId)pParam.iLocalId_;

			switch (eType)
			{
			case eButtonSystemLocalId.Back:
				if (m_Phase == ePhase.RunWait)
				{
					m_SelectButton = eButtonLocalId.Back;

					// 効果音再生
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);

					return true;
				}
			break;
			}
		}
		else
		{
		    // This path has no phase check. Presses during the intro are discarded because InWait
		    // clears the selection every frame. Only Back, Single and Continuity play a sound.
		    if (pParam.iId_ == 8)
		    {
				m_SelectButton = (eButtonLocalId)pParam.iLocalId_;

				switch ((eButtonLocalId)pParam.iLocalId_)
				{
					case eButtonLocalId.Back:
						m_SelectButton = eButtonLocalId.Back;

						// 効果音再生
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						return true;
					case eButtonLocalId.Single:
						m_SelectButton = eButtonLocalId.Single;
						// 効果音再生
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					case eButtonLocalId.Continuity:
						m_SelectButton = eButtonLocalId.Continuity;
						// 効果音再生
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					case eButtonLocalId.TradingAct:
						m_SelectButton = eButtonLocalId.TradingAct;
						return true;
				}
		    }
		}

		return base.sendButtonMessage(pParam);
	}

	public override object messageCallback(object message, object[] args)
	{
        if (message is screenGacha.eSendMessage)
        {
            switch ((screenGacha.eSendMessage)message)
            {
                case screenGacha.eSendMessage.Close:
                    m_bForceClose = true;
                    return null;
                case screenGacha.eSendMessage.IsClose:
                    return (m_Phase == ePhase.End);
            }
        }
		// Messages this class does not handle are delegated to the warning dialog's callback.
		return m_WarningDialog.messageCallback(message, args);
	}

    public override void update()
    {
        switch (m_Phase)
        {
            // The load phases each take one frame and load nothing here.
            case ePhase.LoadInit:
                m_Phase = ePhase.LoadWait;
                break;
            case ePhase.LoadWait:
                // ロード完了まち
                m_Phase = ePhase.InInit;
                break;
            case ePhase.InInit:
                m_SelectButton = eButtonLocalId.None;

                PlayInAnim();

                m_Phase = ePhase.InWait;
                break;
            case ePhase.InWait:
                // Clearing the selections every frame of the intro drops taps made while the panel
                // animates in.
                m_LastSelectButton = m_SelectButton = eButtonLocalId.None;

                // 演出完了待ち
                if (isEndAnim())
                {
                    m_Phase = ePhase.RunInit;
                }
                break;
            case ePhase.RunInit:
                // Shortcuts are enabled once, when the panel becomes interactive.
                sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Gacha);

                m_Phase = ePhase.RunWait;
                break;
            case ePhase.RunWait:
                // While a warning dialog exists, button input is not processed. When the dialog
                // finishes, WarningAction may start the exit, and the dialog is removed in the
                // same frame.
                if (m_WarningDialog != null)
                {
                    // 警告ダイアログが作られた
                    if (m_WarningDialog.isEndDialog())
                    {
                        // 結果に対する処理
                        WarningAction();

                        //警告ダイアログを消す
                        m_WarningDialog.requestDead();
                        m_WarningDialog = null;
                    }
                }
                else if (m_bForceClose)
                {
                    m_Phase = ePhase.OutInit;
                }
                else
                {
                    // ボタンに対する処理
                    ButtonAction();
                }
                break;
            // Buttons are disabled before the exit starts, so no new press is recorded during it.
            case ePhase.OutInit:
                // ボタン無効化
                ButtonEnable(false);

                PlayOutAnim();

                m_Phase = ePhase.OutWait;
                break;
            // Waits each frame until the end-of-gacha dialog has a result, then fades in and sends
            // my page to Home.
            case ePhase.EndGacha:

                if (!m_dialog.resultFix)
                {
                    break;
                }
                GameManager.requestFadeIn();
                m_LastSelectButton = eButtonLocalId.Back;

                m_Phase = ePhase.OutWait;
                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);

                m_Phase = ePhase.End;
                break;

            case ePhase.OutWait:
                // 演出完了待ち
                if (isEndAnim())
                {
                    // Only when a request was issued: the phase stays here until the request
                    // reports end, and the indicator is hidden after that.
                    if (m_bGacha && m_Net != null)
                    {
                        if (!m_Net.isEnd())
                        {
                            break;
                        }

                        GameManager.getScreenResident().getIndicator().setDisp(false);

                        // A failed or canceled request fades back in and is treated as Back, so
                        // EndButtonAction returns to the gacha top.
                        if (m_Net.isCanceled() || m_Net.isError())
                        {
                            GameManager.requestFadeIn();
                            m_LastSelectButton = eButtonLocalId.Back;
                        }
                        else
                        {
                            //データ更新
                            if (m_Net._data.end_gacha)
                            {
                                sendMessageScreen(screenMyPage.eReceiveMessage.SetGachaItem, m_Net._data.gacha_info);
                                CommonDialog dialog = new CommonDialog();
                                m_dialog = dialog.getMediator();
                                addObject(dialog, "");
                                m_dialog.setupDialog(CommonDialog.Small, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 188), false, false, SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2));
                                m_dialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                                m_dialog.setBackButton(0);
                                m_dialog = dialog.getMediator();
                                m_Phase = ePhase.EndGacha;
                                break;
                            }
                            if (m_Net._data.gacha_info != null)
                            {
                                sendMessageScreen(screenMyPage.eReceiveMessage.SetGachaItem, m_Net._data.gacha_info);
                            }
                            // The returned units go to the gacha screen, and the player's fp is
                            // replaced with the response value, so later GetPoint calls see the
                            // new balance.
                            sendMessageScreen(screenGacha.eReceiveMessage.SetUnitData, m_Net._data.unit_list);
                            INetReqMypages_getSyncMypageData.SPlayerData subenv = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
                            subenv.fp = m_Net._data.fp;
                            sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerData, subenv);
                            // Each new unit gets its receive timer started and is appended to my
                            // page's unit list, which is then written back.
                            if (m_Net._data.unit_list != null)
                            {
                                // バトル履歴ユニットの追加
                                List<INetReqMypages_getAsyncMypageData.SUnit> unit_data = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
                                foreach (INetReqMypages_getAsyncMypageData.SUnit unit in m_Net._data.unit_list)
                                {
                                    unit.startReciveTimer();
                                    unit_data.Add(unit);
                                }
                                sendMessageScreen(screenMyPage.eReceiveMessage.SetUnitList, unit_data);
                            }

                        }
                    }
                        // Routing after exit: a forced close changes no screen, a warning result
                        // uses EndWarningAction, and otherwise EndButtonAction uses
                        // m_LastSelectButton.
                        if (m_bForceClose)
                        {
                            m_Phase = ePhase.End;
                        }
                        else if (m_warningDialogResult != objectWarningDialog.eResult.None)
                        {
                            EndWarningAction();
                            m_Phase = ePhase.End;
                        }
                        else
                        {
                            EndButtonAction();
                            m_Phase = ePhase.End;
                        }
                }
                break;

            case ePhase.End:
                break;
        }
        // Base update runs every frame after the phase step, in every phase.
        base.update();
    }

	/// <summary>
	/// B:オブジェクト 開放
	/// </summary>
	public override void release()
	{
		// Removes a warning dialog that is still open when this object is released.
		if (m_WarningDialog != null)
		{
			m_WarningDialog.requestDead();
			m_WarningDialog = null;
		}

		base.release();
    }

	/// <summary>
	/// 選択肢結果
	/// </summary>
	private void ButtonAction()
	{
		// For a draw, CreateWarningDialog runs first. If it shows a dialog, the press is consumed
		// and no request is sent, so after a Back result the player has to press again.
		switch (m_SelectButton)
		{
			case eButtonLocalId.None:
				break;
			case eButtonLocalId.Back:
				m_Phase = ePhase.OutInit;
				m_LastSelectButton = m_SelectButton;
				m_SelectButton = eButtonLocalId.None;
				break;
			case eButtonLocalId.Single:
				if (!CreateWarningDialog())
				{
					// Single draw always requests exactly one unit.
					m_NumUnit = 1;
					GachaAction();
					m_LastSelectButton = m_SelectButton;
				}
				m_SelectButton = eButtonLocalId.None;
				break;
			case eButtonLocalId.Continuity:
				if (!CreateWarningDialog())
				{
					// Multi draw requests the count shown on the button.
					m_NumUnit = m_NumContinuity;
					GachaAction();
					m_LastSelectButton = m_SelectButton;
				}
				m_SelectButton = eButtonLocalId.None;
				break;
			case eButtonLocalId.TradingAct:
				TradingActProc();
				m_LastSelectButton = m_SelectButton;
				m_SelectButton = eButtonLocalId.None;
				break;
		}
	}

	/// <summary>
	/// 選択肢結果　閉じる
	/// </summary>
	private void EndButtonAction()
	{
		// Called once from OutWait after the exit; TradingAct never starts the exit, so its case
		// does nothing.
		switch (m_LastSelectButton)
		{
            case eButtonLocalId.Back:
                // Back returns to the gacha top and re-enables the shortcuts.
                sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.Top);
                // ショートカットボタン無効化
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
                break;
			case eButtonLocalId.Single:
                // Both draw kinds pass the requested count on before switching to the emission
                // category.
                sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, m_NumUnit);
                sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.EmissionDirect);
                break;
			case eButtonLocalId.Continuity:
                sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, m_NumUnit);
                sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.EmissionDirect);
                break;
			case eButtonLocalId.TradingAct:
				break;
		}
	}

	/// <summary>
	/// テキスト書き込み
	/// </summary>
	private void WriteText()
	{
		// The title text is looked up by the gacha id.
		m_UseUi.TitleText.text = SystemManager.getMessageManager().getMessageCode(EResourceMessage.GACHA_NAME_MESSAGE, m_GachaInfo.id);

		// ヘルプメッセージ表示
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 323));

		m_UseUi.BoardTitle.text = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_NORMAL_BOARD_TITLE);

        // If the gacha info or its detail text is missing, a fixed fallback string is shown.
        if (m_GachaInfo != null)
		{
			m_UseUi.BoardText.text = m_GachaInfo.msg_detail ?? "CGachaItem.normal.message is null";
		}
		else
		{
			m_UseUi.BoardText.text = "CGachaItem or CGachaItem.normal is null";
		}
		// Cost label formatted with the per-draw cost and the current points.
		m_UseUi.BoardCost.text = ConvertFormatMassage(mypageMessage.ELabels.GACHA_CONFIRM_NORMAL_COST, GetCost(), GetPoint());

		// １回ガチャ可能か？
		if (m_NumContinuity >= 1)
		{
			m_UseUi.LeftButton.isEnabled = true;
			getManageGameObject((int)eUiObject.LeftButton).GetComponent<UIButtonMessage>().enabled = true;
			m_UseUi.LeftButtonText.text = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_NORMAL_BUTTON_ONE);
		}
		else
		{
			m_UseUi.LeftButton.isEnabled = false;
			getManageGameObject((int)eUiObject.LeftButton).GetComponent<UIButtonMessage>().enabled = false;
			m_UseUi.LeftButtonText.text = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_NORMAL_BUTTON_NOT);
		}

		// 連続ガチャ可能か？
		if (m_NumContinuity >= 2)
		{
			m_UseUi.RightButton.isEnabled = true;
			getManageGameObject((int)eUiObject.RightButton).GetComponent<UIButtonMessage>().enabled = true;
			m_UseUi.RightButtonText.text = ConvertFormatMassage(mypageMessage.ELabels.GACHA_CONFIRM_NORMAL_BUTTON_MULTI, m_NumContinuity);
		}
		else
		{
			m_UseUi.RightButton.isEnabled = false;
			getManageGameObject((int)eUiObject.RightButton).GetComponent<UIButtonMessage>().enabled = false;
			m_UseUi.RightButtonText.text = ConvertFormatMassage(mypageMessage.ELabels.GACHA_CONFIRM_NORMAL_BUTTON_NOT);
		}

		// 取引所
		m_UseUi.TradingActText.text = ConvertMessage(mypageMessage.ELabels.TRADING_ACT_BUTTON);
	}

	/// <summary>
	/// メッセージを変換
	/// </summary>
	private string ConvertMessage(mypageMessage.ELabels in_LabelType)
	{
		// The label enum value is used directly as the message id in the START_AUTO table.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)in_LabelType);
	}

	/// <summary>
	/// フォーマットメッセージを変換
	/// </summary>
	private string ConvertFormatMassage(mypageMessage.ELabels in_Label, params object[] in_Args)
	{
		// Same lookup as ConvertMessage, with the arguments substituted into the format message.
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)in_Label, in_Args);
	}

	private int GetCost()
	{
		// Falls back to 100 when no gacha info is available.
		int cost = 100;
		if (m_GachaInfo != null)
		{
			cost = (int)m_GachaInfo.cost;
		}

		return cost;
	}

	private int GetPoint()
	{
		// Reads fp from the player data held by my page; it is used both for the draw count and
		// for the cost label.
		INetReqMypages_getSyncMypageData.SPlayerData data = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

		return data.fp;
	}

	/// <summary>
	/// ガチャ実行
	/// </summary>
	private void GachaAction()
	{
		// 処理開始（通信待ちアイコン表示）
		GameManager.getScreenResident().getIndicator().setDisp(true);
		// The request object is created with the gacha id and draw count here; OutWait polls it
		// through isEnd.
		m_Net = new INetReqGachaes_normalGacha((long)m_GachaInfo.id, (uint)m_NumUnit);
        
        // Setting this before the phase change makes PlayOutAnim and isEndAnim use the screen
        // fade.
        m_bGacha = true;
        m_Phase = ePhase.OutInit;

        // ショートカット無効
        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
	}

	/// <summary>
	/// Opens the trading page over the panel while the phase stays at RunWait. Buttons are disabled
	/// and shortcuts backed up until the page's callback runs.
	/// </summary>
	private void TradingActProc()
	{
		if (!m_bTradingActOpen)
		{
			// ボタン無効化
			ButtonEnableAndShorcutOff(false);

			m_bTradingActOpen = true;
			GameManager.openMobageDocument(GameManager.eMobageDocumentType.PAGE_TRADING_ACT, EndTradingAct);
		}

		m_SelectButton = eButtonLocalId.None;
	}

	/// <summary>
	/// Callback from the trading page: restores the buttons and shortcuts and allows the page to be
	/// opened again.
	/// </summary>
	private void EndTradingAct()
	{
		ButtonEnableAndShorcutOff(true);

		m_bTradingActOpen = false;
	}

	/// <summary>
	/// Toggles both the UIButton and the UIButtonMessage of each of the four buttons, so all of
	/// them accept or ignore presses together.
	/// </summary>
	private void ButtonEnable(bool in_Flg)
	{
		getManageGameObject((int)eUiObject.BackButton).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)eUiObject.LeftButton).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)eUiObject.RightButton).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)eUiObject.TradingActButton).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)eUiObject.BackButton).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject((int)eUiObject.LeftButton).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject((int)eUiObject.RightButton).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject((int)eUiObject.TradingActButton).GetComponent<UIButtonMessage>().enabled = in_Flg;
	}

	/// <summary>
	/// false backs up the shortcut state and true restores it, so the calls must come in pairs, as
	/// TradingActProc and EndTradingAct do.
	/// </summary>
	private void ButtonEnableAndShorcutOff(bool in_Flg)
	{
		ButtonEnable(in_Flg);

		// ショートカットの有効／無効
		if (in_Flg)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
		}
		else
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
		}
	}

	private void PlayInAnim()
	{
		m_UseUi.AnimTop.Play(szUiAnimName[(int)eUiAnim.TopIn]);
		m_UseUi.AnimParts.Play(szUiAnimName[(int)eUiAnim.PartsIn]);
    }

    /// <summary>
    /// After a draw request the exit is a screen fade-out instead of the panel animations, and
    /// isEndAnim watches that fade.
    /// </summary>
    private void PlayOutAnim()
    {
        if (m_bGacha)
        {
            /* 排出演出 */
            GameManager.requestFadeOut();
        }
        else
        {
            m_UseUi.AnimTop.Play(szUiAnimName[(int)eUiAnim.TopOut]);
            m_UseUi.AnimParts.Play(szUiAnimName[(int)eUiAnim.PartsOut]);
        }
        
    }

	/// <summary>
	/// Reports true only when the fade has ended, if a gacha was issued, or otherwise when neither
	/// panel animation is still playing.
	/// </summary>
	private bool isEndAnim()
	{	
		// アニメーションが再生中かどうかを確認するだけでは 誤判定する ことがあるので、強引ながら判定を追加
		if (m_bGacha)
        {
            return GameManager.isFadeOutEnd();
        }

		bool bPlaying = false;
		bPlaying = getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>().isPlaying;
		if (bPlaying)
		{
			return false;
		}

		bPlaying = getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>().isPlaying;
		if (bPlaying)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 警告ダイアログの生成
	/// </summary>
	private bool CreateWarningDialog()
	{
		// Any earlier dialog is removed first, so at most one warning dialog exists.
		if (m_WarningDialog != null)
		{
			m_WarningDialog.requestDead();
			m_WarningDialog = null;
		}

		m_WarningDialog = new objectWarningDialog();
		addObject(m_WarningDialog, "");
		m_WarningDialog.Init(1, getScreenId());
		m_WarningDialog.LimitPlusUnit = 100;
		// A true result means a warning is shown and the draw must wait; on false the new dialog
		// is removed at once.
		bool bprocess = m_WarningDialog.Create(-1,-1,-1);
		if (!bprocess)
		{
			m_WarningDialog.requestDead();
			m_WarningDialog = null;
		}
		// The stored result is reset to None whether or not a dialog is shown.
		m_warningDialogResult = objectWarningDialog.eResult.None;

		return bprocess;
	}

	/// <summary>
	/// 警告ダイアログのメッセージ
	/// </summary>
	private void WarningAction()
	{
		// Every Go result disables shortcuts and starts the exit while keeping the result, so
		// OutWait routes through EndWarningAction. Back and Error clear it and leave the panel
		// waiting for input.
		m_warningDialogResult = m_WarningDialog.GetResult();
		switch (m_warningDialogResult)
		{
			case objectWarningDialog.eResult.GoHome:
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
				m_Phase = ePhase.OutInit;
				break;
			case objectWarningDialog.eResult.GoUnit:
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
				m_Phase = ePhase.OutInit;
				break;
			case objectWarningDialog.eResult.GoPartyEdit:
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
				m_Phase = ePhase.OutInit;
				break;
			case objectWarningDialog.eResult.GoShop:
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
				m_Phase = ePhase.OutInit;
				break;
			case objectWarningDialog.eResult.GoItem:
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
				m_Phase = ePhase.OutInit;
				break;
			case objectWarningDialog.eResult.GoEquip:
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
				m_Phase = ePhase.OutInit;
				break;
			case objectWarningDialog.eResult.Back:
				// なにもしない
				m_warningDialogResult = objectWarningDialog.eResult.None;
				break;
			case objectWarningDialog.eResult.Error:
				// なにもしない
				m_warningDialogResult = objectWarningDialog.eResult.None;
				break;
		}
	}

	/// <summary>
	/// 警告ダイアログの結果反映
	/// </summary>
	private void EndWarningAction()
	{
		// Ｇｏボタン時の次に進む画面を設定
		switch (m_warningDialogResult)
		{
			case objectWarningDialog.eResult.GoHome:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
				break;
			case objectWarningDialog.eResult.GoUnit:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
				break;
			case objectWarningDialog.eResult.GoPartyEdit:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit, 2);
				break;
			case objectWarningDialog.eResult.GoShop:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
				break;
			case objectWarningDialog.eResult.GoItem:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3);
				break;
			case objectWarningDialog.eResult.GoEquip:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4);
				break;
			case objectWarningDialog.eResult.Back:
				// なにもしない
				break;
			case objectWarningDialog.eResult.Error:
				// なにもしない
				break;
		}
	}
}
