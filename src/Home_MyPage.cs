/*
 * Runs the my-page total login bonus presentation. objectTotalBonus gets the habit bonus data from
 * the home screen and loads a character bust texture and a reward icon texture. Once the
 * background is idle, it fills the balloons, texts, icon and day counter, then steps through a
 * per-frame state machine. In Wait it shows the got stamp after one second, waits for that
 * animation to stop, then takes a tap on the second balloon to hide the view and request its own
 * death. objectTotalBonusCounter shows the login day count as up to three digit sprites.
 */
using UnityEngine;

// マイページ
//   トータルボーナス演出
//------------------------------------
//
public class objectTotalBonus : Base2DObject
{
	/// <summary>
	/// Advanced once per frame by update; In, WaitInit and OutWait only pass on to the next step,
	/// and sendButtonMessage moves Wait to OutInit.
	/// </summary>
	enum eStep
	{
		LoadInit,
		LoadWait,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		OutWait,
		End,
		Dead,
	}

	// ボーナス演出オブジェクトリスト
	private static readonly string[] szUiObjectName = new string[]
	{
		"UI_04_total-bonus",		// トータルボーナスのスプライトオブジェクト、Totalのスプライトオブジェクト
		"total-bonus_chara",		// 取得する通常キャラクターのスプライトオブジェクト
		"get-item",					// プレゼントするボーナスアイコンのスプライトオブジェクト
		"chara-balloon",			// いついつまでログインしました、ほめオブジェクト
		"gowther-balloon",			// ボーナスプレゼントメッセージ、オクレマースオブジェクト
		"chara-balloon_text",		// いついつまでログインしました、ほめテキスト
		"gowther-balloon_text",		// ボーナスプレゼントメッセージテキスト、オクレマーステキスト
		"get-telop_item",			// 今日もらったボーナステロップ文字スプライトオブジェクト
		"next-telop_date",			// 次もらえるプレゼントまでテロップ文字スプライトオブジェクト
		"next-telop_item",			// 次もらえるプレゼントテロップ文字スプライトオブジェクト
		"get-item_get",				// 獲得済みスタンプスプライトオブジェクト
	};

	// ログインカウント用の数字オブジェクトの名前リスト 0～9 ※000～999
	private static readonly string[] szNumSpriteName = new string[]
	{
		"login-count_0",
		"login-count_1",
		"login-count_2",
		"login-count_3",
		"login-count_4",
		"login-count_5",
		"login-count_6",
		"login-count_7",
		"login-count_8",
		"login-count_9",
	};

	// ログインカウント用の桁数オブジェクトの名前リスト 1～3桁
	private static readonly string[] szDaysObjectName = new string[]
	{
		"main-logo_ct1",
		"main-logo_ct2",
		"main-logo_ct3",
	};

	/// <summary>
	/// Order matches szUiObjectName, which initialize hands to setupManageObjects, so each value is
	/// the index given to getManageGameObject and the id compared in sendButtonMessage.
	/// </summary>
	enum EUiObject
	{
		Top = 0,		// トータルボーナスビューのトップ
		ImageCharacter,	// 表示するキャラクターの画像オブジェクト
		IconBase,		// 表示するアイコンの配置オブジェクト
		Balloon1,		// ほめオブジェクト
		Balloon2,		// オクレマースオブジェクト(おくれませんでした)
		Balloon1_Text,	// ほめテキストオブジェクト
		Balloon2_Text,	// オクレマーステキストオブジェクト
		GetGiftTitleText,	// 今日もらったボーナスの名前テキストオブジェクト
		NextDaysText,		// 次プレゼントをもらうまでの日数テキストのオブジェクト
		GetGiftText,		// 次もらえるボーナスの名前テキストオブジェクト

		GetItemGet,		// ゲット済みスタンプ

		Max,		// マックス要素数兼無効値
	}

	/// <summary>
	/// Filled in initialize from the home screen message and read by the loads in LoadInit, by
	/// initParam and by the voice played in Wait.
	/// </summary>
	private INetReqMypages_getLoginBonus.CHabitBonus		bonusData_;
	private eStep step_ = eStep.LoadInit;

	private objectTotalBonusCounter			objectDaysCount_;				// ログイン日数アイテム処理

	private int						imageNo_		= 0;
	private int						iconNo_		= 0;
	private System.UInt64			id_ = 0;
	private int						rarity_ = 1;

