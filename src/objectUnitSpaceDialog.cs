/*
 * Runs a modal unit-capacity extension flow as a phase machine driven by update. initialize dims
 * the screen, and InitPhase reads the extension item (price, amount, shop id, campaign flag), the
 * player's diamonds and capacity, and the capacity ceiling from the owning screen. Warning calls
 * start with OverWarning or ExtensionMax; Shop calls go through BeginShop. Each phase builds its
 * dialog or request once while phaseInit_ is false, then polls it; update runs the switch once per
 * call, so a phase change is acted on at the next call. On success the server's capacity and
 * diamond totals go back into the screen's player data, and End reports an eResult to the screen
 * before removal.
 */
using UnityEngine;

public class objectUnitSpaceDialog : BaseObject
{
	public enum ePhase
	{
		OverWarning,
		ExtensionConfirm,
		WaitExtension,
		ExtensionCompleted,
		DiamondPurchaseConfirm,
		ExtensionMax,
		DiamondPurchase,
		TimeOver,
		MAX
	}

	public enum eResult
	{
		None,
		GoHome,
		GoShop,
		GoChara,
		Back,
		MAX
	}

	public enum eCallType
	{
		Warning,
		Shop
	}

	/// <summary>
	/// Names for dialog result indices: result 0 ends the flow in every phase, 1 proceeds, and
	/// BackButton matches the index given to setBackButton.
	/// </summary>
	private enum eDialogButton
	{
		Yes = 1,
		Ok = 0,
		No = 0,
		BackButton = 2
	}

	public enum eSendMessage
	{
		Result
	}

	private objectUnitSpaceDialog.ePhase phase_;

	private CommonDialog dialog_;

	private CommonDialog.Mediator dialogMediator_;

	/// <summary>
	/// Capacity returned by the server after extension; ExtensionCompleted subtracts spaceCount_
	/// from it to show the gain.
	/// </summary>
	private int nowSpaceCount_ = -1;

	/// <summary>
	/// Fallback price when the screen returns no shop item.
	/// </summary>
	private int diaCost_ = 1;

	/// <summary>
	/// Stays -1 if the screen supplies no player data.
	/// </summary>
	private int diaCount_ = -1;

	/// <summary>
	/// Capacity read before any request; stays -1 without player data.
	/// </summary>
	private int spaceCount_ = -1;

	/// <summary>
	/// Capacity ceiling from the define data; if none is supplied it stays -1, and BeginShop then
	/// treats any capacity as at the ceiling.
	/// </summary>
	private int maxSpaceCount_ = -1;

	/// <summary>
	/// Capacity added per purchase; replaced by the shop item's amount.
	/// </summary>
	private int numExtension_ = 5;

	private objectUnitSpaceDialog.eCallType callType_;

	private bool phaseInit_;

	/// <summary>
	/// Shop item id sent with the extension request; replaced by the item's si_uid when one is
	/// returned.
	/// </summary>
	private uint siUid_ = 10001001u;

	private INetReqShops_addUnitCapacity net_;

	private bool collisionEnable_;

	/// <summary>
	/// Object id of the diamond purchase child, checked with isObjectAlive in DiamondPurchase.
	/// </summary>
	private uint shopObject_;

	/// <summary>
	/// Set by messageCallback when the purchase child reports End.
	/// </summary>
	private bool shopEnd_;

	private CommonToneDown toneDown_;

	/// <summary>
	/// Chooses the campaign wording of the confirm text when the extension stays within the
	/// ceiling.
	/// </summary>
	private bool isCampaign_;

	public objectUnitSpaceDialog(objectUnitSpaceDialog.eCallType in_CallType)
	{
		this.callType_ = in_CallType;
	}

