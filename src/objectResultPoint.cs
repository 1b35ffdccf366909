///-----------------------------------------------------
/// オブジェクト Result Point
///-----------------------------------------------------
using UnityEngine;

///-----------------------------------------------------
/// クラス
///-----------------------------------------------------
public class objectResultPoint : Base2DObject
{
	//-------------------------------------------------
	// 定義
	//-------------------------------------------------
	private enum EUiObject
	{
		/// <summary>
		/// Each value indexes the name at the same position in szUiObjectName, so both lists must
		/// stay in the same order.
		/// </summary>
		CharaTexture = 0,		// キャラ画像
		NomalWindow,			// 通常ウィンドウ
		BonusWindow,			// ボーナスウィンドウ

		GainPointText,			// 獲得ポイントテキスト
		GainPointNum,			// 獲得ポイント数値

		TimeBonusText,			// 時間ボーナステキスト
		WinBonusText,			// 勝利ボーナステキスト

		NowPointText,			// 現在の所持ポイントテキスト
		NowPointNum,			// 現在の所持ポイント数値

		PointBonusRoot,			// ポイントボーナスの演出ルート
		BonusText,				// ボーナス文字

		/// <summary>
		/// This object is the root that plays the window in/out animations, while PointBonusAnim
		/// plays the bonus effect separately.
		/// </summary>
		WindowAndTextAnim,		// ウィンドウとテキストでアニメーションを１つずつ制作している為、１つのオブジェクトだけではアニメが一緒に動かない

		PointBonusAnim,			// ポイントボーナスのアニメーション

		Max,
	};

	private enum eButtonLocalId
	{
		None = 0,
		/// <summary>
		/// The value 3 must match the iLocalId_ of the next button, because sendButtonMessage casts
		/// the raw number to this enum.
		/// </summary>
		Next = 3,
	}

	
	// ステップ
	private enum eStep
	{
		/// <summary>
		/// The steps run in order, except that Wait can loop back to preWait for each further bonus
		/// reward, and preWait can skip straight to Wait.
		/// </summary>
		LoadInit = 0,			// ロード初期化
		Load,					// ロード
		InInit,					// イン初期化
		In,						// イン
		/// <summary>
		/// preWait holds a 0.5 second pause before the count-up starts. A press during the pause
		/// jumps straight to the final values.
		/// </summary>
		preWait,				// 待機初期化
		PointInit,				// ポイント演出初期化
		Point,					// ポイント演出
		Wait,					// 待機
		OutInit,				// アウト初期化
		Out,					// アウト
		End,					// 終了
	};

	// 選択ボタンステータス
	private enum eSelectButton
	{
		None = 0,
		Next,
	};

	//-------------------------------------------------
	// メンバー変数
	//-------------------------------------------------
	eStep step_;				// ステップ
	eSelectButton selectButton_;// 選択ボタンステータス

	
	INetReqBattles_calcQuestResult.CResponce resultData_;		// クエスト報酬

	INetReqMypages_getSyncMypageData.SPlayerData playerData_;	// プレイヤーデータ

	private uint charaTextureId_;								// キャラクター画像

	/// <summary>
	/// Set only when rewards.point exists and has at least one entry. It chooses the bonus window,
	/// the bonus animation and the reward loop in Wait.
	/// </summary>
	private bool							bonusPointFlag_;		// ボーナスポイント獲得演出をするかどうかのフラグ
	/// <summary>
	/// targetValue_ is the points gained in the quest, and oldValue_ is the total held before it.
	/// The labels show drawValue_ and oldValue_ + drawValue_.
	/// </summary>
	private int								targetValue_;			// 目標数値
	private int								oldValue_;				// 元値
	private int								drawValue_;				// 推移値
	/// <summary>
	/// Set to 0.5 in In. While it is above 0, the step loop runs only one step per frame, so
	/// preWait counts it down once per frame.
	/// </summary>
	private float							waitTimer_;				// 待機時間
	/// <summary>
	/// Starts at 0 and is increased in Wait after each press, until it reaches bonusPointCount_.
	/// </summary>
	private int								bonusPointIndex_;		// ボーナスポイントのインデックス
	private int								bonusPointCount_;		// ボーナスポイントの合計数

