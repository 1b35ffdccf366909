/// <summary>キャラクター拡張画面の背景.</summary>
public class objectShopCharacterExtension : Base2DObject {
	/// <summary>
	/// Drives update's one-way sequence InInit, In, SelectInit, Select, OutInit, Out, End. End is
	/// terminal and is what IsClose reports.
	/// </summary>
	private eStep step_ = eStep.InInit;
	/// <summary>
	/// Set to Back by either back-button path or by the dialog's Back result; any value other than
	/// None ends the Select step.
	/// </summary>
	private eButtonLocalId selectButton_ = eButtonLocalId.None;
	/// <summary>強制終了用.</summary>
	private bool forceClose_ = false;
	/// <summary>ダイヤの画面に遷移するかどうか.</summary>
	private bool isDiamondPurchase_ = false;
	private objectUnitSpaceDialog dialog_;

	/// <summary>
	/// setupManageObjects reads these names, and later lookups use eUiObject values cast to int, so
	/// this order must stay in step with that enum (Plate 0, Parts 1, Title 2).
	/// </summary>
	private static readonly string[] szUiObjectName = new string[] {
		"shop_top_title",									// タイトル
		"shop_top_button",									// メニューボタン
		"shop_title_text",									// タイトルテキスト
	};

	public override void initialize() {
		base.initialize();
		
		setActiveFlag(true);
		setupManageObjects(szUiObjectName);

		getManageGameObject((int)eUiObject.Title).GetComponent<UILabel>().text =
			SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 486);	// ガチャ選択

		getManageGameObject((int)eUiObject.Parts).animation.Stop();	// 前回のが残っていた場合があるので停止
		setManageObjectVisible((int)eUiObject.Parts, false);

