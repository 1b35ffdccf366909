/*
 * Drives one pub screen category: it supplies four button labels, a title and help text from
 * mypage messages, and swaps the title buttons on entry. When a screen tutorial is running, its
 * wait step moves that tutorial forward in the Cook category. End turns the pressed button into a
 * category change request sent to the owning screen. Two static helpers format item amounts with a
 * display cap of 9999.
 */
using UnityEngine;


public class objectPubCock : objectPubCraftmanBase
{
	/// <summary>
	/// Only amounts strictly above this value are shown as ALL_AMOUNT_MAX_OVER_TEXT, so 9999 itself
	/// still prints as "9999".
	/// </summary>
	public const int ALL_AMOUNT_MAX = 9999;
	public const string ALL_AMOUNT_MAX_OVER_TEXT = "9999+";

	public const int PARTITION_AMOUNT_MAX = 99;

	/// <summary>
	/// Indexes 0 to 3 map to the summary, make, form and sell labels in that order; any other index
	/// returns null.
	/// </summary>
	public override string GetButtonText(int buttonIndex)
	{
		switch (buttonIndex)
		{
		case 0:
			return GetMessage(mypageMessage.ELabels.PUB_ITEM_SUMMARY_TITLE);
		case 1:
			return GetMessage(mypageMessage.ELabels.PUB_ITEM_MAKE_TITLE);
		case 2:
			return GetMessage(mypageMessage.ELabels.PUB_ITEM_FORM_TITLE);
		case 3:
			return GetMessage(mypageMessage.ELabels.PUB_ITEM_SELL_TITLE);
		}

		return null;
	}

	public override string GetTitleMessage()
	{
		return GetMessage(mypageMessage.ELabels.PUB_STRENGTHENING_TYPE_COCK);
	}

	public override string GetHelpMessage()
	{
		return GetMessage(mypageMessage.ELabels.MENU_TOP_HELP);
	}

	public override objectPubCraftmanBase.FuncResult InBefore()
	{
		// Shows the craftsman title button and hides this category's own title button, so the
		// player can switch back to the craftsman view.
		getManageGameObject((int)EUiObject.TitleButtonCraftsman).SetActive(true);
		getManageGameObject((int)EUiObject.TitleButtonCock).SetActive(false);

		return objectPubCraftmanBase.FuncResult.Next;
	}

	/// <summary>
	/// The tutorial step is advanced only when a tutorial id is set and the tutorial object exists;
	/// in every case the flow continues with Next.
	/// </summary>
	public override objectPubCraftmanBase.FuncResult WaitBefore()
	{
		// チュートリアル
		if (GameManager.getScreenTutorialId() != 0)
		{
			screenTutorial screenTuto = GameManager.getScreenTutorial();
			if (screenTuto != null)
			{
				screenTuto.SetCategory(screenTutorial.eCategory.Cook);
				screenTuto.AddStep();
			}
		}

		return objectPubCraftmanBase.FuncResult.Next;
	}

	public override void End(objectPubCraftmanBase.eButtonLocalId selectButton)
	{
		// Button1 to Button4 follow the same order as GetButtonText indexes 0 to 3, and Back
		// returns to Top; any other value sends no message.
		switch (selectButton)
		{
			case objectPubCraftmanBase.eButtonLocalId.Back:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Top);
				break;

			case objectPubCraftmanBase.eButtonLocalId.Button1:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.ItemList);
				break;

			case objectPubCraftmanBase.eButtonLocalId.Button2:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.ItemMake);
				break;

			case objectPubCraftmanBase.eButtonLocalId.Button3:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.ItemFormation);
				break;

			case objectPubCraftmanBase.eButtonLocalId.Button4:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.ItemSell);
				break;

			case objectPubCraftmanBase.eButtonLocalId.ButtonCraftsman:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Craftsman);
				break;
		}
	}

	public static string getAllAmountText(int amount)
	{
		string ret;

		// Example: 10000 gives "9999+", 9999 gives "9999", and a negative amount is printed
		// unchanged.
		if (ALL_AMOUNT_MAX < amount)
		{
			ret = ALL_AMOUNT_MAX_OVER_TEXT;
		}
		else
		{
			ret = amount.ToString();
		}

		return ret;
	}

	/// <summary>
	/// Uses the same cap as getAllAmountText but adds a multiplication mark and a space in front,
	/// so 42 gives "× 42" and 12000 gives "× 9999+".
	/// </summary>
	public static string getAllAmountAndMarkText(int amount)
	{
		string ret;

		// （かけるマーク）
		if (ALL_AMOUNT_MAX < amount)
		{
			ret = "× " + ALL_AMOUNT_MAX_OVER_TEXT;
		}
		else
		{
			ret = "× " + amount.ToString();
		}

		return ret;
	}
}