	/// <summary>
	/// Zero means no load was requested; LoadWait and release test for zero, and initParam builds
	/// the icon only for a non-zero icon id.
	/// </summary>
	private uint					imageTexResId_	= 0;
	private uint					iconTexResId_	= 0;

	private UnitIcon				objectIcon_		= null;

	private DataList.eCategory		category_		= DataList.eCategory._Max;

	/// <summary>
	/// Seconds of summed frame delta in Wait before the stamp, jingle and voice.
	/// </summary>
	const float ENABLE_GET_WAIT_TIME = 1.0f;		// 表示待機時間
	/// <summary>
	/// With zero, the tap check passes on the first frame after the stamp animation ends, as long
	/// as the delta is not negative.
	/// </summary>
	const float ENABLE_TAP_WAIT_TIME = 0.0f;		// タップが効くようになる待機時間

	private float			enableGetWaitTime = 0;
	private float			enableTapWaitTime = 0;

	/// <summary>
	/// Wait sets these in order bGetEnable, bGetAnimationEndFlag, bTapEnable; initialize clears all
	/// three.
	/// </summary>
	private bool			bGetEnable = false;				// 取得してもいいよフラグ
	private bool			bGetAnimationEndFlag = false;	// 取得演出が終了したかどうか（アニメーションの終了検知）
	private bool			bTapEnable = false;				// タップできます

	/// <summary>
	/// Runs once from InInit after both textures have loaded; fills the day counter, shows only the
	/// balloon chosen by font_no, builds the reward icon and formats the telop texts.
	/// </summary>
	private void initParam()
	{
		// 演出セット

		// カウントテキストセット
		objectDaysCount_.SetCount(bonusData_.item.day_count);

		GameObject imageFontCharacter = getManageGameObject( (int)EUiObject.Balloon1 );
		GameObject imageFontGowther = getManageGameObject( (int)EUiObject.Balloon2 );

		GameObject Text1 = getManageGameObject( (int)EUiObject.Balloon1_Text );
		GameObject Text2 = getManageGameObject( (int)EUiObject.Balloon2_Text );
		GameObject TextOccurredItemName = getManageGameObject( (int)EUiObject.GetGiftTitleText );
		GameObject TextNextItemName = getManageGameObject( (int)EUiObject.GetGiftText );

		// Both balloons are hidden first, so font_no values other than 1 and 2 leave neither one
		// visible.
		Utility.setActiveFlagGameObjectInChildren( imageFontCharacter, false );
		Utility.setActiveFlagGameObjectInChildren( imageFontGowther, false );

		UILabel uiLabel = null;

		// Case 1 uses the character balloon and case 2 the second balloon; each writes the same
		// login comment, keyed by the character id, into its own label.
		switch( bonusData_.chara.font_no )
		{
		case 1:
			Utility.setActiveFlagGameObjectInChildren( imageFontCharacter, true );
			uiLabel = Text1.GetComponent<UILabel>();
			uiLabel.text = SystemManager.getMessageManager().getMessageCode( EResourceMessage.LOGIN_COMMENT, bonusData_.chara.id );
			break;
		case 2:
			Utility.setActiveFlagGameObjectInChildren( imageFontGowther, true );
			uiLabel = Text2.GetComponent<UILabel>();
			uiLabel.text = SystemManager.getMessageManager().getMessageCode( EResourceMessage.LOGIN_COMMENT, bonusData_.chara.id );
			break;
		case 3:
			DebugLog.Print("+++++ TotalBonus Set Font Error = 3 +++++", DebugLog.Category.ALL);
			break;
		}

		// The icon id is set in LoadInit; zero here means no icon is built and objectIcon_ stays
		// null.
		if (0 != iconTexResId_)
		{
			GameObject basePos = getManageGameObject((int)EUiObject.IconBase);

			objectIcon_ = new UnitIcon();
			objectIcon_.parentObject = getManageGameObject((int)EUiObject.Top);
			addObject(objectIcon_, "UI_04", true);
			objectIcon_.setScale(new Vector3(96, 96, 1));
			objectIcon_.SetTexture(iconTexResId_);
			// Character categories take their icon data from the unit id found for the item id;
			// any other category gets its category and rarity, no mark or append, and blank texts.
			switch (category_)
			{
			case DataList.eCategory.CharacterRed:
			case DataList.eCategory.CharacterBlue:
			case DataList.eCategory.CharacterGreen:
			case DataList.eCategory.CharacterYellow:
			case DataList.eCategory.CharacterPurple:
				objectIcon_.SetUnitData((System.UInt64)Common.GlobalWork.GetUnitId(id_));
				break;
			default:
				objectIcon_.SetCategory(category_, false);
				objectIcon_.SetMark(DataList.eMarkType.None);
				objectIcon_.SetAppend(DataList.eAppendType.None);
				objectIcon_.SetRarity(rarity_);
				objectIcon_.SetUpperText("");
				objectIcon_.SetUnderText("");
				break;
			}
			objectIcon_.setActiveFlag(true);
			// Parented to Top but placed at the local position of the IconBase marker object.
			objectIcon_.setPos(basePos.transform.localPosition);
		}

		// ボーナステキストセット
        string strName = "";
		GameObject TextNextDate = getManageGameObject( (int)EUiObject.NextDaysText );
		uiLabel = TextNextDate.GetComponent<UILabel>();
		// The next-item label reuses today's item format message, filled with the next item's name
		// and count.
		uiLabel.text = string.Format(
			SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 124 ),
			bonusData_.next.day_count.ToString()
			);

