/*
 * Runs a modal stamina-recovery flow as a phase machine driven by update. initialize dims the
 * screen and calls InitPhase, which reads the recovery item's price and shop id and the player's
 * diamond total from the owning screen, then picks the first phase from the call type. Each phase
 * builds its dialog or request once, while phaseInit_ is false, and afterwards polls the dialog
 * result or the recovery request; ChangePhase clears phaseInit_ so the next pass builds the new
 * phase. Recovery results are written back to the screen's player data. End reports an eResult to
 * both screen and parent, then asks for removal.
 */
using System;
using UnityEngine;

public class objectStaminaDialog : BaseObject
{
	private const float FADE_TIME = 0.1f;

	/// <summary>
	/// Starting value only; InitPhase replaces it with a phase chosen for each eCallType value.
	/// </summary>
	private objectStaminaDialog.ePhase phase_ = objectStaminaDialog.ePhase.ShortageWarning;

	private CommonDialog dialog_;

	private CommonDialog.Mediator dialogMediator_;

	/// <summary>
	/// Fallback diamond price of one recovery, used when the screen returns no shop item; otherwise
	/// parsed from the item's price string.
	/// </summary>
	private int diaCost_ = 1;

	/// <summary>
	/// Stays -1 if the screen supplies no player data, which is below any positive cost and so
	/// routes to a purchase-confirm phase.
	/// </summary>
	private int diaCount_ = -1;

	private objectStaminaDialog.eCallType callType_;

	/// <summary>
	/// False on the first pass of a phase, when its dialog or request is created; set true at the
	/// end of that pass if the phase did not change.
	/// </summary>
	private bool phaseInit_;

	/// <summary>
	/// Shop item id sent with the recovery request; replaced by the shop item's si_uid when one is
	/// returned.
	/// </summary>
	private uint siUid_ = 10004001u;

	/// <summary>
	/// Created on entering WaitRecovery; TimeOver later reads its open_type.
	/// </summary>
	private INetReqShops_recoverStamina net_;

	private bool collisionEnable_;

	/// <summary>
	/// Object id of the diamond purchase child, checked with isObjectAlive in the DiamondPurchase
	/// phase.
	/// </summary>
	private uint shopObject_;

	/// <summary>
	/// Set by messageCallback when the purchase child reports End.
	/// </summary>
	private bool shopEnd_;

	private CommonToneDown toneDown_;

	public objectStaminaDialog(objectStaminaDialog.eCallType in_CallType)
	{
		this.callType_ = in_CallType;
	}

	public override void initialize()
	{
		// The overlay is added to the screen itself and initialised immediately, and dimming is
		// turned on before InitPhase chooses the first phase.
		this.toneDown_ = new CommonToneDown(GameObject.Find("UI_tsushin_Root/Camera/Anchor"), 0);
		this.initializeImmediate(base.getScreen().addObject(this.toneDown_, string.Empty));
		this.toneDown_.setToneDown(true);
		this.InitPhase();
	}

	public override void release()
	{
		// Closes the screen-level overlay created in initialize.
		this.toneDown_.closeDead();
	}

