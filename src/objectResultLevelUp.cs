///-----------------------------------------------------
/// オブジェクト リザルト レベルアップ
///-----------------------------------------------------
using UnityEngine;
using System.Collections.Generic;

///-----------------------------------------------------
/// クラス
///-----------------------------------------------------
public class objectResultLevelUp : Base2DObject
{
	//-------------------------------------------------
	// 定義
	//-------------------------------------------------
	private const int CHARA_IMAGE_NO = 50026;			// 「UI_CharaBustUp_50026.PNG」決めうち

	// オブジェクト
	private enum EUiObject
	{
		/// <summary>
		/// Each value is the index of the object at the same position in szUiObjectName, so the two
		/// lists must keep the same order; setupManageObjects registers the names and
		/// getManageGameObject looks them up by these numbers.
		/// </summary>
		LvUp = 0,			// レベルアップ文字
		Window,				// ウィンドウ

		/// <summary>
		/// Each group of five labels is one on-screen row: caption, old value, arrow, new value and
		/// increase. ITEM_TEXT gathers the four groups, and the rows are filled from the top down.
		/// </summary>
		Title_00,
		Old_00,
		Arrow_00,
		New_00,
		Up_00,

		Title_01,
		Old_01,
		Arrow_01,
		New_01,
		Up_01,

		Title_02,
		Old_02,
		Arrow_02,
		New_02,
		Up_02,

		Title_03,
		Old_03,
		Arrow_03,
		New_03,
		Up_03,

		/// <summary>
		/// CharaTexture resolves to index 22 and Words to index 23, matching the last two names in
		/// szUiObjectName.
		/// </summary>
		CharaTexture,		// キャラ
		Words,				// 吹き出し

		/// <summary>
		/// Max comes out as 24, which equals the number of names in szUiObjectName.
		/// </summary>
		Max,
	};

	// 内部テキストの位置
	private enum ItemText
	{
		/// <summary>
		/// These positions index the inner arrays of ITEM_TEXT, so their order must match the order
		/// of each row's five entries.
		/// </summary>
		Title = 0,
		Old,
		Arrow,
		New,
		Up,

		Max
	};

	// UIオブジェクト名
	private static readonly string[] szUiObjectName =
	{
		"UI_08_lv_up_font",													// 0
		"UI_08_lv_up_win",													// 1

		"lv_up_count_text",													// 2
		"lv_up_count_text_l",												// 3
		"lv_up_count_text_yajirusi",										// 4
		"lv_up_count_text_r",												// 5
		"lv_up_count_text_plus",											// 6

		"cost_count_text",													// 7
		"cost_count_text_l",												// 8
		"cost_count_text_yajirusi",											// 9
		"cost_count_text_r",												// 10
		"cost_count_text_plus",												// 11

		"friend_count_text",												// 12
		"friend_count_text_l",												// 13
		"friend_count_text_yajirusi",										// 14
		"friend_count_text_r",												// 15
		"friend_count_text_plus",											// 16

		"stamina_count_text",												// 17
		"stamina_count_text_l",												// 18
		"stamina_count_text_yajirusi",										// 19
		"stamina_count_text_r",												// 20
		"stamina_count_text_plus",											// 21

		"lv_up_chara_01",													// 22
		"lv_up_fukidasi_text",												// 23
	};

	// 項目
	private static readonly EUiObject[][] ITEM_TEXT = 
	{
		new EUiObject[] { EUiObject.Title_00, EUiObject.Old_00, EUiObject.Arrow_00, EUiObject.New_00, EUiObject.Up_00 },
		new EUiObject[] { EUiObject.Title_01, EUiObject.Old_01, EUiObject.Arrow_01, EUiObject.New_01, EUiObject.Up_01 },
		new EUiObject[] { EUiObject.Title_02, EUiObject.Old_02, EUiObject.Arrow_02, EUiObject.New_02, EUiObject.Up_02 },
		new EUiObject[] { EUiObject.Title_03, EUiObject.Old_03, EUiObject.Arrow_03, EUiObject.New_03, EUiObject.Up_03 },
	};