		uiLabel = TextOccurredItemName.GetComponent<UILabel>();
		strName = GameManager.getUniqueIdToName( bonusData_.item.id, 0 );
		uiLabel.text =	string.Format (
			SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 125 ),
			strName,
			bonusData_.item.count.ToString()
			);

		uiLabel = TextNextItemName.GetComponent<UILabel>();
		strName = GameManager.getUniqueIdToName( bonusData_.next.id, 0 );
		uiLabel.text = string.Format (
			SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 125 ),
			strName,
			bonusData_.next.count.ToString()
			);

		// もらいました
		Utility.setActiveFlagGameObject( getManageGameObject( (int)EUiObject.GetItemGet ), false );

	}

	// 初期化.
	public override void initialize()
	{
		base.initialize ();
		// Registers the UI objects by name, so their positions in szUiObjectName become the
		// EUiObject indices.
		setupManageObjects( szUiObjectName );

		// ログインボーナスマスタデータの取得
		bonusData_ = (INetReqMypages_getLoginBonus.CHabitBonus)sendMessageScreen( screenHome.eReceiveMessage.GetHabitBonusData );

		// カウント数表示オブジェクト
		objectDaysCount_ = new objectTotalBonusCounter (szDaysObjectName, szNumSpriteName );
		// Built with the digit object names and the ten digit sprite names; initParam calls its
		// SetCount later.
		addObject(objectDaysCount_, "UI_04");

		// LoadInit builds resource names from these numbers; a zero imageNo_ skips the character
		// texture.
		imageNo_ = bonusData_.chara.image_no;
		iconNo_ = bonusData_.item.image_no;
		id_ = bonusData_.item.id;

		enableGetWaitTime = 0;

		enableTapWaitTime = 0;

		bGetEnable = false;
		bTapEnable = false;
		bGetAnimationEndFlag = false;

		step_ = eStep.LoadInit;
	}

	// 開放.
	public override void _initialize()
	{
		base._initialize ();
	}

	// 更新.
	public override void update()
	{
		base.update ();

		switch( step_ )
		{

		// 初期化読込
		case eStep.LoadInit:
			// キャラクターパネルリソースをロードする
			if(0 != imageNo_)
			{
				// The returned id is kept for LoadWait and for release.
				imageTexResId_ = ResourceManager.requestLoad(
					GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, imageNo_),
					EResourceDataType.TEXTURE,
					EResourceLocation.OVER_RIDE,
					false
					);
			}


			string szOutEffectFileName = "";


			// Category and rarity are worked out here so initParam can set up the icon.
			category_	= DataList.GetCategory( bonusData_.item.id, bonusData_.item.attribute );
			rarity_ = (int)bonusData_.item.rarity;

			szOutEffectFileName = GameManager.getUniqueIdToImage( bonusData_.item.id, iconNo_ );
			            
			iconTexResId_ = ResourceManager.requestLoad(
                szOutEffectFileName,
				EResourceDataType.TEXTURE,
				EResourceLocation.OVER_RIDE,
				false
				);

			step_ = eStep.LoadWait;
			break;

		case eStep.LoadWait:	// 初期化読み込みwait

			// The character texture is applied only after it loads; until then the step breaks and
			// retries on the next frame.
			if(0 != imageTexResId_)
			{
				if(false == ResourceManager.isLoaded(imageTexResId_))
				{
					break;
				}

				// テクスチャ反映
				GameObject image = getManageGameObject( (int)EUiObject.ImageCharacter );
				UITexture uiTexture = image.GetComponent<UITexture>();
				uiTexture.mainTexture = ResourceManager.getTexture( imageTexResId_ );

			}

			// The icon texture is only waited on here; initParam uses it.
			if(0 != iconTexResId_ && false == ResourceManager.isLoaded(iconTexResId_))
			{
				break;
			}

			step_ = eStep.InInit;

			break;

		case eStep.InInit:

            // Polls every frame until the home screen reports a zero busy result, then hides the
            // my-page root and the home main view before showing this view.
            int messageresult = (int)sendMessageScreen(screenHome.eReceiveMessage.IsBgBusy);
			if(0 == messageresult)
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveRoot, new object[]{false});
				sendMessageScreen(screenHome.eReceiveMessage.MainActive, new object[]{false});

				// 画面表示
				Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.Top ), true );

				// 初期化
				initParam();
				step_ = eStep.In;
			}

			break;

		// 演出待ち
		case eStep.In:
			step_ = eStep.WaitInit;
			break;

		case eStep.WaitInit:
			step_ = eStep.Wait;
			break;

		// 待機
		case eStep.Wait:
			// Sums delta until ENABLE_GET_WAIT_TIME, then shows the stamp and plays the sounds
			// once, since bGetEnable keeps this branch from running again.
			if ( false == bGetEnable )
			{
				enableGetWaitTime += Iphys.getDelta();

				if ( ENABLE_GET_WAIT_TIME <= enableGetWaitTime )
				{
					bGetEnable = true;
					bGetAnimationEndFlag = false;

					// もらいました
					Utility.setActiveFlagGameObject( getManageGameObject( (int)EUiObject.GetItemGet ), true );

					// ジングルとボイスを鳴らす
					GameManager.playJingle(GameManager.eJingleType.JingleType_SuccessLevel0);
					GameManager.playVoice(bonusData_.chara.voice_no);
				}
			}
			else if ( false == bGetAnimationEndFlag )
			{
				// The stamp's Animation component is polled each frame; once it stops, the tap
				// wait begins.
				UnityEngine.Animation ani = getManageGameObject( (int)EUiObject.GetItemGet ).GetComponent<UnityEngine.Animation>();
				if ( false == ani.isPlaying )
				{
					bGetAnimationEndFlag = true;
				}
			}
			else if ( false == bTapEnable )
			{
				enableTapWaitTime += Iphys.getDelta();

				if ( ENABLE_TAP_WAIT_TIME <= enableTapWaitTime )
				{
					bTapEnable = true;
				}
			}
			break;

		// 演出終わり
		case eStep.OutInit:
			// Hides the whole view; OutWait and End follow on later frames, so death is requested
			// two updates after this one.
			Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.Top ), false );
			step_ = eStep.OutWait;
			break;

		// アウト終了待ち
		case eStep.OutWait:
			step_ = eStep.End;
			break;

		case eStep.End:
			// 終了
			requestDead();
			// Dead keeps the machine idle so requestDead is not called again.
			step_ = eStep.Dead;
			break;

		case eStep.Dead:
			break;
		}
	}

	// 描画準備.
	public override void prepareDraw()
	{
		base.prepareDraw ();
	}

	// 進行準備.
	public override void prepareProg()
	{
		base.prepareProg ();
	}

	// 死亡？.
	public override bool dead()
	{
		return base.dead ();
	}

	// 解放.
	public override void release()
	{
		base.release();

		// Each texture is released only if a load was requested for it.
		if (0 != imageTexResId_)
		{
			ResourceManager.release(imageTexResId_, true);
		}
		if (0 != iconTexResId_)
		{
			ResourceManager.release(iconTexResId_, true);
		}
	}

	// ボタンメッセージ
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only taps from the Balloon2 object during Wait are handled here; everything else goes to
		// the base class.
		if ((step_ == eStep.Wait) && (pParam.iId_ == (int)EUiObject.Balloon2 ) )
		{
			int elementNo = pParam.iLocalId_;

			switch( elementNo )
			{
				// This element always returns true, so the tap is taken even before bTapEnable is
				// set; only after that does it move to OutInit and play the decision sound.
				case 16:

					if ((step_ == eStep.Wait) && (true == bTapEnable ))
					{
						step_ = eStep.OutInit;
						// SE
						GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					}
					return true;

				default:
					break;
			}
		}
		return base.sendButtonMessage (pParam);
	}

}