	public override void initialize()
	{
		this.toneDown_ = new CommonToneDown(GameObject.Find("UI_tsushin_Root/Camera/Anchor"), 0);
		// The overlay is added to the screen itself and initialised immediately, and dimming is
		// turned on before InitPhase chooses the first phase.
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
		if (base.sendMessageScreen(screenMyPage.eReceiveMessage.GetShopUnitMaxUpItem, new object[0]) is INetReqShops_getItemDisplayList.CShopItem cShopItem)
		{
			// The price arrives as a string and int.Parse throws on a non-numeric value; without
			// an item the field defaults stay.
			this.diaCost_ = int.Parse(cShopItem.price);
			this.numExtension_ = cShopItem.amount;
			this.siUid_ = cShopItem.si_uid;
			this.isCampaign_ = cShopItem.is_campaign;
		}
		if (base.sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData, new object[0]) is INetReqMypages_getSyncMypageData.SPlayerData sPlayerData)
		{
			this.diaCount_ = sPlayerData.stone_total;
			this.spaceCount_ = sPlayerData.unit_max;
		}
		if (base.sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData, new object[0]) is INetReqMypages_getSyncMypageData.SDefine sDefine)
		{
			this.maxSpaceCount_ = sDefine.purchase_unit_max;
		}
		// Example: capacity 150 with a ceiling of 200 gives OverWarning; 200 gives ExtensionMax.
		if (this.callType_ == objectUnitSpaceDialog.eCallType.Warning)
		{
			if (this.GetSpaceCount() < this.GetMaxSpaceCount())
			{
				this.ChangePhase(objectUnitSpaceDialog.ePhase.OverWarning);
			}
			else
			{
				this.ChangePhase(objectUnitSpaceDialog.ePhase.ExtensionMax);
			}
		}
		else
		{
			this.BeginShop();
		}
	}

	public override void update()
	{
		// Remembered so phaseInit_ is set only if this call stayed in the same phase.
		objectUnitSpaceDialog.ePhase ePhase = this.phase_;
		switch (this.phase_)
		{
		case objectUnitSpaceDialog.ePhase.OverWarning:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetMessage(mypageMessage.ELabels.UNIT_SPACE_OVER_TEXT), false, false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.UNIT_SPACE_OVER_BUTTON_01),
					this.GetMessage(mypageMessage.ELabels.UNIT_SPACE_OVER_BUTTON_00)
				});
			}
			else
			{
				if (this.callType_ == objectUnitSpaceDialog.eCallType.Shop && this.collisionEnable_)
				{
					this.setCollisionEnable(false);
				}
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				// Result 0 ends with GoChara; result 1 runs the same checks as a Shop call through
				// BeginShop.
				switch (this.dialogMediator_.result)
				{
				case 0:
					this.End(objectUnitSpaceDialog.eResult.GoChara);
					break;
				case 1:
					this.BeginShop();
					break;
				}
			}
			break;
		case objectUnitSpaceDialog.ePhase.ExtensionConfirm:
			if (!this.phaseInit_)
			{
				string label = null;
				// Example: capacity 198, 5 per purchase and a ceiling of 200 gives 203 > 200, so
				// the to-max text with the ceiling is shown; otherwise the campaign or standard
				// text shows the amount.
				if (this.GetSpaceCount() + this.GetNumExtension() > this.GetMaxSpaceCount())
				{
					label = this.GetFormatMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_CONFIRM_TO_MAX_TEXT, new object[]
					{
						this.GetSpaceCount(),
						this.GetDiaCost(),
						this.GetMaxSpaceCount()
					});
				}
				else if (this.isCampaign_)
				{
					label = this.GetFormatMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_CONFIRM_TEXT_CAMPAIGN, new object[]
					{
						this.GetSpaceCount(),
						this.GetDiaCost(),
						this.GetNumExtension()
					});
				}
				else
				{
					label = this.GetFormatMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_CONFIRM_TEXT, new object[]
					{
						this.GetSpaceCount(),
						this.GetDiaCost(),
						this.GetNumExtension()
					});
				}
				// Uses the trading layout and wires the back action to result 2.
				this.CreateDialog(label, true, true, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.EQUIP_SPACE_EXTENSION_CONFIRM_BUTTON_01),
					this.GetMessage(mypageMessage.ELabels.EQUIP_SPACE_EXTENSION_CONFIRM_BUTTON_00)
				});
			}
			else
			{
				if (this.callType_ == objectUnitSpaceDialog.eCallType.Shop && this.collisionEnable_)
				{
					this.setCollisionEnable(false);
				}
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				// Result 1 sends the request; result 0 and back (2) both end with Back.
				switch (this.dialogMediator_.result)
				{
				case 0:
					this.End(objectUnitSpaceDialog.eResult.Back);
					break;
				case 1:
					this.ChangePhase(objectUnitSpaceDialog.ePhase.WaitExtension);
					break;
				case 2:
					this.End(objectUnitSpaceDialog.eResult.Back);
					break;
				}
			}
			break;
		case objectUnitSpaceDialog.ePhase.WaitExtension:
			if (!this.phaseInit_)
			{
				// Shows the busy indicator while the request runs; it is hidden as soon as isEnd
				// is true, before the error check, so every exit path hides it.
				GameManager.getScreenResident().getIndicator().setDisp(true);
				this.net_ = new INetReqShops_addUnitCapacity(this.siUid_);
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
					this.End(objectUnitSpaceDialog.eResult.Back);
					break;
				}
				// The shop list is pushed before open_type is checked, so it is refreshed even
				// when the flow turns to TimeOver.
				if (this.net_._data.shop_item_list != null)
				{
					base.sendMessageScreen(screenMyPage.eReceiveMessage.SetShopItemList, new object[]
					{
						this.net_._data.shop_item_list
					});
				}
				// Any non-zero open_type skips the capacity update and shows the campaign notice
				// instead.
				if (this.net_._data.open_type != 0u)
				{
					this.ChangePhase(objectUnitSpaceDialog.ePhase.TimeOver);
					break;
				}
				// The server's capacity and diamond totals are stored as given, not recomputed
				// from the price.
				this.UnitSpaceComplete(this.net_._data.unit_max, this.net_._data.stone_total);
				this.ChangePhase(objectUnitSpaceDialog.ePhase.ExtensionCompleted);
			}
			break;
		case objectUnitSpaceDialog.ePhase.ExtensionCompleted:
			if (!this.phaseInit_)
			{
				// The gain shown is the server's capacity minus the capacity read before the
				// request; a server total of 200 after 198 shows 2, not the item amount.
				int num = this.nowSpaceCount_ - this.spaceCount_;
				this.CreateDialog(this.GetFormatMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_COMPLETED_TEXT, new object[]
				{
					this.GetDiaCost(),
					num
				}), false, false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_COMPLETED_BUTTON_00)
				});
			}
			else
			{
				if (this.callType_ == objectUnitSpaceDialog.eCallType.Shop && this.collisionEnable_)
				{
					this.setCollisionEnable(false);
				}
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				if (this.dialogMediator_.result == 0)
				{
					this.End(objectUnitSpaceDialog.eResult.Back);
				}
			}
			break;
		case objectUnitSpaceDialog.ePhase.DiamondPurchaseConfirm:
			if (!this.phaseInit_)
			{
				this.CreateDialog(this.GetMessage(mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_TEXT), false, true, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_BUTTON_01),
					this.GetMessage(mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_BUTTON_00)
				});
			}
			else
			{
				if (this.callType_ == objectUnitSpaceDialog.eCallType.Shop && this.collisionEnable_)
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
					this.End(objectUnitSpaceDialog.eResult.Back);
					break;
				case 1:
					// A Shop call ends with GoShop; a Warning call opens the diamond purchase
					// child in this dialog.
					if (this.callType_ == objectUnitSpaceDialog.eCallType.Shop)
					{
						this.End(objectUnitSpaceDialog.eResult.GoShop);
					}
					else
					{
						this.ChangePhase(objectUnitSpaceDialog.ePhase.DiamondPurchase);
					}
					break;
				case 2:
					this.End(objectUnitSpaceDialog.eResult.Back);
					break;
				}
			}
			break;
		case objectUnitSpaceDialog.ePhase.ExtensionMax:
			if (!this.phaseInit_)
			{
				bool flag = false;
				// Picks the shop-specific text when the My Page screen exists and is in its Shop
				// category; a screen id of 0 skips the lookup and gives the general text.
				uint screenId = SystemManager.getScreenId<screenMyPage>();
				if (screenId != 0u)
				{
					screenMyPage screenMyPage = SystemManager.getScreen(screenId, true) as screenMyPage;
					if (screenMyPage != null && screenMyPage.getCategory() == screenMyPage.eCategory.Shop)
					{
						flag = true;
					}
				}
				if (flag)
				{
					this.CreateDialog(this.GetMessage(mypageMessage.ELabels.BUY_UNIT_SPACE_EXTENSION_MAX_TEXT), false, false, new string[]
					{
						this.GetMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_MAX_BUTTON_01)
					});
				}
				else
				{
					this.CreateDialog(this.GetMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_MAX_TEXT), false, false, new string[]
					{
						this.GetMessage(mypageMessage.ELabels.UNIT_SPACE_EXTENSION_MAX_BUTTON_01)
					});
				}
			}
			else
			{
				if (this.callType_ == objectUnitSpaceDialog.eCallType.Shop && this.collisionEnable_)
				{
					this.setCollisionEnable(false);
				}
				if (!this.dialogMediator_.resultFix)
				{
					break;
				}
				if (this.dialogMediator_.result != 0)
				{
					break;
				}
				// Shop calls return with Back; Warning calls end with GoChara.
				if (this.callType_ == objectUnitSpaceDialog.eCallType.Shop)
				{
					this.End(objectUnitSpaceDialog.eResult.Back);
				}
				else
				{
					this.End(objectUnitSpaceDialog.eResult.GoChara);
				}
			}
			break;
		case objectUnitSpaceDialog.ePhase.DiamondPurchase:
			if (!this.phaseInit_)
			{
				// Opens the diamond purchase flow as a child, initialised at once with its own dim
				// off; shopEnd_ is cleared so an earlier End message does not end this purchase.
				objectShopDiamondPurchase objectShopDiamondPurchase = new objectShopDiamondPurchase(null);
				this.shopObject_ = this.addObject(objectShopDiamondPurchase, string.Empty);
				this.initializeImmediate(this.shopObject_);
				objectShopDiamondPurchase.SetToneDown(false);
				this.shopEnd_ = false;
			}
			else if (this.shopEnd_ || !base.getScreen().isObjectAlive(this.shopObject_))
			{
				// Once the purchase child has reported End or is gone, InitPhase re-reads item,
				// diamonds and capacity and picks a phase again from the call type.
				this.InitPhase();
			}
			break;
		case objectUnitSpaceDialog.ePhase.TimeOver:
			if (!this.phaseInit_)
			{
				string label2 = null;
				// open_type 2 selects the campaign-start text; any other non-zero value selects
				// the campaign-end text.
				if (this.net_._data.open_type == 2u)
				{
					label2 = this.GetMessage(mypageMessage.ELabels.SHOP_CAMPAIGN_START);
				}
				else
				{
					label2 = this.GetMessage(mypageMessage.ELabels.SHOP_CAMPAIGN_END);
				}
				this.CreateDialog(label2, false, false, new string[]
				{
					this.GetMessage(mypageMessage.ELabels.EQUIP_SPACE_EXTENSION_MAX_BUTTON_01)
				});
			}
			else if (this.dialogMediator_.resultFix)
			{
				// Confirming this notice ends with GoHome.
				this.End(objectUnitSpaceDialog.eResult.GoHome);
			}
			break;
		}
		// After ChangePhase the flag stays false, so the new phase builds its dialog or request on
		// the next update call.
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

	private void ChangePhase(objectUnitSpaceDialog.ePhase phase)
	{
		this.phase_ = phase;
		this.phaseInit_ = false;
	}

	/// <summary>
	/// Builds a new child dialog and replaces the stored mediator that the phases poll. A single
	/// button is made red; with two, the second one is. When backButton is true, back is wired to
	/// result 2, which ExtensionConfirm and DiamondPurchaseConfirm treat as Back; otherwise no back
	/// result is set here.
	/// </summary>
	private void CreateDialog(string text, bool tradingAct, bool backButton, params string[] buttons)
	{
		CommonDialog commonDialog = new CommonDialog();
		this.dialogMediator_ = commonDialog.getMediator();
		base.addObject(commonDialog, string.Empty);
		this.dialogMediator_.setupDialog((!tradingAct) ? CommonDialog.Small : CommonDialog.SmallTradingAct, text, false, tradingAct, buttons);
		if (buttons.Length == 1)
		{
			this.dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
		}
		else
		{
			this.dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
		}
		this.dialogMediator_.setToneDown(false);
		if (backButton)
		{
			this.dialogMediator_.setBackButton(2);
		}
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

	private void End(objectUnitSpaceDialog.eResult in_Result)
	{
		// Logs the result's name, sends it to the screen only, then requests removal.
		switch (in_Result)
		{
		case objectUnitSpaceDialog.eResult.GoHome:
			DebugLog.Print("GoHome", DebugLog.Category.ALL);
			break;
		case objectUnitSpaceDialog.eResult.GoShop:
			DebugLog.Print("GoShop", DebugLog.Category.ALL);
			break;
		case objectUnitSpaceDialog.eResult.GoChara:
			DebugLog.Print("GoChara", DebugLog.Category.ALL);
			break;
		case objectUnitSpaceDialog.eResult.Back:
			DebugLog.Print("Back", DebugLog.Category.ALL);
			break;
		}
		base.sendMessageScreen(objectUnitSpaceDialog.eSendMessage.Result, new object[]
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

	private int GetSpaceCount()
	{
		return this.spaceCount_;
	}

	private int GetMaxSpaceCount()
	{
		return this.maxSpaceCount_;
	}

	private int GetNumExtension()
	{
		return this.numExtension_;
	}

	private void UnitSpaceComplete(int unit_max, int stone_total)
	{
		// Records the new capacity for the completion text, overwrites capacity and diamonds in
		// the screen's player data with the server's values, and refreshes the stone display.
		this.nowSpaceCount_ = unit_max;
		INetReqMypages_getSyncMypageData.SPlayerData sPlayerData = (INetReqMypages_getSyncMypageData.SPlayerData)base.sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData, null);
		sPlayerData.unit_max = unit_max;
		sPlayerData.stone_total = stone_total;
		base.sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerData, new object[]
		{
			sPlayerData
		});
		base.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterStone, new object[]
		{
			sPlayerData.stone_total
		});
	}

	private bool setCollisionEnable(bool enable)
	{
		if (this.dialog_ != null)
		{
			return true;
		}
		return true;
	}

	private void BeginShop()
	{
		// Checks in order: at or above the ceiling gives ExtensionMax, too few diamonds gives
		// DiamondPurchaseConfirm, otherwise ExtensionConfirm. Example: capacity 200 of 200 with no
		// diamonds still shows ExtensionMax; capacity 150 with cost 50 and 30 diamonds gives
		// DiamondPurchaseConfirm. With capacity and ceiling both left at -1, -1 >= -1 selects
		// ExtensionMax.
		if (this.GetSpaceCount() >= this.GetMaxSpaceCount())
		{
			this.ChangePhase(objectUnitSpaceDialog.ePhase.ExtensionMax);
		}
		else if (this.GetDiaCost() > this.GetDiaCount())
		{
			this.ChangePhase(objectUnitSpaceDialog.ePhase.DiamondPurchaseConfirm);
		}
		else
		{
			this.ChangePhase(objectUnitSpaceDialog.ePhase.ExtensionConfirm);
		}
	}

	public void closeDialog()
	{
		// Asks the current dialog to close with result -1 and removes this object.
		this.dialogMediator_.closeRequest(-1);
		base.requestDead();
	}
}