	// 項目データ
	private class Item
	{
		/// <summary>
		/// Holds one row before it is written to the labels: a message caption plus the value
		/// before and after the level-up.
		/// </summary>
		public string	caption;
		public int		oldValue;
		public int		newValue;
	};

	// ボタンローカルID
	private enum eButtonLocalId
	{
		None = 0,
		/// <summary>
		/// The value 3 must equal the iLocalId_ that the input system sends for the next button,
		/// because sendButtonMessage casts that raw number to this enum.
		/// </summary>
		Next = 3,
	}

	// ステップ
	private enum eStep
	{
		/// <summary>
		/// update walks these steps in declaration order, and End is a resting state that is never
		/// left.
		/// </summary>
		LoadInit = 0,			// ロード初期化
		Load,					// ロード
		InInit,					// イン初期化
		In,						// イン
		WaitInit,				// 待機初期化
		Wait,					// 待機
		OutInit,				// アウト初期化
		Out,					// アウト
		End,					// 終了
	};
	
	// 入力パターン
	private enum eSelectButton
	{
		None = 0,
		Next,
	}

	//-------------------------------------------------
	// メンバー変数
	//-------------------------------------------------
	eStep	step_;						// ステップ
	/// <summary>
	/// sendButtonMessage sets this when the button is pressed, and update reads it. Clearing it in
	/// WaitInit drops any press made during the in-animation.
	/// </summary>
	eSelectButton selectButton_;		// 選択ボタンステータス

	// クエスト報酬
	INetReqBattles_calcQuestResult.CResponce resultData_;

	// プレイヤーデータ
	INetReqMypages_getSyncMypageData.SPlayerData playerData_;

	// キャラクター画像
	private uint charaTextureId_;

	/// <summary>
	/// While this is above 0 and no button is pending, update only counts it down. At 0 or below,
	/// the step loop may run several steps in one frame.
	/// </summary>
	private float						waitTimer_;		// 待機時間

	//-------------------------------------------------
	// 初期化処理
	//-------------------------------------------------
	public override void initialize()
	{
		// The message manager is fetched once because the bubble text, the captions, the arrow and
		// the increase format all come from it.
		MessageManager mm = SystemManager.getMessageManager ();

		// ベースクラス初期化
		base.initialize();

		// UIオブジェクトのセットアップ
		setupManageObjects( szUiObjectName );

		// 報酬情報を取得
		resultData_ = sendMessageScreen( screenResult.eReceiveMessage.GetResultData ) as INetReqBattles_calcQuestResult.CResponce;

		// プレイヤー情報を取得
		playerData_ = sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData ) as INetReqMypages_getSyncMypageData.SPlayerData;

        // The speech-bubble label gets its text before the rows are built and is not changed
        // again.
        getManageGameObject((int)EUiObject.Words).GetComponent<UILabel>().text = mm.getMessage(EResourceMessage.START_AUTO, 193);
		// 内部値
		List<Item> itemList_ = new List<Item> ();

		// The level row is always the first row. Its old value is the start level from the quest
		// result, and its new value is the current level in the player data.
		Item item = new Item ();
		item.caption	= mm.getMessage(EResourceMessage.START_AUTO, 194);
		item.oldValue	= resultData_.level_up.start_lv;
		item.newValue	= playerData_.playerRef.lv;
		itemList_.Add (item);

		// The cost, friend and stamina rows are added only when the maximum changed, so later rows
		// move up. For example, if cost is unchanged but friend changed, friend lands in row 1.
		int oldValue = resultData_.level_up.befor.cost_max;
		int newValue = resultData_.level_up.after.cost_max;
		if ( oldValue != newValue )
		{
			item = new Item ();
			item.caption	= mm.getMessage(EResourceMessage.START_AUTO, 195);
			item.oldValue	= oldValue;
			item.newValue	= newValue;
			itemList_.Add (item);
		}

