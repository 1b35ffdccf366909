/*
 * Supplies the craftsman menu's button labels, title and help text, and routes the chosen button
 * to a pub screen category. GetButtonText maps indexes 0 to 4 to labels and shows the evolution
 * label only when the my-page screen reports evolving as enabled. End maps Button1 through Button5
 * to the same five features in that order. WaitBefore advances an active tutorial.
 */
using UnityEngine;

/// <summary>
/// 蛎虎亭オブジェクト.
/// </summary>
public class objectPubCraftman : objectPubCraftmanBase
{
	//--------------------------------
	// 派生クラスから呼べる関数
	//--------------------------------

	/// <summary>
	/// ボタンテキストを返す.
	/// </summary>
	/// <param name='buttonIndex'>
	/// ボタンのインデックス.
	/// </param>
	public override string GetButtonText(int buttonIndex)
	{
		// Any index without a label, including 4 when evolving is disabled, returns null.
		switch (buttonIndex)
		{
			case 0:
				return GetMessage(mypageMessage.ELabels.PUB_EQUIP_SUMMARY_TITLE);
			case 1:
				return GetMessage(mypageMessage.ELabels.PUB_EQUIP_MAKE_TITLE);
			case 2:
				return GetMessage(mypageMessage.ELabels.PUB_EQUIP_COMPOSE_TITLE);
			case 3:
				return GetMessage(mypageMessage.ELabels.PUB_EQUIP_SELL_TITLE);
			case 4:
				// The screen's reply is cast straight to bool.
				if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsEvolveEquipEnable))
				{
					return GetMessage(mypageMessage.ELabels.PUB_EQUIP_EVOLUTION_TITLE);
				}
				break;
		}

		return null;
	}
	
	// タイトルメッセージを返す
	public override string GetTitleMessage()
	{
		return GetMessage(mypageMessage.ELabels.PUB_STRENGTHENING_TYPE_CRAFT);
	}

	// 説明文を返す
	public override string GetHelpMessage()
	{
		return GetMessage(mypageMessage.ELabels.MENU_TOP_HELP);
	}

	//--------------------------------
	// オーバーライド
	//--------------------------------

	// オブジェクト開始前処理
	public override FuncResult InBefore()
	{
		// Turns managed object 3 on and object 4 off before the object starts.
		getManageGameObject(3).SetActive(true);
		getManageGameObject(4).SetActive(false);

		return FuncResult.Next;
	}
	
	// オブジェクト開始後処理
	public override FuncResult WaitBefore()
	{
		// チュートリアル中の破綻確認
		if (GameManager.getScreenTutorialId() != 0u)
		{
			// Runs only when the tutorial id is nonzero and a tutorial screen exists; it sets the
			// Equip category before adding a step.
			screenTutorial tutorial = GameManager.getScreenTutorial();
			if (tutorial != null)
			{
				// ステップ進行
				tutorial.SetCategory(screenTutorial.eCategory.Equip);
				tutorial.AddStep();
			}
		}

		return FuncResult.Next;
	}

	/// <summary>
	/// オブジェクト終了同期用関数.
	/// </summary>
	/// <param name='selectButton'>
	/// 選択して入ったボタン.
	/// </param>
	public override void End(objectPubCraftmanBase.eButtonLocalId selectButton)
	{
		// Back returns to the pub top and ButtonCock to the Cock category; values not listed here
		// send nothing.
		switch (selectButton)
		{
			case eButtonLocalId.Back:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Top);
				break;
			case eButtonLocalId.Button1:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.EquipList);
				break;
			case eButtonLocalId.Button2:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.EquipMake);
				break;
			case eButtonLocalId.Button3:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.EquipSynthesis);
				break;
			case eButtonLocalId.Button4:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.EquipSell);
				break;
			case eButtonLocalId.Button5:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.EquipEvolution);
				break;
			case eButtonLocalId.ButtonCock:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Cock);
				break;
		}
	}
}