// マイページ
//   ログインボーナスログイン日数取得
//------------------------------------
//
public class objectTotalBonusCounter : Base2DObject
{
	// カウント数表示オブジェクト管理
	private	string[] objectNameList_;
	/// <summary>
	/// Copies of the constructor arrays; both stay null if the sprite table does not hold exactly
	/// ten names.
	/// </summary>
	private	string[] spriteNameList_;

	/// <summary>
	/// Last value passed to SetCount, kept even when the lists are null, and returned by GetCount.
	/// </summary>
	private int		count_;

	// コンストラクタ
	public objectTotalBonusCounter( string[] objectName, string[] spriteName)
	{
		// エラー防止
		if (10 != spriteName.Length)
		{
			// Leaves both lists null, which makes SetCount return right after storing the count.
			Debug.Log ("Object Count Sprite Table Error : Count Num = " + spriteName.Length);
			return;
		}

		objectNameList_ = new string[ objectName.Length ];	// オブジェクトネームのリストをつくる
		spriteNameList_ = new string[ spriteName.Length ];	// スプライトネームのリストを作る

		for( int i = 0; i < objectNameList_.Length; i++ )
		{
			objectNameList_[i] = objectName[i];				// オブジェクトネームのリストを作る
		}

		for( int i = 0; i < spriteNameList_.Length; i++ )
		{
			spriteNameList_[i] = spriteName[i];				// スプライトネームのリストを作る
		}

	}