		oldValue = resultData_.level_up.befor.friend_max;
		newValue = resultData_.level_up.after.friend_max;
		if ( oldValue != newValue )
		{
			item = new Item ();
			item.caption	= mm.getMessage(EResourceMessage.START_AUTO, 196);
			item.oldValue	= oldValue;
			item.newValue	= newValue;
			itemList_.Add (item);
		}

		oldValue = resultData_.level_up.befor.stamina_max;
		newValue = resultData_.level_up.after.stamina_max;
		if ( oldValue != newValue )
		{
			item = new Item ();
			item.caption	= mm.getMessage(EResourceMessage.START_AUTO, 197);
			item.oldValue	= oldValue;
			item.newValue	= newValue;
			itemList_.Add (item);
		}

		// プッシュ通知をリセット
		LocalNotification.unset( LocalNotification.Type.stamina );
		// Both the stamina and the ticket local notifications are cleared here.
		LocalNotification.unset( LocalNotification.Type.ticket );

		// 内部テキスト化
		for ( int i = 0; i < ITEM_TEXT.Length; ++i )
		{
			// The list holds between 1 and 4 items, and ITEM_TEXT has 4 rows, so every item gets a
			// row and any leftover rows are blanked.
			if ( i < itemList_.Count )
			{
				getManageGameObject( (int)ITEM_TEXT[i][(int)ItemText.Title] ).GetComponent<UILabel>().text	= itemList_[i].caption;
				getManageGameObject( (int)ITEM_TEXT[i][(int)ItemText.Old] ).GetComponent<UILabel>().text	= itemList_[i].oldValue.ToString();
				getManageGameObject( (int)ITEM_TEXT[i][(int)ItemText.Arrow] ).GetComponent<UILabel>().text	= mm.getMessage(EResourceMessage.START_AUTO, 198);
				getManageGameObject( (int)ITEM_TEXT[i][(int)ItemText.New] ).GetComponent<UILabel>().text		= itemList_[i].newValue.ToString();
				// The increase label formats newValue minus oldValue. For example, an old cost of
				// 30 and a new cost of 32 pass 2 to the format.
				getManageGameObject( (int)ITEM_TEXT[i][(int)ItemText.Up] ).GetComponent<UILabel>().text		= mm.getFormatMessage( EResourceMessage.START_AUTO, 199, itemList_[i].newValue - itemList_[i].oldValue );
			}
			else
			{
				// 空にする
				for ( int j = 0; j < ITEM_TEXT[i].Length; ++j )
				{
					// All five labels of an unused row are cleared, including the arrow and the
					// increase, so no leftover text from the prefab shows.
					getManageGameObject( (int)ITEM_TEXT[i][j] ).GetComponent<UILabel>().text = string.Empty;
				}
			}
		}
		
		// The shared level-up root owned by objectResult is hidden here and shown again in InInit
		// once loading ends.
		GameObject obj = sendMessageScreen( objectResult.eReceiveMessage.GetManageGameObject, new object[] { EUi08Object.LevelUp_Main } ) as GameObject;
		obj.SetActive( false );

		// 自分の表示をOFF
		setActiveFlag( false );

		// 選択フラグをオフ
		selectButton_ = eSelectButton.None;

		// ボイスを再生
		GameManager.playVoice(11574);// オースティンの決めうち

		// 初期化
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

		// This countdown returns before the step machine runs, so no step advances that frame.
		if ( selectButton_ == eSelectButton.None && waitTimer_ > 0f )
		{
			waitTimer_ -= Time.deltaTime;
			return;
		}

