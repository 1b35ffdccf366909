/*
 * Runs the raid continue menu in battle as a step machine that update advances once per frame,
 * showing one of three panels (continue, retire check, retry) and reacting to button messages.
 * Button handling never toggles panels directly: it stores the target in m_initNextStep and drops
 * back to Init, whose next update sets panel visibility and moves on. Reviving costs one dia from
 * GameManager, and with none a purchase dialog opens. Choosing to buy fetches the shop list over
 * the network if it isn't cached, opens the diamond shop, and checks the count again once the shop
 * closes.
 */
using UnityEngine;

/*==========================================================================*/
/* CLASS                                                                    */
/*==========================================================================*/
/// <summary>
/// バトル射撃メニュー・レイド継続.
/// </summary>
public class objectBattleMenuRaidContinue : Base2DObject
{
	#region Declaration
	//=========================================================================
	//  連数値テーブル用の宣言
	//=========================================================================
	/// <summary>
	/// 処理ステップ.
	/// </summary>
	private enum Step
	{
		/// <summary>
		/// Init applies the panel visibility for m_initNextStep, then jumps to that step.
		/// </summary>
		Init = 0,
		Start,
		ContinueSelect,
		GiveUpSelect,
		ContinueConfirm,
		StarPurchase,
		ShopNetWait,
		ShopWait,
		End,
	};

	/// <summary>
	/// UIObject登録テーブル.
	/// </summary>
	public enum UIObject
	{
		ContinueRoot = 0,
		RetireRoot,
		RetryRoot,
		ContinueStarText,
		ContinueText,
		ContinueRetireText,
		ContinueRetryText,
		ContinueSpCodeText,
		RetireText,
		RetireYesText,
		RetireNoText,
		RetryText,
		RetryOkText,
	};

	/// <summary>
	/// UIObject登録テーブル(名前).
	/// </summary>
	private readonly string[] UIObjectTbl =
	{
		"raid_continue",
		"raid_retire_check",
		"raid_retry",
		"star_possession",
		"raid_continue_text",
		"raid_button_retire_label",
		"raid_button_retry_label",
		"raid_button_TSCTA_label",
		"retire_check_text",
		"raid_button_yes_label",
		"raid_button_no_label",
		"retry_text",
		"raid_button_ok_label",
	};
	#endregion

	#region member variable
	private Step m_step;
	/// <summary>
	/// Target step for the next Init pass; Start only on the first pass after initialize.
	/// </summary>
	private Step m_initNextStep;
	/// <summary>
	/// True while the document opened by the SP flavor button is up; it blocks all menu buttons
	/// until EndSpCodeSDK clears it.
	/// </summary>
	private bool m_spCodeSDKOpenFlag;
	/// <summary>
	/// Non-null only while a purchase dialog is in play; cleared in StarPurchase after its result
	/// is read.
	/// </summary>
	private CommonDialog.Mediator	m_dialogMediator;
	private INetReqShops_getItemList m_shopInfoNet;
	/// <summary>
	/// Handle from addObject for the shop, polled in ShopWait.
	/// </summary>
	private uint m_shopObject;
	#endregion

	#region method