		step_ = eStep.InInit;
		selectButton_ = eButtonLocalId.None;
		isDiamondPurchase_ = false;
	}

	public override void _initialize() {
		base._initialize();
	}
	
	public override void update() {
		switch (step_) {
		case eStep.InInit:
			// The in-animation starts here, and In polls the Plate animation each frame until it
			// stops playing.
			playInAnimation();
			step_ = eStep.In;
			break;
		case eStep.In:
			if (!isEndAnimation()) {
				break;
			}
			step_ = eStep.SelectInit;
			break;
		case eStep.SelectInit:
			// The MyPage shortcut is enabled and the dialog built only after the in-animation
			// ends; createDialog returns early if a dialog already exists.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable,
				new object[]{ screenMyPage.eShortcut.Shop });
			createDialog();
			step_ = eStep.Select;
			break;
		case eStep.Select:
			// SelectWait stays true until a button, a dialog result or a Close message sets one of
			// the three exit fields.
			if (SelectWait()) {
				break;
			}
			step_ = eStep.OutInit;
			break;
		case eStep.OutInit:
			if (dialog_ != null) {
				dialog_.closeDialog();
			}
			playOutAnimation();
			step_ = eStep.Out;
			break;
		case eStep.Out:
			if (!isEndAnimation()) {
				break;
			}
			// Exit priority: a forced close ends with no message, then a diamond purchase jump.
			// Otherwise the shop returns to its Top category, which is where a Back selection
			// leads.
			if (forceClose_) {
				step_ = eStep.End;
			} else if (isDiamondPurchase_) {
				sendMessageScreen(screenShop.eReceiveMessage.JumpDiamondPurchase, null);
				step_ = eStep.End;
			} else {
				sendMessageScreen(screenShop.eReceiveMessage.ChangeCategory, new object[]{ screenShop.eCategory.Top });
				step_ = eStep.End;
			}
			break;
		case eStep.End:
			break;
		}

		base.update();
	}

	/// <summary>選択まち、ボタンが押されたらtrueを返却.</summary>
	private bool SelectWait() {
		// Returns true while waiting, and false once forceClose_, isDiamondPurchase_ or a non-None
		// selectButton_ is set. A GoHome result changes none of these, so the screen stays in
		// Select.
		if (forceClose_) {
			return false;
		}
		if (isDiamondPurchase_) {
			return false;
		}
		if (selectButton_ != eButtonLocalId.None) {
			return false;
		}
		return true;
	}

	/// <summary>ダイアログ作成.</summary>
	private void createDialog() {
		if (dialog_ != null) {
			return;
		}

		dialog_ = new objectUnitSpaceDialog(objectUnitSpaceDialog.eCallType.Shop);
		addObject(dialog_, string.Empty);
	}

	/// <summary>インアニメーション再生.</summary>
	private void playInAnimation() {
		getManageGameObject((int)eUiObject.Plate).animation.Play("ui_17_shop_in");
	}

	/// <summary>アウトアニメーション再生.</summary>
	private void playOutAnimation() {
		getManageGameObject((int)eUiObject.Plate).animation.Play("ui_17_shop_out");
	}

	/// <summary>イン・アウトアニメーション再生終了を確認.</summary>
	private bool isEndAnimation() {
		if (getManageGameObject((int)eUiObject.Plate).animation.isPlaying) {
			return false;
		}
		return true;
	}

	/// <summary>解放.</summary>
	public override void release() {
		if (dialog_ != null) {
			dialog_.requestDead();
		}
		base.release();
	}

	/// <summary>ボタンメッセージを送る.</summary>
	public override bool sendButtonMessage(InputReceiveParam pParam) {
		// Back input is only taken during Select; in other steps, or for other ids, it falls
		// through to the base class. Only the iId_ 1 path plays the cancel sound.
		if (step_ == eStep.Select) {
			if (pParam.iId_ == 7) {
				switch((eButtonLocalId)pParam.iLocalId_) {
				case eButtonLocalId.Back:
					selectButton_ = eButtonLocalId.Back;
					return true;
				}
			} else if (pParam.iId_ == 1) {
				switch ((eButtonSystemLocalId)pParam.iLocalId_) {
				case eButtonSystemLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					selectButton_ = eButtonLocalId.Back;
					return true;
				}
			}
		}

		return base.sendButtonMessage(pParam);
	}

	/// <summary>メッセージへの応答.</summary>
	public override object messageCallback(object message, object[] args) {
		if (message is screenShop.eSendMessage) {
			switch ((screenShop.eSendMessage)((int)message)) {
			case screenShop.eSendMessage.Close:
				forceClose_ = true;
				return null;
			case screenShop.eSendMessage.IsClose:
				// Returns a boxed bool that is true only once the Out step has finished and
				// reached End.
				return (step_ == eStep.End);
			}
		}

		if (message is objectUnitSpaceDialog.eSendMessage) {
			switch ((objectUnitSpaceDialog.eSendMessage)((int)message)) {
			case objectUnitSpaceDialog.eSendMessage.Result:
				// The single argument must be an objectUnitSpaceDialog.eResult; anything else is
				// logged and ignored.
				if (!Utility.typeCheck(args, new System.Type[] { typeof(objectUnitSpaceDialog.eResult) })) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					return null;
				}
				objectUnitSpaceDialog.eResult result = (objectUnitSpaceDialog.eResult)args[0];
				switch(result) {
				case objectUnitSpaceDialog.eResult.Back:
					selectButton_ = eButtonLocalId.Back;
					break;
				case objectUnitSpaceDialog.eResult.GoShop:
					isDiamondPurchase_ = true;
					break;
				case objectUnitSpaceDialog.eResult.GoHome:
					// GoHome asks MyPage for its Home category directly and leaves this object's
					// step unchanged.
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,
						new object[]{ screenMyPage.eCategory.Home });
					break;
				}
				return null;
			}
		}

		return base.messageCallback(message, args);
	}

	/// <summary>ボタンのローカルID.</summary>
	private enum eButtonLocalId {
		None = 0,
		Back,
	}

	/// <summary>動き.</summary>
	private enum eStep {
		InInit = 0,
		In,
		SelectInit,
		Select,
		OutInit,
		Out,
		End,
	}

	/// <summary>管理するUIオブジェクト.</summary>
	private enum eUiObject {
		Plate = 0,
		Parts,
		Title,
	}
}
