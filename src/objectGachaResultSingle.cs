/*
 * Shows the result of a single gacha pull through a phase machine in update. initialize takes the
 * entry at index 0 of the screen's unit list when the list has any non-null entry, and creates the
 * drop movie. When the movie ends, a result opens the character detail view, and the screen exits
 * once messageCallback reports that the view has closed. With no result, the machine instead runs
 * fade in, fade out, a one-button dialog and a final fade in. Both routes finish by telling the
 * screens to go back to the category and enable the shortcuts; release shows the shortcut menu
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitType = INetReqMypages_getAsyncMypageData.CUnit;
using AbilityType = INetReqMypages_getAsyncMypageData.CUnitAbility;
using ItemType = INetReqMypages_getAsyncMypageData.CItem;

/// <summary>
/// 結果オブジェクト(1回ガチャ用)
/// </summary>
public class objectGachaResultSingle : Base2DObject
{
	/// <summary>
	/// Stays null when the list is null or every entry is null; WaitMovie uses this to choose the
	/// dialog route.
	/// </summary>
	private SUnit_gacha	mResultData;	//!< 取得したユニット情報

	private enum ePhase
	{
		InitMovie = 0,				//!< 初期化
		WaitMovie,					//!< ムービー
		CharaInfoInit,				//!< キャラクター詳細(初期化)
		CharaInfo,					//!< キャラクター詳細
		CharaInfoEnd,				//!< キャラクター詳細(終了)
		FadeInStart,				//!< フェードイン(開始)
		FadeInWait,					//!< フェードイン
		FadeOutStart,				//!< フェードアウト(開始)
		FadeOutWait,				//!< フェードアウト

		DialogInit,					//!< ダイアログ(開始)
		DialogWait,					//!< ダイアログ
		FadeInEndStart,				//!< フェードイン(開始)
		FadeInEndWait,				//!< フェードイン
		End,						//!< 終了
	}
	private ePhase mPhase;	//!< フェーズ

	private objectGachaDropEffect mDropMovie;	//!< ドロップムービー
	private uint mCharaInfoObjectId;	//!< キャラクター詳細オブジェクトID
	private objectResultRewardCharaInfo mCharaInfoObject;	//!< キャラクター詳細

	private CommonDialog.Mediator mDialog;	//!< ダイアログ


	/**
	 * コンストラクタ
	 */
	public objectGachaResultSingle()
	{
		mResultData = null;
	}

	/**
	 * 初期化
	 */
	public override void initialize()
	{
		base.initialize();

		// ガチャ結果を取得
		List<SUnit_gacha> unitData = sendMessageScreen(screenGacha.eReceiveMessage.GetUnitData) as List<SUnit_gacha>;

		// ガチャ結果を作成
		if (unitData != null)
		{
			// Only counts the non-null entries; if there is at least one, index 0 is taken,
			// whatever its own value.
			int num = 0;
			for (int i = 0; i < unitData.Count; i++)
			{
				if (unitData[i] != null)
				{
					num++;
				}
			}
			if (num > 0)
			{
				mResultData = unitData[0];
			}
		}

		// ムービー再生
		mDropMovie = new objectGachaDropEffect(true);
		{
			// Created with true, while the multi-pull result passes false, and initialized at once
			// so that InitMovie can poll IsReady.
			uint id = addObject(mDropMovie, Utility.getGameObject(ResourceManager.getLoadedGameObject("UI_12"), "Movie-drop"));
			initializeImmediate(id);
		}

		// The phase machine starts only after the movie has been added.
		mPhase = ePhase.InitMovie;
	}

	public override void _initialize()
	{
		base._initialize();
	}

	/**
	 * ボタンメッセージ
	 * @param pParam	ボタン情報
	 * @return 結果
	 */
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		switch (pParam.iInputType_)
		{
		case eInputType.Click:
			switch (pParam.iId_)
			{
			case 8:	// 結果表示
				return true;
			}
			break;
		}

		return false;
	}

	/**
	 * 更新
	 */
	public override void update()
	{
		base.update();

		switch (mPhase)
		{
		case ePhase.InitMovie:
			// The movie plays once it reports ready, and the following phases wait for it to end.
			if (mDropMovie.IsReady())
			{
				mDropMovie.Play();
				mPhase = ePhase.WaitMovie;
			}
			break;

		case ePhase.WaitMovie:
			if (!mDropMovie.IsPlayEnd())
			{
				break;
			}
			// With no result, the detail view is skipped and the fade-and-dialog route runs
			// instead.
			if (mResultData == null)
			{
				mPhase = ePhase.FadeInStart;
			}
			else
			{
				mPhase = ePhase.CharaInfoInit;
			}
			break;

		case ePhase.CharaInfoInit:
			mCharaInfoObject = new objectResultRewardCharaInfo(mResultData.image_no, mResultData.rarity, mResultData.unit_seq_id);
			mCharaInfoObject.setPlateBottomEnable(true);
			mCharaInfoObjectId = addObject(mCharaInfoObject, sendMessageScreen(screenMyPage.eReceiveMessage.GetRewardCharaInfoObject) as GameObject);
			initializeImmediate(mCharaInfoObjectId);
			mPhase = ePhase.CharaInfo;
			break;

		case ePhase.CharaInfo:
			// Stays idle until messageCallback moves the machine to CharaInfoEnd.
			break;

		case ePhase.CharaInfoEnd:
			if (mCharaInfoObject != null)
			{
				mCharaInfoObject.requestDead();
			}
			// Exits directly after the detail view, with no dialog.
			sendMessageScreen(screenGacha.eReceiveMessage.BackCategory);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
			mPhase = ePhase.End;
			break;

		case ePhase.FadeInStart:
			GameManager.requestFadeIn();
			mPhase = ePhase.FadeInWait;
			break;

		case ePhase.FadeInWait:
			if (!GameManager.isFadeInEnd())
			{
				break;
			}
			mPhase = ePhase.FadeOutStart;
			break;

		case ePhase.FadeOutStart:
			GameManager.requestFadeOut();
			mPhase = ePhase.FadeOutWait;
			break;

		case ePhase.FadeOutWait:
			if (!GameManager.isFadeOutEnd())
			{
				break;
			}
			mPhase = ePhase.DialogInit;
			break;

		case ePhase.DialogInit:
			CommonDialog dialog = new CommonDialog();
			mDialog = dialog.getMediator();
			addObject(dialog, string.Empty);
			{
				string okStr = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
				// This message is the same as in the multi-pull dialog; here setToneDown is false.
				string string_text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 350);
				mDialog.setupDialog(CommonDialog.Small, string_text, false, false, new string[1] { okStr });
				mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				mDialog.setToneDown(false);
				mDialog.setBackButton(0);
			}
			mPhase = ePhase.DialogWait;
			break;

		case ePhase.DialogWait:
			// Waits until the dialog has a fixed result, then fades back in before exiting.
			if (!mDialog.resultFix)
			{
				break;
			}
			mPhase = ePhase.FadeInEndStart;
			break;

		case ePhase.FadeInEndStart:
			GameManager.requestFadeIn();
			mPhase = ePhase.FadeInEndWait;
			break;

		case ePhase.FadeInEndWait:
			if (!GameManager.isFadeInEnd())
			{
				break;
			}

			// On the dialog route, the exit is sent only after the final fade-in ends.
			sendMessageScreen(screenGacha.eReceiveMessage.BackCategory);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
			mPhase = ePhase.End;
			break;
		}
	}

	/**
	 * メッセージ
	 * @param message	メッセージ
	 * @param args		メッセージ単位
	 * @return 結果
	 */
	public override object messageCallback(object message, object[] args)
	{
		if (message is objectResultRewardChara.eReceiveMessage)
		{
			switch ((int)message)
			{
			case (int)objectResultRewardChara.eReceiveMessage.EndResultRewardCharaInfo:
				// The end message is accepted only while the detail view is showing, so a late or
				// repeated message cannot restart the exit.
				if (mPhase == ePhase.CharaInfo)
				{
					mPhase = ePhase.CharaInfoEnd;
				}
				break;
			}
		}
		// Unlike the multi-pull result, every message is also passed to the base class.
		return base.messageCallback(message, args);
	}

	/**
	 * 開放
	 */
	public override void release()
	{
		// ショートカットメニュー表示設定
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, new object[]{true});

		base.release();
	}
}