	/// <summary>
	/// 初期処理.
	/// </summary>
	public override void initialize()
	{
		MessageManager message = SystemManager.getMessageManager();

		// Order of UIObjectTbl must match the UIObject enum, because the enum is cast to an index,
		// e.g. ContinueStarText = 3 picks "star_possession".
		setupManageObjects(UIObjectTbl);
		m_spCodeSDKOpenFlag = false;

		m_step = Step.Init;
		m_initNextStep = Step.Start;

		m_dialogMediator = null;
		m_shopObject = 0;

		// The dia count is formatted with its value at initialize time.
		SetText(UIObject.ContinueStarText, message.getFormatMessage(EResourceMessage.BATTLE, 45, GameManager.GetDiaCount()));
		SetText(UIObject.ContinueText, message.getMessage(EResourceMessage.BATTLE, 46));
		SetText(UIObject.ContinueRetireText, message.getMessage(EResourceMessage.BATTLE, 47));
		SetText(UIObject.ContinueRetryText, message.getMessage(EResourceMessage.BATTLE, 48));
		SetText(UIObject.ContinueSpCodeText, message.getMessage(EResourceMessage.BATTLE, 49));
		SetText(UIObject.RetireText, message.getMessage(EResourceMessage.BATTLE, 50));
		SetText(UIObject.RetireYesText, message.getMessage(EResourceMessage.BATTLE, 51));
		SetText(UIObject.RetireNoText, message.getMessage(EResourceMessage.BATTLE, 52));
		SetText(UIObject.RetryText, message.getMessage(EResourceMessage.BATTLE, 53));
		SetText(UIObject.RetryOkText, message.getMessage(EResourceMessage.BATTLE, 54));
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public override void update()
	{
		// Any unlisted step value falls into the Init handling.
		switch (m_step)
		{
			default:
			case Step.Init:
				// Only the first pass activates the object; Start matches no inner case, so the
				// default shows the continue panel, and the following update moves Start to
				// ContinueSelect.
				if(m_initNextStep == Step.Start)
				{
					setActiveFlag(true);
				}
				switch(m_initNextStep)
				{
					default:
					case Step.ContinueSelect:
						setManageObjectVisible( (int)UIObject.ContinueRoot, true );
						setManageObjectVisible( (int)UIObject.RetireRoot, false );
						setManageObjectVisible( (int)UIObject.RetryRoot, false );
						break;
					case Step.GiveUpSelect:
						setManageObjectVisible( (int)UIObject.ContinueRoot, false );
						setManageObjectVisible( (int)UIObject.RetireRoot, true );
						setManageObjectVisible( (int)UIObject.RetryRoot, false );
						break;
					case Step.ContinueConfirm:
						setManageObjectVisible( (int)UIObject.ContinueRoot, false );
						setManageObjectVisible( (int)UIObject.RetireRoot, false );
						setManageObjectVisible( (int)UIObject.RetryRoot, true );
						break;
				}
				m_step = m_initNextStep;
				break;
			case Step.Start:
				m_step = Step.ContinueSelect;
				break;
			// The selection steps idle here; their transitions happen in sendButtonMessage.
			case Step.ContinueSelect:
				break;
			case Step.GiveUpSelect:
				break;
			case Step.ContinueConfirm:
				break;
			case Step.StarPurchase:
				{
					// Waits until the dialog reports closed before reading its result.
					if ((m_dialogMediator == null) || (m_dialogMediator.close == false))
					{
						break;
					}

					// Result 1 is the second option, which CreateStarPurchaseWindow colors red;
					// any other result returns to the continue panel.
					switch( m_dialogMediator.result )
					{
						case 1:		// 購入する
							// The shop list is cached on the game screen, so the request is only
							// made when nothing is stored yet.
							if( null == Game.Utility.s_gameScreen.shopItemList ) 
							{
								// ショップ情報を部分取得する
								m_shopInfoNet = new INetReqShops_getItemList();
								GameManager.getScreenResident().getIndicator().setDisp( true );
								m_step = Step.ShopNetWait;
							}
							else
							{
								objectShopDiamondPurchase shopDiamondPurchase = new objectShopDiamondPurchase(null);
								m_shopObject = addObject(shopDiamondPurchase);
								m_step = Step.ShopWait;
							}
							break;
						default:	// 購入しない、　キャンセル
							m_step = Step.Init;
							m_initNextStep = Step.ContinueSelect;
							break;
					}
					// Clearing the mediator lets CreateStarPurchaseWindow build a new dialog
					// later.
					m_dialogMediator = null;
				}
				break;
			case Step.ShopNetWait:
				// Polled each update; the indicator stays shown until the request ends.
				if( false == m_shopInfoNet.isEnd() )
				{
					break;
				}
				GameManager.getScreenResident().getIndicator().setDisp( false );
				// On error or cancel nothing is stored and the continue panel comes back.
				if( (true == m_shopInfoNet.isError()) || (true == m_shopInfoNet.isCanceled()) )
				{
					// キャンセルすると継続選択画面に戻る
					m_step = Step.Init;
					m_initNextStep = Step.ContinueSelect;
				}
				else
				{
					// 取得したショップ情報を保持
					Game.Utility.s_gameScreen.shopItemList = m_shopInfoNet._data.shop_item_list;
					Game.Utility.s_gameScreen.modeCloseFlags = m_shopInfoNet._data.mode_close_flags;
					// ショップを開く
					objectShopDiamondPurchase shopDiamondPurchase = new objectShopDiamondPurchase(null);
					m_shopObject = addObject(shopDiamondPurchase);
					m_step = Step.ShopWait;
				}
				break;
			case Step.ShopWait:
				// Waits for the shop object to go away.
				if (getScreen().isObjectAlive(m_shopObject))
				{
					break;
				}
				// Same rule as the revive button: e.g. 5 dia after buying becomes 4 and the retry
				// panel shows; with 0 the purchase dialog opens again.
				if(0 < GameManager.GetDiaCount())
				{
					// 　ショップから戻ったときにスターが0だったらコンティニューしない
					GameManager.DecreaseDiaCount();
					m_step = Step.Init;
					m_initNextStep = Step.ContinueConfirm;
				}
				else
				{
					CreateStarPurchaseWindow();
					m_step = Step.StarPurchase;
				}
				break;
			case Step.End:
				break;
		}
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release()
	{
		// Deactivates before the base release.
		setActiveFlag(false);
		base.release();
	}

	/// <summary>
	/// ボタンメッセージ応答関数.
	/// </summary>
	/// <param name="pParam">パラメータ.</param>
	/// <returns>送受信を完了したらtrueを返す.</returns>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only the three selection steps handle buttons; in every other step the message goes
		// straight to the base class.
		bool	buttonFlag	= false;
		switch( m_step )
		{
			case Step.ContinueSelect:		///< コンティニューを選択
			case Step.GiveUpSelect:			///< 諦めるかを選択
			case Step.ContinueConfirm:		///< コンティニューを確認
				buttonFlag	= true;
				break;
		}
		if( true == buttonFlag )
		{
			if( false == m_spCodeSDKOpenFlag )
			{
				if(	( m_dialogMediator == null) || ( m_dialogMediator.close == false ) )
				{
					// A system Back button is rewritten as a 0x0A message with a local id chosen
					// by the current step, so it goes through the switch below like a panel
					// button.
					if(pParam.iId_ == 0x01)
					{
						eButtonSystemLocalId localId = (eButtonSystemLocalId) pParam.iLocalId_;
						if (localId == eButtonSystemLocalId.Back)
						{
							pParam.iId_ = 0x0A;
							switch( m_step )
							{
								default:		///< コンティニューを選択
								case Step.ContinueSelect:		///< コンティニューを選択
									pParam.iLocalId_ = 123;
									break;
								case Step.GiveUpSelect:			///< 諦めるかを選択
									pParam.iLocalId_ = 126;
									break;
								case Step.ContinueConfirm:		///< コンティニューを確認
									pParam.iLocalId_ = 128;
									break;
							}
						}
					}
					if(pParam.iId_ == 0x0A)
					{
						switch((GameScreen.ButtonLocalId) pParam.iLocalId_ )
						{
							// Retire button: switch to the retire check panel.
							case GameScreen.ButtonLocalId.FootPrintOn://「撤退」ボタン
								GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
								m_step = Step.Init;
								m_initNextStep = Step.GiveUpSelect;
								return true;
							// Revive takes one dia at once and shows the retry panel; with zero it
							// opens the purchase dialog instead.
							case GameScreen.ButtonLocalId.FootPrintOff://「復活」ボタン
								GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
								if(0 < GameManager.GetDiaCount())
								{
									GameManager.DecreaseDiaCount();
									m_step = Step.Init;
									m_initNextStep = Step.ContinueConfirm;
								}
								else
								{
									CreateStarPurchaseWindow();
									m_step = Step.StarPurchase;
								}
								return true;
							// Sets the flag before opening so buttons stay blocked until the
							// dismiss callback runs; no sound is played here.
							case GameScreen.ButtonLocalId.CombiEffectOn://「SPフレーバー確認」ボタン
								m_spCodeSDKOpenFlag = true;
								GameManager.openMobageDocument( 0, new DialogCompleteCallBackLib.onDismiss( EndSpCodeSDK ) );
								return true;
							// Retire confirmed: closes the battle menu, requests game over and
							// parks in End, where update and button handling do nothing.
							case GameScreen.ButtonLocalId.RaidRetireYes:
								GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
								sendMessageScreen( objectBattleMenu.eReceiveMessage.Close, new object[] {
									objectBattleMenu.eCategory.None } );
								Game.Utility.s_gameScreen.RequestGameOverDead();
								m_step = Step.End;
								return true;
							// Back from the retire check to the continue panel.
							case GameScreen.ButtonLocalId.CombiEffectOff:
								GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
								m_step = Step.Init;
								m_initNextStep = Step.ContinueSelect;
								return true;
							// Retry confirmed: closes the battle menu and requests the continue on
							// the game screen.
							case GameScreen.ButtonLocalId.RaidRetryOK:
								GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
								sendMessageScreen( objectBattleMenu.eReceiveMessage.Close, new object[] {
									objectBattleMenu.eCategory.None } );
								Game.Utility.s_gameScreen.RequestContinue();
								m_step = Step.End;
								return true;
							default:
								break;
						}
					}
				}
			}
		}

		// Unhandled or blocked messages fall through to the base handler.
		return base.sendButtonMessage(pParam);
	}
	
	/// <summary>
	/// テキスト設定.
	/// </summary>
	private void SetText( UIObject uiObj, string text )
	{
		GameObject	go;
		go =  getManageGameObject( (int)uiObj );
		// A missing object or label is skipped silently, so a bad table name only leaves text
		// unset.
		if( go == null )
		{
			return;
		}
		UILabel	label;
		label	= go.GetComponent<UILabel>();
		if( label == null )
		{
			return;
		}
		label.text = text;
	}

	/// <summary>
	/// SPフレーバー確認終了時に呼ばれる
	/// </summary>
	private void EndSpCodeSDK()
	{
		// Dismiss callback passed in sendButtonMessage; re-enables menu buttons.
		m_spCodeSDKOpenFlag	= false;
	}

	/// <summary>
	/// スター購入ウィンドウを生成する.
	/// </summary>
	private void CreateStarPurchaseWindow()
	{
		// Keeps a second dialog from being stacked over the current one.
		if (m_dialogMediator != null)
		{
			return;
		}
		MessageManager message = SystemManager.getMessageManager();
		string message2;
		string[] option;
		CommonDialog ownerDialog;
		option = new string[2];
		message2 = message.getMessage( EResourceMessage.START_AUTO, 30 );
		// Option index 1 is the one colored red below and handled as result 1 in StarPurchase.
		option[0] = message.getMessage( EResourceMessage.START_AUTO, 32 );
		option[1] = message.getMessage( EResourceMessage.START_AUTO, 31 );
		ownerDialog	= new CommonDialog();
		m_dialogMediator		= ownerDialog.getMediator();
		addObject( ownerDialog );
		m_dialogMediator.setupDialog( CommonDialog.Small, message2, false, false, option );
		m_dialogMediator.setButtonType(1, CommonDialog.ButtonType.ColorRed);	///< 「購入する」ボタンを赤色に
		m_dialogMediator.setToneDown( true );
		m_dialogMediator.setBackButton( 0 );
	}
	#endregion
}