		// The do-while keeps running steps within one frame as long as the step changed and no
		// wait time is pending. For example, LoadInit moves to Load in the same frame, while a
		// Load that is still waiting breaks without changing step_ and ends the frame.
		eStep step;
		do
		{
			// 現在のステップを保存
			step = step_;
			
			switch( step_ )
			{
			case eStep.LoadInit:			// ロード初期化
				// テクスチャ読み込み
				charaTextureId_ = ResourceManager.requestLoad( GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaBustUpPng, CHARA_IMAGE_NO ), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );

                //エフェクト読み込み
				requestLoadEffect(0);
				// Load waits on both the texture id and every effect resource queued by
				// requestLoadEffect.
				step_ = eStep.Load;
				break;
				
			case eStep.Load:				// ロード

				// ロード完了
				if( ResourceManager.isLoaded( charaTextureId_ ) == false ) break;

                //エフェクトの読み込み完了
                if (isLoadedEffect() == false ) break;
				
				// テクスチャを割り当てる
				getManageGameObject( (int)EUiObject.CharaTexture ).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture( charaTextureId_ );
				

				// The texture is assigned only after both loads finish, so CharaTexture never
				// shows an unloaded texture.
				step_ = eStep.InInit;
				break;
				
			case eStep.InInit:				// イン初期化

        	    // The shared root hidden in initialize is turned back on before this object and
        	    // its children become visible.
        	    GameObject obj = sendMessageScreen( objectResult.eReceiveMessage.GetManageGameObject, new object[] { EUi08Object.LevelUp_Main } ) as GameObject;
				obj.SetActive( true );
				
				// 自分の表示をON
				setActiveFlag( true );

				//自分の子を表示させる
				Utility.setActiveFlagGameObjectInChildren(getGameObject(), true);
				
				// 文字アニメ開始
				getManageGameObject( (int)EUiObject.LvUp ).animation.Play("lv_up_font");

				// 背景ウィンドウを表示
				getManageGameObject( (int)EUiObject.Window ).animation.Play("result_in");

               //エフェクトを生成
                uint effectID = CreateEffect(0);
                // The id returned by CreateEffect is also kept in effectObjectList_, so release
                // deletes this instance.
                EffectPlay(effectID);
                // x = 0 and y = 150 are passed on; setPositionEffect adds a fixed z of 1.
                setPositionEffect(effectID, 0.0f, 150.0f);

                // ジングルを再生
				GameManager.playJingle( GameManager.eJingleType.JingleType_Levelup );


				step_ = eStep.In;
				break;
				
			case eStep.In:					// イン
				
				// アニメ再生中確認
				if( getManageGameObject( (int)EUiObject.LvUp ).animation.isPlaying ) break;
				// Both the font animation and the window animation must finish before the
				// parameters are sent.
				if( getManageGameObject( (int)EUiObject.Window ).animation.isPlaying ) break;

				// スタミナ回復完了情報、アリーナチケット回復完了情報を送る
				// レベルアップにより回復量は増えているが、増えた量の分は回復しない。
				// よって、回復完了はバトル入場によって意味的には合わなくなっているが仕様確定してるので、
				// 調整はしない。又、現状でも問題なし。
				parameterRecoverComplete();


				// The recovery messages are sent once, because the step moves on right after this.
				step_ = eStep.WaitInit;
				break;
				
			case eStep.WaitInit:			// 待機初期化

				// Dropping any earlier press means only a press made after the in-animation can
				// close the screen.
				selectButton_ = eSelectButton.None;

				step_ = eStep.Wait;
				break;
				
			case eStep.Wait:				// 待機

				// ボタン入力するまで待つ
				if ( selectButton_ != eSelectButton.None )
				{
					// ボタン音
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );

					// The button sound plays once, at the moment the wait is left.
					step_ = eStep.OutInit;
				}
				break;
				
			case eStep.OutInit:				// アウト初期化

				// OutInit has no work of its own and passes straight through in the same frame.
				step_ = eStep.Out;
				break;
				
			case eStep.Out:					// アウト

				// 破棄
				requestDead();

				// requestDead marks the object for removal. End then keeps it hidden until that
				// happens.
				step_ = eStep.End;
				break;
				
			case eStep.End:					// 終了
				