	// カウント数をセットする
	public void SetCount( int count )
	{

		// セットしたカウント数を保存する
		count_ = count;

		// エラー防止
		if (null == objectNameList_)
		{
			return;
		}
		if (null == spriteNameList_)
		{
			return;
		}

		// 桁数表示範囲
		for( int i = 0; i < objectNameList_.Length; i++ )
		{
			// 桁数表示オブジェクト非表示
			UnityEngine.GameObject gd =  getManageGameObject( i );
			// Every digit object starts hidden; only the places needed for the value are shown
			// again below.
			Utility.setActiveFlagGameObject( gd, false );
		}

		int max = 0;
		int w_count = count;
		int num = 0;
		int digit = 0;

		// The absolute value is used only to count digits.
		if (0 > w_count)
		{
			w_count = -w_count;
		}

		// 桁数計算
		while (true)
		{
			// Counts at least one digit, so zero gives max 1, 42 gives 2 and 1234 gives 4.
			max++;
			w_count /= 10;
			if (0 >= w_count)
				break;
		}

		// 最大桁数を超えた
		if (objectNameList_.Length < max)
		{
			// When the value has more digits than objects, for example 1234 with three, each digit
			// object gets the last sprite name in the table and the method returns.
			for (int i = 0; i < objectNameList_.Length; i++ )
			{
				UnityEngine.GameObject goj =  getManageGameObject( i );
				UISprite uis = goj.GetComponent<UISprite> ();
				uis.spriteName = spriteNameList_[ spriteNameList_.Length - 1 ];
			}
			return;
		}

		// 正常に表示する
		w_count = count;
		// Walks from the highest place down, with object index 0 as the ones place. For 42, index
		// 1 gets digit 10, num 4 and w_count becomes 2; index 0 takes the else branch and gets
		// sprite 2.
		for ( int count_digit = max - 1; count_digit >= 0; count_digit-- )
		{

			// フォント処理
			digit = 0;
			// Builds 10 to the power count_digit, but stays 0 for the ones place, which picks the
			// else branch.
			for (int i = 0; i < count_digit; i++ )
			{
				if (0 == digit)
				{
					digit = 1;
				}
				digit *= 10;
			}

			if ( digit > 0 )
			{
				num = w_count / digit;

				UnityEngine.GameObject gd =  getManageGameObject( count_digit );
				Utility.setActiveFlagGameObject( gd, true );

				UISprite ins = gd.GetComponent<UISprite> ();
				ins.spriteName = spriteNameList_[ num ];
				w_count -= num * digit;

			}
			else
			{
				UnityEngine.GameObject gd =  getManageGameObject( count_digit );
				Utility.setActiveFlagGameObject( gd, true );

				UISprite ins = gd.GetComponent<UISprite> ();
				ins.spriteName = spriteNameList_[ w_count ];

			}

		}
	}

	public int GetCount()
	{
		return count_;
	}

	// 初期化.
	public override void initialize()
	{
		base.initialize ();
		// Registers the digit objects by name, so manage index i is the object for the place worth
		// 10 to the power i.
		setupManageObjects( objectNameList_ );
	}

	// 更新.
	public override void update()
	{
		base.update ();
	}

	// 解放.
	public override void release()
	{
		base.release();
	}
}