	private void InitPhase()
	{
		// The price arrives as a string and int.Parse throws on a non-numeric value; without an
		// item the field defaults stay.
		if (base.sendMessageScreen(screenMyPage.eReceiveMessage.GetShopStaminaRecoverItem, new object[0]) is INetReqShops_getItemDisplayList.CShopItem cShopItem)
		{
			this.diaCost_ = int.Parse(cShopItem.price);
			this.siUid_ = cShopItem.si_uid;
		}
		if (base.sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData, new object[0]) is INetReqMypages_getSyncMypageData.SPlayerData sPlayerData)
		{
			this.diaCount_ = sPlayerData.stone_total;
		}
		// Example: Warning with 3 diamonds and a cost of 5 goes to DiamondPurchaseConfirm; with 5
		// diamonds it goes to RecoveryConfirm, since only a strictly smaller count is a shortage.
		switch (this.callType_)
		{
		case objectStaminaDialog.eCallType.Warning:
			if (this.GetDiaCount() < this.GetDiaCost())
			{
				this.ChangePhase(objectStaminaDialog.ePhase.DiamondPurchaseConfirm);
			}
			else
			{
				this.ChangePhase(objectStaminaDialog.ePhase.RecoveryConfirm);
			}
			break;
		// Diamonds are checked before the stamina cap, so a player who is both short of diamonds
		// and at full stamina sees the purchase prompt, not FullWarning.
		case objectStaminaDialog.eCallType.Shop:
			if (this.GetDiaCount() < this.GetDiaCost())
			{
				this.ChangePhase(objectStaminaDialog.ePhase.DiamondPurchaseConfirm_Shop);
			}
			else if (this.isStaminaMax())
			{
				this.ChangePhase(objectStaminaDialog.ePhase.FullWarning);
			}
			else
			{
				this.ChangePhase(objectStaminaDialog.ePhase.RecoveryConfirm_Shop);
			}
			break;
		// QuestWarning shows the plain shortage notice without checking diamonds or stamina.
		case objectStaminaDialog.eCallType.QuestWarning:
			this.ChangePhase(objectStaminaDialog.ePhase.ShortageWarning);
			break;
		}
	}

	/// <summary>
	/// Repeats updatePhase while it keeps changing phase, so a transition and the next phase's
	/// dialog or request happen within one frame; the loop stops once a pass leaves phase_
	/// unchanged, which also covers End.
	/// </summary>
	public override void update()
	{
		objectStaminaDialog.ePhase ePhase;
		do
		{
			ePhase = this.phase_;
			this.updatePhase();
		}
		while (ePhase != this.phase_);
	}

	private void updatePhase()
	{
		// Remembered so phaseInit_ is only set when this pass stayed in the same phase.
		objectStaminaDialog.ePhase ePhase = this.phase_;
		switch (this.phase_)
		{
		case objectStaminaDialog.ePhase.RecoveryConfirm:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_TEXT), true, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_BUTTON_01),
					this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_BUTTON_00)
				});
			}
			else
			{
				// Waits each frame until the user picks a button; result 0 ends with Back and
				// result 1 starts the recovery request.
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				switch (this.dialogMediator_.result)
				{
				case 0:
					this.End(objectStaminaDialog.eResult.Back);
					break;
				case 1:
					this.ChangePhase(objectStaminaDialog.ePhase.WaitRecovery);
					break;
				}
			}
			break;
		case objectStaminaDialog.ePhase.WaitRecovery:
			if (!this.phaseInit_)
			{
				// Shows the busy indicator while the request runs; it is hidden as soon as isEnd
				// is true, before the error check, so every exit path hides it.
				GameManager.getScreenResident().getIndicator().setDisp(true);
				this.net_ = new INetReqShops_recoverStamina(this.siUid_);
			}
			else
			{
				if (!this.net_.isEnd())
				{
					break;
				}
				GameManager.getScreenResident().getIndicator().setDisp(false);
				if (this.net_.isError() || this.net_.isCanceled())
				{
					this.End(objectStaminaDialog.eResult.Back);
					break;
				}
				// A returned shop list is pushed to the screen before open_type is checked, so it
				// is refreshed even when the flow turns to TimeOver.
				if (this.net_._data.shop_item_list != null)
				{
					base.sendMessageScreen(screenMyPage.eReceiveMessage.SetShopItemList, new object[]
					{
						this.net_._data.shop_item_list
					});
				}
				// Any non-zero open_type skips the stamina update and shows the campaign notice
				// instead.
				if (this.net_._data.open_type != 0u)
				{
					this.ChangePhase(objectStaminaDialog.ePhase.TimeOver);
					break;
				}
				// Player data is updated before the result is inspected, so stamina values are
				// copied for NG results too; diamonds are only deducted on OK.
				this.staminaRecoverComplete();
				INetReqShops_recoverStamina.RESULT eResult = this.net_._data.eResult;
				// Results other than OK and NG_STAMINA_MAX close the dialog.
				if (eResult != INetReqShops_recoverStamina.RESULT.OK)
				{
					if (eResult == INetReqShops_recoverStamina.RESULT.NG_STAMINA_MAX)
					{
						this.ChangePhase(objectStaminaDialog.ePhase.FullWarning);
					}
					else
					{
						this.End(objectStaminaDialog.eResult.Back);
					}
				}
				else
				{
					this.ChangePhase(objectStaminaDialog.ePhase.RecoveryCompleted);
					// Schedules a stamina local notification at the stamina_max_time returned by
					// the server.
					LocalNotification.set(this.net_._data.player_data.stamina_max_time, LocalNotification.Type.stamina);
				}
			}
			break;
		case objectStaminaDialog.ePhase.RecoveryCompleted:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetFormatMessage(mypageMessage.ELabels.STAMINA_RECOVERY_TEXT, new object[0]), false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.STAMINA_RECOVERY_BUTTON_00)
				});
			}
			else if (this.dialogMediator_.resultFix)
			{
				// Any button closes the completion notice with Back.
				this.End(objectStaminaDialog.eResult.Back);
			}
			break;
		case objectStaminaDialog.ePhase.DiamondPurchaseConfirm:
			if (!this.phaseInit_)
			{
				// The player's current diamond count is formatted into the message.
				this.CreateDialog(this.GetFormatMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_BUY_DIA_TEXT, new object[]
				{
					this.GetDiaCount()
				}), false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_BUY_DIA_BUTTON_01),
					this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_BUY_DIA_BUTTON_00)
				});
			}
			else
			{
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				switch (this.dialogMediator_.result)
				{
				case 0:
					this.End(objectStaminaDialog.eResult.Back);
					break;
				case 1:
					this.ChangePhase(objectStaminaDialog.ePhase.DiamondPurchase);
					break;
				}
			}
			break;
		case objectStaminaDialog.ePhase.ShortageWarning:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_YET_TEXT), false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_YET_BUTTON_00)
				});
			}
			else if (this.dialogMediator_.resultFix)
			{
				this.End(objectStaminaDialog.eResult.Back);
			}
			break;
		case objectStaminaDialog.ePhase.RecoveryConfirm_Shop:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetMessage(mypageMessage.ELabels.SHOP_STAMINA_RECOVER_TEXT), true, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.SHOP_STAMINA_RECOVER_BUTTON_01),
					this.GetMessage(mypageMessage.ELabels.SHOP_STAMINA_RECOVER_BUTTON_00)
				});
			}
			else
			{
				if (this.collisionEnable_)
				{
					this.setCollisionEnable(false);
				}
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				switch (this.dialogMediator_.result)
				{
				case 0:
					this.End(objectStaminaDialog.eResult.Back);
					break;
				case 1:
					this.ChangePhase(objectStaminaDialog.ePhase.WaitRecovery);
					break;
				}
			}
			break;
		case objectStaminaDialog.ePhase.DiamondPurchaseConfirm_Shop:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetMessage(mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_TEXT), false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_BUTTON_01),
					this.GetMessage(mypageMessage.ELabels.STAMINA_SHORTAGE_BUY_DIA_BUTTON_00)
				});
			}
			else
			{
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				switch (this.dialogMediator_.result)
				{
				case 0:
					this.End(objectStaminaDialog.eResult.Back);
					break;
				case 1:
					if (this.callType_ == objectStaminaDialog.eCallType.Shop)
					{
						// A Shop call that confirms ends with GoShop.
						this.End(objectStaminaDialog.eResult.GoShop);
					}
					else
					{
						this.ChangePhase(objectStaminaDialog.ePhase.DiamondPurchase);
					}
					break;
				}
			}
			break;
		case objectStaminaDialog.ePhase.FullWarning:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetMessage(mypageMessage.ELabels.SHOP_STAMINA_FULL_WARNING_TEXT), false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.SHOP_STAMINA_FULL_WARNING_BUTTON_00)
				});
			}
			else if (this.dialogMediator_.resultFix)
			{
				this.End(objectStaminaDialog.eResult.Back);
			}
			break;
		case objectStaminaDialog.ePhase.DiamondPurchase:
			if (!this.phaseInit_)
			{
				// Opens the diamond purchase flow as a child and initialises it at once, with its
				// own dim off because this object's overlay is already shown. shopEnd_ is cleared
				// so an earlier End message does not end this purchase.
				objectShopDiamondPurchase objectShopDiamondPurchase = new objectShopDiamondPurchase(null);
				this.shopObject_ = this.addObject(objectShopDiamondPurchase, string.Empty);
				this.initializeImmediate(this.shopObject_);
				objectShopDiamondPurchase.SetToneDown(false);
				this.shopEnd_ = false;
			}
			else if (this.shopEnd_ || !base.getScreen().isObjectAlive(this.shopObject_))
			{
				// Once the purchase child has reported End or is gone, InitPhase re-reads price,
				// item id and diamond total and picks a phase again; a Warning call that now has
				// enough diamonds reaches RecoveryConfirm.
				this.InitPhase();
			}
			break;
		case objectStaminaDialog.ePhase.TimeOver:
			if (!this.phaseInit_)
			{
				string label = null;
				// open_type 2 selects the campaign-start text; any other non-zero value selects
				// the campaign-end text.
				if (this.net_._data.open_type == 2u)
				{
					label = this.GetMessage(mypageMessage.ELabels.SHOP_CAMPAIGN_START);
				}
				else
				{
					label = this.GetMessage(mypageMessage.ELabels.SHOP_CAMPAIGN_END);
				}
				this.CreateDialog(label, false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.EQUIP_SPACE_EXTENSION_MAX_BUTTON_01)
				});
			}
			else if (this.dialogMediator_.resultFix)
			{
				// Confirming this notice ends with GoHome rather than Back.
				this.End(objectStaminaDialog.eResult.GoHome);
			}
			break;
		}
		// After ChangePhase the flag stays false, so the new phase builds its dialog or request on
		// the next pass.
		if (ePhase == this.phase_)
		{
			this.phaseInit_ = true;
		}
	}

	public override object messageCallback(object message, object[] args)
	{
		// Marks the diamond purchase child as finished; every message is still passed on to the
		// base handler.
		if (message is objectShopDiamondPurchase.eSendMessage)
		{
			if (((objectShopDiamondPurchase.eSendMessage)message) == objectShopDiamondPurchase.eSendMessage.End)
			{
				this.shopEnd_ = true;
			}
		}
		return base.messageCallback(message, args);
	}

	private void ChangePhase(objectStaminaDialog.ePhase phase)
	{
		this.phase_ = phase;
		this.phaseInit_ = false;
	}

	/// <summary>
	/// Builds a new child dialog and replaces the stored mediator that the phases poll for
	/// resultFix and result. tradingAct picks the SmallTradingAct layout. A single button is made
	/// red; with two, the second one is. setBackButton(0) ties the back action to result 0, which
	/// every two-button phase here treats as Back.
	/// </summary>
	private void CreateDialog(string text, bool tradingAct, params string[] buttons)
	{
		CommonDialog commonDialog = new CommonDialog();
		this.dialogMediator_ = commonDialog.getMediator();
		base.addObject(commonDialog, string.Empty);
		this.dialogMediator_.setupDialog((!tradingAct) ? CommonDialog.Small : CommonDialog.SmallTradingAct, text, false, tradingAct, buttons);
		this.dialogMediator_.setToneDown(false);
		if (buttons.Length == 1)
		{
			this.dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
		}
		else
		{
			this.dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
		}
		this.dialogMediator_.setBackButton(0);
		this.dialog_ = commonDialog;
		this.collisionEnable_ = true;
	}

	private string GetMessage(mypageMessage.ELabels label)
	{
		// Both message helpers read text from the START_AUTO resource, indexed by the label's
		// integer value.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
	}

	private string GetFormatMessage(mypageMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
	}

	private void End(objectStaminaDialog.eResult in_Result)
	{
		// Sends the result to the screen and to the parent, then requests removal; update's loop
		// ends because End leaves phase_ unchanged.
		base.sendMessageScreen(objectStaminaDialog.eSendMessage.Result, new object[]
		{
			in_Result
		});
		base.sendMessageParent(objectStaminaDialog.eSendMessage.Result, new object[]
		{
			in_Result
		});
		base.requestDead();
	}

	private int GetDiaCost()
	{
		return this.diaCost_;
	}

	private int GetDiaCount()
	{
		return this.diaCount_;
	}

	private bool isStaminaMax()
	{
		INetReqMypages_getSyncMypageData.SPlayerData sPlayerData = (INetReqMypages_getSyncMypageData.SPlayerData)base.sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData, null);
		// Example: stamina 120 with stamina_max 120 counts as full; 119 does not.
		return sPlayerData.stamina >= sPlayerData.stamina_max;
	}

	private void staminaRecoverComplete()
	{
		// Example: with stone_total 10 and a cost of 5, an OK result leaves 5. The record is
		// stored back, then the stone and stamina displays are refreshed.
		INetReqMypages_getSyncMypageData.SPlayerData sPlayerData = (INetReqMypages_getSyncMypageData.SPlayerData)base.sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData, null);
		sPlayerData.stamina = this.net_._data.player_data.stamina;
		sPlayerData.stamina_max_time = this.net_._data.player_data.stamina_max_time;
		if (this.net_._data.eResult == INetReqShops_recoverStamina.RESULT.OK)
		{
			sPlayerData.stone_total -= this.GetDiaCost();
		}
		base.sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerData, new object[]
		{
			sPlayerData
		});
		base.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterStone, new object[]
		{
			sPlayerData.stone_total
		});
		base.sendMessageScreen(screenMyPage.eReceiveMessage.UpdateParameterStamina, new object[0]);
	}

	private bool setCollisionEnable(bool enable)
	{
		if (this.dialog_ != null)
		{
			return true;
		}
		return true;
	}

	public void closeDialog()
	{
		// Asks the current dialog to close with result -1 and removes this object.
		this.dialogMediator_.closeRequest(-1);
		base.requestDead();
	}

	public enum ePhase
	{
		RecoveryConfirm,
		WaitRecovery,
		RecoveryCompleted,
		DiamondPurchaseConfirm,
		ShortageWarning,
		RecoveryConfirm_Shop,
		DiamondPurchaseConfirm_Shop,
		FullWarning,
		DiamondPurchase,
		TimeOver,
		MAX
	}

	/// <summary>
	/// Values sent by End; this class only produces GoShop, Back and GoHome.
	/// </summary>
	public enum eResult
	{
		None,
		GoShop,
		Back,
		Error,
		GoHome,
		MAX
	}

	public enum eCallType
	{
		Warning,
		Shop,
		QuestWarning
	}

	public enum eSendMessage
	{
		Result
	}
}