				// End never changes step_, so this runs once per frame until the object is
				// released.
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
			// An id of 0 means no load was requested, so nothing is released.
			ResourceManager.release( charaTextureId_, true );
		}

        // Effect instances are deleted before their resources are closed (see releaseEffect).
        releaseEffect();

        // The shared level-up root is hidden again so it does not stay visible after this object
        // goes away.
        GameObject obj = sendMessageScreen(objectResult.eReceiveMessage.GetManageGameObject, new object[] { EUi08Object.LevelUp_Main }) as GameObject;
		obj.SetActive( false );
		setActiveFlag( false );


		// ベースクラス解放処理
		base.release();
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
				// Only the flag is set here; update reacts to it on its next run, in Wait.
				selectButton_ = eSelectButton.Next;
				break;
			}
			break;
		}

		return base.sendButtonMessage( pParam );
	}

    /// <summary>
    /// Holds the effect resources that were loaded, while effectObjectList_ holds the instances
    /// created from them; releaseEffect empties both.
    /// </summary>
    private List<uint> effectResourceList_ = new List<uint>();
    private List<uint> effectObjectList_ = new List<uint>();

    //エフェクト読み込み
    public void requestLoadEffect(uint effectResource)
    {
        // The resource is queued for loading and remembered so isLoadedEffect and releaseEffect
        // can reach it.
        SystemManager.getEffectManager().Load((EEffectResource)effectResource);
        effectResourceList_.Add(effectResource);
    }
    //エフェクト読み込み完了チェック
    public bool isLoadedEffect()
    {
        // Returns true when no effect was requested, and false as soon as any queued resource is
        // still loading.
        if (effectResourceList_ != null)
        {
            foreach (uint res in effectResourceList_)
            {
                if (SystemManager.getEffectManager().isLoaded((EEffectResource)res) == false)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Instances are deleted first and their resources closed afterwards. Both lists are cleared so
    /// a second call does nothing.
    /// </summary>
    private void releaseEffect()
    {
        if (effectObjectList_ != null)
        {
            foreach (uint res in effectObjectList_)
            {
                SystemManager.getEffectManager().Delete(res);
            }
            effectObjectList_.Clear();
        }
        if (effectResourceList_ != null)
        {
            foreach (uint res in effectResourceList_)
            {
                SystemManager.getEffectManager().Close((EEffectResource)res);
            }
            effectResourceList_.Clear();
        }
    }

    public uint CreateEffect(uint effectType)
    {
		// This id is passed to the effect manager's Create together with the "Effect" child of the
		// loaded MyPage3dRoot object.
		const int CHARATER_ID = 19;
		if( CHARATER_ID != 0 )
		{
	        GameObject mypage3DRoot = ResourceManager.getLoadedGameObject("MyPage3dRoot");
	        // The effect is parented under the "Effect" object found inside MyPage3dRoot, so
	        // MyPage3dRoot must already be loaded.
	        uint effectId = SystemManager.getEffectManager().Create((EEffectResource)effectType, CHARATER_ID, Utility.getGameObject(mypage3DRoot, "Effect"));
	        effectObjectList_.Add(effectId);

			return effectId;
		}
		// Returns 0 as the effect id when no effect is created.
		return 0;
    }

    public void EffectPlay(uint effectId)
    {
        SystemManager.getEffectManager().Play(effectId);
    }

    public void setPositionEffect(uint effectId, float x, float y)
    {
        // Only x and y come from the caller; z is fixed at 1.
        SystemManager.getEffectManager().setPosition(effectId, new Vector3(x, y, 1));
    }

    //-------------------------------------------------
    // スタミナ回復完了情報、アリーナチケット回復完了情報を送る
    //-------------------------------------------------
    private void parameterRecoverComplete()
    {
        // Asks the my-page screen to refresh stamina and then arena ticket recovery.
        sendMessageScreen( screenMyPage.eReceiveMessage.UpdateParameterStamina );
        sendMessageScreen( screenMyPage.eReceiveMessage.UpdateParameterArenaTicket );
    }
}