	//-------------------------------------------------
	// UIオブジェクト
	//-------------------------------------------------
	private static readonly string[] szUiObjectName =
	{
		"result_chara_01",			// 0  レア画像
		"result_window",			// 1  通常ウィンドウ
		"result_window_02",			// 2	ボーナスウィンドウ

		"result_pt_count_06_text",	// 3	獲得ポイントテキスト
		"result_get_count_text",	// 4	獲得ポイント数値
		"result_time_count_text",	// 5	時間ボーナステキスト
		"result_win_count_text",	// 6	勝利ボーナステキスト
		"result_pt_count_07_text",	// 7	現在の所持ポイントテキスト
		"result_now_count_text",	// 8	現在の所持ポイント数値
		"bonus_02",					// 9	ボーナス演出ポイント用ルートオブジェクト
		"bonus_text",				// 10	ボーナス文字
		"UI_15_resuit_win",			// 11	ボーナスポイント演出以外を入れ込んだオブジェクト
		"bonus_font",				// 12	ボーナスポイント演出オブジェクト
	};

	//-------------------------------------------------
	// 初期化処理
	//-------------------------------------------------
	public override void initialize()
	{
		// ベースクラス初期化
		base.initialize();
		
		// UIオブジェクトのセットアップ
		setupManageObjects( szUiObjectName );

		// 報酬情報を取得
		resultData_ = sendMessageScreen( screenResult.eReceiveMessage.GetResultData ) as INetReqBattles_calcQuestResult.CResponce;

		// プレイヤー情報を取得
		playerData_ = sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData ) as INetReqMypages_getSyncMypageData.SPlayerData;

		// ボーナスポイントがあるかどうかで演出を分けるフラグを作る
		if( resultData_.rewards.point != null )
		{
			// A null list leaves the count at 0 and the flag false.
			bonusPointCount_ = resultData_.rewards.point.Count;

			if( bonusPointCount_ > 0 )
			{
				bonusPointFlag_ = true;
			}
		}

		// 目標値と元の値
		targetValue_ = resultData_.quest.point;
		// These two values drive both the count-up and the skip path in preWait.
		oldValue_ = resultData_.player_data.old_point;

		// メッセージ管理から獲得ポイントのテキストを持ってくる
		string tMessage = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 602 );
        // The caption labels are filled once here; only the number labels change later.
        getManageGameObject((int)EUiObject.GainPointText).GetComponent<UILabel>().text = tMessage;
      
		// メッセージ管理から所持ポイントのテキストを持ってくる
		tMessage = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 603 );
        getManageGameObject((int)EUiObject.NowPointText).GetComponent<UILabel>().text = tMessage;
		
		// 獲得ポイント数値を０
		getManageGameObject( (int)EUiObject.GainPointNum ).GetComponent<UILabel>().text = "0";
		// 現在の所持ポイント数値を元の値
		getManageGameObject( (int)EUiObject.NowPointNum ).GetComponent<UILabel>().text = oldValue_.ToString();

		// ボーナステキストは通常時はなしなので
		if( bonusPointFlag_ == false )
		{
			// Without bonus rewards the bonus label is emptied, so the prefab's text is not shown.
			getManageGameObject( (int)EUiObject.BonusText ).GetComponent<UILabel>().text = string.Empty;
		}
		else
		{
			// ボーナスポイントがある場合はステップの1ループ開始前に１つ目をセットしておく
			SetBonusText();
		}

		// 自分の表示をOFF
		setActiveFlag( false );

		// 選択ボタンフラグをOFF
		selectButton_ = eSelectButton.None;

		// ステップをロード初期化へ
		step_ = eStep.LoadInit;
	}
	
	//-------------------------------------------------
	// 初期化
	//-------------------------------------------------
	public override void _initialize()
	{
		// Only defers to the base class.
		base._initialize();
	}
	
	//-------------------------------------------------
	// 更新処理
	//-------------------------------------------------
	public override void update()
	{
		base.update();

		// ループ
		eStep step;
		// Runs steps within the same frame while the step keeps changing and waitTimer_ is 0 or
		// less. A step that breaks without changing step_ ends the frame.
		do
		{
			// 現在のステップを保存
			step = step_;
			
			switch( step_ )
			{
			case eStep.LoadInit:	// ロード初期化
				
				// ロード開始
				charaTextureId_ = ResourceManager.requestLoad( GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaBustUpPng, playerData_.playerRef.image_no ), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );
				
				// 次のステップへ
				step_ = eStep.Load;
				break;
				
			case eStep.Load:		// ロード
				
				// ロード完了
				if( ResourceManager.isLoaded( charaTextureId_ ) == false ) break;
				
				// テクスチャ設定
				getManageGameObject( (int)EUiObject.CharaTexture ).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture( charaTextureId_ );
				
				// 次のステップへ
				step_ = eStep.InInit;
				break;
				
			case eStep.InInit:		// イン初期化
				
				// 自分の表示をON
				setActiveFlag( true );
				
				//自分の子を表示させる
				Utility.setActiveFlagGameObjectInChildren(getGameObject(), true);

				// オブジェクト表示をリセットする前にアニメを止める
				getManageGameObject( (int)EUiObject.WindowAndTextAnim ).animation.Stop( );
				// Both animations are stopped before the in-animation plays and the visibility
				// changes, so any running clip does not overwrite the new state.
				getManageGameObject( (int)EUiObject.PointBonusAnim ).animation.Stop( );

				// インアニメ開始
				getManageGameObject( (int)EUiObject.WindowAndTextAnim ).animation.Play( "UI_15_right_in" );

				// 通常のウィンドウとテキストを表示
				setManageObjectVisible( (int)EUiObject.NomalWindow, !bonusPointFlag_ );
				// ボーナスポイント演出があった場合ボーナスポイント演出用のウィンドウを表示
				setManageObjectVisible( (int)EUiObject.BonusWindow, bonusPointFlag_ );

				// 時間ボーナス、勝利ボーナスは非表示にしておく
				setManageObjectVisible( (int)EUiObject.TimeBonusText, false );
				// The time and win bonus texts stay hidden for the whole flow; nothing later in
				// this class shows them.
				setManageObjectVisible( (int)EUiObject.WinBonusText, false );

				// ボーナスポイント演出は最初は表示しない
				setManageObjectVisible( (int)EUiObject.PointBonusAnim, false );

				// 次のステップへ
				step_ = eStep.In;
				break;
				
			case eStep.In:			// イン
				
				// アニメ再生中確認
				if( getManageGameObject( (int)EUiObject.WindowAndTextAnim ).animation.isPlaying ) break;

				// ボーナスポイント演出がある場合ポイント獲得演出アニメを始める
				if( bonusPointFlag_ == true )
				{
					//自分の子を表示させる
					Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.PointBonusRoot ), true );

					// アニメスタート
					getManageGameObject( (int)EUiObject.PointBonusAnim ).animation.Play( "bonus_font_01");
				}

				// 選択ボタンフラグ初期化
				selectButton_ = eSelectButton.None;

				// 演出が入ると通常のウィンドウアニメを除いてアニメが動いたり動かなかったりする為、演出始めまで待つ用待機タイマー
				waitTimer_ = 0.5f;

				// 次のステップへ
				step_ = eStep.preWait;
				break;
			case eStep.preWait:		// ポイント演出待機( ボーナスポイント演出が入ってなければすぐにPointInitへ )
				// タッチしたら演出を飛ばす準備
				if( selectButton_ == eSelectButton.Next )
				{
					// ボタン音
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );

					// 獲得ポイントと現在の所持ポイントを最終値にする
					getManageGameObject( (int)EUiObject.GainPointNum ).GetComponent<UILabel>().text	= targetValue_.ToString( );
					// On skip, the gained label jumps to targetValue_ and the held label to
					// oldValue_ + targetValue_, the same numbers Point would end on.
					getManageGameObject( (int)EUiObject.NowPointNum ).GetComponent<UILabel>().text	= ( oldValue_ + targetValue_ ).ToString( );

					// 選択ボタンフラグ初期化
					selectButton_ = eSelectButton.None;

					// 待機へ
					step_ = eStep.Wait;
				}
				// タッチしていない場合はタイムを減らす
				else	if( waitTimer_ > 0.0f ) waitTimer_ -= Time.deltaTime;
				// タイムが0になった場合ポイント演出へ
				else	step_ = eStep.PointInit;
				// When the timer reaches 0 or less, the next frame moves to PointInit, and the
				// loop then runs PointInit and the first Point step together.
				break;
			case eStep.PointInit:	// ポイント演出初期化
				// 推移値を初期化
				drawValue_ = 0;

				// 次のステップへ
				step_ = eStep.Point;
				// The counter restarts at 0 on each pass, so every bonus reward replays the
				// count-up from 0.
				break;
				
			case eStep.Point:		// ポイント演出

				// 残数を20%づつ消費
				int _tSub = (int)(( targetValue_ - drawValue_ ) * 0.2f);
				// Each frame adds 20% of the remaining gap, but at least 1. For example, with a
				// target of 100: 20, 36, 48, 58 and so on. Point does not change step_ until the
				// target is reached, so the loop ends after one increment each frame.
				if( _tSub < 1 ) _tSub = 1;
				drawValue_ += _tSub;
				// The clamp keeps the minimum step of 1 from passing the target. For a target of
				// 0, the value becomes 1 and is then clamped back to 0.
				if( drawValue_ > targetValue_ ) drawValue_ = targetValue_;
				
				// ボタンが押された場合は即完了
				if( selectButton_ == eSelectButton.Next )
				{
					// ボタン音
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );

					// A press jumps to the target in this same frame, and the flag is cleared so
					// Wait needs a new press.
					drawValue_	= targetValue_;
					selectButton_ = eSelectButton.None;
				}

                // ポイント演出中もカンストはさせずそのまま値を表示
				getManageGameObject( (int)EUiObject.GainPointNum ).GetComponent<UILabel>().text = drawValue_.ToString();
				getManageGameObject( (int)EUiObject.NowPointNum ).GetComponent<UILabel>().text = (oldValue_ + drawValue_ ).ToString();

				// 目標到達まで行ったら待機
				if( drawValue_ >= targetValue_ )	step_ = eStep.Wait;
				
				break;
				
			case eStep.Wait:		// 待機
				
				// ボタン操作待機
				if( selectButton_ != eSelectButton.None )
				{
					// ボタン音
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );

					// ボーナスポイントがある場合
					if( bonusPointFlag_ == true )
					{
						// 次のボーナスポイントを用意しておく
						++bonusPointIndex_;
						// まだボーナスポイントが残っている場合
						if( bonusPointCount_ != bonusPointIndex_ )
						{
							// メッセージセット
							SetBonusText();

							// アニメを一度止め、再開させる
							getManageGameObject( (int)EUiObject.PointBonusAnim ).animation.Stop( );
							// Stopping before playing restarts the bonus animation from its
							// beginning for the next reward.
							getManageGameObject( (int)EUiObject.PointBonusAnim ).animation.Play( "bonus_font_01"); 

							// 待機を間に挟む為、演出初期化へは飛ばさずPre待機へ
							step_ = eStep.preWait;
							// This path stays inside the bonus loop; OutInit is reached only after
							// the last reward has been shown.
							break;
						}
					}

					// With no bonus, or with the last reward shown, a press starts the
					// out-animation.
					step_ = eStep.OutInit;
				}
				break;

			case eStep.OutInit:		// アウト初期化

				// アニメ開始
				getManageGameObject( (int)EUiObject.WindowAndTextAnim ).animation.Play( "UI_15_right_out" );

				// Out waits for this animation to finish before asking the result screen to move
				// on.
				step_ = eStep.Out;
				break;
				
			case eStep.Out:			// アウト

				// アニメ再生中確認
				if( getManageGameObject( (int)EUiObject.WindowAndTextAnim ).animation.isPlaying ) break;


				// 次へ
				sendMessageScreen( screenResult.eReceiveMessage.NextCategory );
				
				step_ = eStep.End;
				break;
				
			case eStep.End:			// 終了
				
				// End never changes step_, so the object is hidden again every frame.
				setActiveFlag( false );
				
				break;
			}
			
		}while( waitTimer_ <= 0.0f && step != step_ );		 // 待機時間中なら実行しない
		
	}
	
	//-------------------------------------------------
	// 描画準備
	//-------------------------------------------------
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	//-------------------------------------------------
	// 表示準備
	//-------------------------------------------------
	public override void prepareProg()
	{
		base.prepareProg();
		
	}
	
	//-------------------------------------------------
	// 破棄判定
	//-------------------------------------------------
	public override bool dead()
	{
		return base.dead();
	}

	//-------------------------------------------------
	// 解放処理
	//-------------------------------------------------
	public override void release()
	{
		// テクスチャを破棄
		if ( charaTextureId_ != 0 )
		{
			// A texture id of 0 means nothing was requested, so nothing is released.
			ResourceManager.release ( charaTextureId_, true );
		}
		
		setActiveFlag( false );
		
		// ベースクラス解放処理
		base.release ();
	}

	//-------------------------------------------------
	// ボタンメッセージ
	//-------------------------------------------------
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Id 15 marks button input. The base handler is still called for every message.
		switch( pParam.iId_ )
		{
		case 15:	// ボタン
			eButtonLocalId lid = (eButtonLocalId)pParam.iLocalId_;
			switch( lid )
			{
			case eButtonLocalId.Next:			// 次へ
				// Only the flag is set here; update reacts to it in preWait, Point or Wait.
				selectButton_ = eSelectButton.Next;
				break;
			}
			break;
		}

		return base.sendButtonMessage( pParam );
	}

	//クエスト報酬表示用にtext作成
	private void SetBonusText()
	{
		// メッセージ管理
		MessageManager mm = SystemManager.getMessageManager();
		// テキストオブジェクト
		UILabel obj = getManageGameObject(( int )EUiObject.BonusText ).GetComponent<UILabel>();

		// Reads the reward at bonusPointIndex_. Callers use it only when the list is non-empty and
		// the index is below its count.
		INetReqBattles_calcQuestResult.CReward item = resultData_.rewards.point[bonusPointIndex_];
		string uniqueName = GameManager.getUniqueIdToName( item.uid, item.unit_lv );
		int amount = item.amount;

		// The message chosen depends on the reward's kind from the master table. Crystal and Story
		// only log an error and leave the label's previous text.
		switch( Common.GlobalWork.GetMasterTblUniqueID( item.uid ) )
		{
		case Common.GlobalWork.MasterTblUniqueID.Hawk:		// Soft_currency
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 413, amount );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Crystal:		// Crystal
			DebugLog.PrintError( "param error : Crystal", DebugLog.Category.ALL );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Money:		// gold
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 414, amount );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Unit:		// unit
			// A unit reward with an amount above 1 uses the format with the name and amount;
			// otherwise it uses the name-only format.
			if( amount > 1 )	obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 411, uniqueName, amount );
			else				obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 408, uniqueName );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Story:		// Story
			DebugLog.PrintError( "param error : Story", DebugLog.Category.ALL );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Friend:		// Friend
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 415, amount );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Key:		// Key
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 412, uniqueName, amount );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Diamond:		// Medal
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 410, amount );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Item:		// Item
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 411, uniqueName, amount );
			break;
		case Common.GlobalWork.MasterTblUniqueID.Equip:		// equip
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 407, uniqueName );
			break;
		default:
			// Any other kind falls back to the same name-and-amount format used for items.
			obj.text = mm.getFormatMessage( EResourceMessage.START_AUTO, 411, uniqueName, amount );
			break;
		};
	}
}
